// Stand-in for List & Label (combit.Reporting), a commercial report designer that no package
// registry serves. Only the members that ObneVia calls; the designer opens no window.
using System;
using System.IO;

namespace combit.Reporting
{
    public class ListLabel : IDisposable
    {
        public LlCore Core { get; } = new LlCore();

        /// <summary>
        /// The designer data handed to the designer.
        /// </summary>
        public object DataSource { get; set; }

        public LlProject AutoProjectType { get; set; }

        public string AutoProjectFile { get; set; }

        /// <summary>
        /// Creates the project file where there is none and changes nothing else.
        /// </summary>
        public void Design()
        {
            if (!File.Exists(AutoProjectFile))
            {
                File.WriteAllText(AutoProjectFile, string.Empty);
            }
        }

        public void Dispose()
        {
        }
    }
}
