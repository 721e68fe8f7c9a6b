/*
 * Holds string fields that describe where an exception arose. The constructor sets every field to
 * an empty string, so a new instance returns no nulls until a caller assigns one.
 */
namespace ObneVia.Utils;

    public class ExceptionDetails
    {
        public ExceptionDetails()
        {
            this.MethodName = "";
            this.ClassName = "";
            this.AssemblyFullName = "";
            this.FileName = "";
            this.FileLineAndColumn = "";
            this.ThreadId = "";
            this.StackTrace = "";
        }
        public string MethodName { get; set; }
        public string ClassName { get; set; }
        public string AssemblyFullName { get; set; }
        public string FileName { get; set; }
        public string FileLineAndColumn { get; set; }
        public string ThreadId { get; set; }
        public string StackTrace { get; set; }
    }
