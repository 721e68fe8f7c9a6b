// Stand-in for List & Label (combit.Reporting): the core calls that ObneVia makes.
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace combit.Reporting
{
    public class LlCore
    {
        /// <summary>
        /// Reads the project file and returns the identifiers that it uses, upper-cased.
        /// </summary>
        public string[] LlGetUsedIdentifiers(string projectFile, LlIdentifierType identifierType)
        {
            return Regex.Matches(File.ReadAllText(projectFile), @"[A-Za-z_][A-Za-z0-9_]*(\.[A-Za-z_][A-Za-z0-9_]*)*")
                .Select(m => m.Value.ToUpperInvariant())
                .Distinct()
                .ToArray();
        }
    }
}
