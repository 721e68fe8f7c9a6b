using System.IO;
using System.Text;

namespace ObneVia.Utils
{
    /// <summary>
    /// The built-in StringWriter only supports UTF-16. This class can support different encodings.     
    /// </summary>
    public sealed class StringWriterWithEncoding : StringWriter
    {
        private readonly Encoding _encoding;

        public StringWriterWithEncoding(Encoding encoding)
        {
            _encoding = encoding;
        }

        /// <summary>
        /// XmlWriter reads this property to write the encoding into the XML declaration; the string
        /// itself stays UTF-16 in memory.
        /// </summary>
        public override Encoding Encoding
        {
            get { return _encoding; }
        }
    }
}
