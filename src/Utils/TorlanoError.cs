/*
 * Turns either a plain message or a caught exception into a record of error text and, for
 * exceptions, the source location where it was thrown. TorlanoException carries such a record, and
 * GetTorlanoError either takes that record back out or builds a new one from any other exception.
 * For an exception, the constructor first creates ExceptionDetails and then fills it from the
 * exception's first stack frame. If no frame is available, it parses the StackTrace text with
 * regular expressions instead. It then builds InnerError from the inner exception, so a whole
 * chain of inner exceptions becomes a chain of errors.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;

namespace ObneVia.Utils
{
    /// <summary>
    /// Error message and (for common exceptions) details.
    /// </summary>
    public class TorlanoError
    {
        /// <summary>
        /// Error message.
        /// </summary>
        public string Message { get; private set; }

        /// <summary>
        /// True if TorlanoError contains Message.
        /// </summary>
        public bool IsTorlanoError => Message != null;

        /// <summary>
        /// True if TorlanoError contains ExceptionString.
        /// </summary>
        public bool IsExceptionAvailable => ExceptionString != null;

        /// <summary>
        /// Exception typename.
        /// </summary>
        public string ExceptionType { get; private set; }

        /// <summary>
        /// Exception string.
        /// </summary>
        public string ExceptionString { get; private set; }

        /// <summary>
        /// Exception message.
        /// </summary>
        public string ExceptionMessage { get; private set; }

        /// <summary>
        /// Exception details.
        /// </summary>
        public ExceptionDetails ExceptionDetails { get; set; }

        /// <summary>
        /// Inner TorlanoError.
        /// </summary>
        public TorlanoError InnerError { get; private set; }

        /// <summary>
        /// Constructs TorlanoError from a message.
        /// </summary>
        /// <param name="message">Error message</param>
        public TorlanoError(string message)
        {
            // This path sets only Message, so ExceptionString and ExceptionDetails stay null and
            // IsExceptionAvailable is false.
            Message = message;
        }

        /// <summary>
        /// Constructs TorlanoError from an exception.
        /// </summary>
        /// <param name="exception">Exception</param>
        public TorlanoError(Exception exception)
        {
            // ExceptionDetails must exist before the call because SetExceptionWithDetails writes
            // its properties directly. Message is never set on this path, so the IsTorlanoError
            // checks inside always allow ExceptionMessage to be filled.
            ExceptionDetails = new ExceptionDetails();
            SetExceptionWithDetails(exception);
        }

        /// <summary>
        /// Creates a new TorlanoException which wraps a new TorlanoError.
        /// Use instead of <code>new TorlanoException(errorMessage)</code>.
        /// </summary>
        /// <param name="errorMessage">Exception message</param>
        /// <returns>TorlanoException</returns>
        public static TorlanoException CreateException(string errorMessage)
        {
            // GetTorlanoError on the returned exception gives back this same error object, not a
            // copy.
            return new TorlanoException(new TorlanoError(errorMessage));
        }

        /// <summary>
        /// Sets detailed exception information.
        /// </summary>
        /// <param name="exception">Exception</param>
        private void SetExceptionWithDetails(Exception exception)
        {
            switch (exception)
            {
                // For an aggregate, the string and message come from GetBaseException, the root
                // cause it reports. ExceptionType, the stack frame and ExceptionDetails.StackTrace
                // still use the aggregate itself.
                case AggregateException aggregateException:
                    ExceptionString = aggregateException.GetBaseException().ToString();
                    if (IsTorlanoError == false) ExceptionMessage = aggregateException.GetBaseException().Message;
                    break;
                default:
                    ExceptionString = exception.ToString();
                    if (IsTorlanoError == false) ExceptionMessage = exception.Message;
                    break;
            }

            ExceptionType = exception.GetType().ToString();

            // These defaults remain when no frame is found or parsing throws part way. A value of
            // -1 is later shown as "-".
            var stackExceptionMethod = "";
            var stackExceptionClass = "";
            var stackExceptionFile = "";
            var stackExceptionFileLineNumber = -1;
            var stackExceptionFileColumnNumber = -1;
            try
            {
                StackFrame stackFrame;
                try
                {
                    // Passing true asks for file and line information. Frame 0 is the method that
                    // threw. If this throws or yields a null frame, the code falls back to parsing
                    // the StackTrace text.
                    var stackTrace = new StackTrace(exception, true);
                    stackFrame = stackTrace.GetFrame(0);
                }
                catch
                {
                    stackFrame = null;
                }

                if (stackFrame != null)
                {
                    var exceptionMethodInfo = stackFrame.GetMethod();
                    // The parameter list is built with a leading ", " that Substring(2) removes.
                    // For example, Run(string s, int n) becomes "Run(String s, Int32 n)", and a
                    // method with no parameters becomes "Run()".
                    stackExceptionMethod = exceptionMethodInfo.Name + "(";
                    var parametersAsString = exceptionMethodInfo.GetParameters().Aggregate("",
                        (current, paramInfo) => current + ", " + paramInfo.ParameterType.Name + " " + paramInfo.Name);
                    if (parametersAsString.Length > 2) stackExceptionMethod += parametersAsString.Substring(2);
                    stackExceptionMethod += ")";

                    stackExceptionClass = exceptionMethodInfo.DeclaringType != null ? exceptionMethodInfo.DeclaringType.ToString() : "";

                    stackExceptionFile = stackFrame.GetFileName();
                    // Keeps only the text after the last backslash, so "C:\src\F.cs" becomes
                    // "F.cs". A null file name, as when no symbols are available, becomes "".
                    stackExceptionFile = stackExceptionFile != null ? stackExceptionFile.Substring(stackExceptionFile.LastIndexOf("\\", StringComparison.CurrentCulture) + 1) : "";

                    stackExceptionFileLineNumber = stackFrame.GetFileLineNumber();
                    stackExceptionFileColumnNumber = stackFrame.GetFileColumnNumber();
                }
                else
                {
                    if (exception.StackTrace != null)
                    {
                        var regexMethodAndParameters = new Regex(@"\.[_a-zA-Z0-9\, ]+\({1}[_a-zA-Z0-9\, ]+\)");
                        stackExceptionMethod = regexMethodAndParameters.Match(exception.StackTrace).Value.Replace(".", "").Trim();

                        // Matches " at Ns.Cls.Run(", which is cut at the last dot to "Ns.Cls".
                        // With no match, Substring(0, -1) throws, and the outer catch leaves the
                        // remaining fields at their defaults.
                        var regexClass = new Regex(@" at ([_a-zA-Z0-9\.]+\({1})");
                        stackExceptionClass = regexClass.Match(exception.StackTrace).Value.Replace(" at ", "");
                        stackExceptionClass = stackExceptionClass.Substring(0, stackExceptionClass.LastIndexOf(".", StringComparison.CurrentCulture)).Trim();

                        // In the same example, "\F.cs:" is matched and stripped to "F.cs".
                        var regexFile = new Regex(@"(\\{1}[_a-zA-Z0-9\.]+\:)");
                        stackExceptionFile = regexFile.Match(exception.StackTrace).Value.Trim().Replace("\\", "").Replace(":", "");

                        var regexLine = new Regex(@"(\:{1}line [0-9]+)");
                        stackExceptionFileLineNumber = Convert.ToInt32(regexLine.Match(exception.StackTrace).Value.Replace(":line", "").Trim());
                    }
                }
            }
            catch
            {
                // ignored
            }

            // These assignments run even after a caught failure, keeping whatever was gathered
            // before it.
            ExceptionDetails.MethodName = stackExceptionMethod;
            ExceptionDetails.ClassName = stackExceptionClass;
            // This names the assembly containing this code, which need not be where the exception
            // arose.
            ExceptionDetails.AssemblyFullName = Assembly.GetExecutingAssembly().FullName;
            ExceptionDetails.FileName = stackExceptionFile;
            ExceptionDetails.FileLineAndColumn = (stackExceptionFileLineNumber > -1 ? stackExceptionFileLineNumber.ToString(System.Globalization.CultureInfo.InvariantCulture) : "-") + "/" +
                                                 (stackExceptionFileColumnNumber > -1 ? stackExceptionFileColumnNumber.ToString(System.Globalization.CultureInfo.InvariantCulture) : "-");
            // This is the thread building the error, which may differ from the thread that threw.
            ExceptionDetails.ThreadId = Thread.CurrentThread.ManagedThreadId.ToString(System.Globalization.CultureInfo.InvariantCulture);
            // This is the full ToString of the exception itself, so for an aggregate it differs
            // from ExceptionString.
            ExceptionDetails.StackTrace = exception.ToString();

            if (exception.InnerException != null)
            {
                // An inner TorlanoException contributes its own stored error; any other inner
                // exception is converted, which repeats down the whole inner chain.
                var torlanoError = exception.InnerException.GetTorlanoError();
                // The fallback is reached only when an inner TorlanoException holds a null Error,
                // since GetTorlanoError otherwise always returns a new object.
                InnerError = torlanoError ?? new TorlanoError(exception.InnerException);
            }
        }
    }

    /// <summary>
    /// TorlanoError extension methods.
    /// </summary>
    public static class TorlanoErrorExtensions
    {
        /// <summary>
        /// If exception is TorlanoException it retrieves its TorlanoError, otherwise new TorlanoError(exception).
        /// </summary>
        /// <param name="exception">Exception to retrieve TorlanoError from</param>
        /// <returns>TorlanoError</returns>
        public static TorlanoError GetTorlanoError(this Exception exception)
        {
            // A TorlanoException hands out its stored Error, shared with every caller. Any other
            // exception is converted afresh on each call.
            return exception is TorlanoException torlanoException ? torlanoException.Error : new TorlanoError(exception);
        }
    }

    /// <summary>
    /// General exception with TorlanoError.
    /// </summary>
    public class TorlanoException : Exception
    {
        /// <summary>
        /// Contained TorlanoError.
        /// </summary>
        public TorlanoError Error { get; private set; }

        /// <summary>
        /// Constructs TorlanoException.
        /// </summary>
        /// <param name="error">Contained TorlanoError</param>
        public TorlanoException(TorlanoError error)
        {
            // The base Exception gets no message or inner exception from the error; that
            // information is kept only in Error.
            Error = error;
        }
    }
}
