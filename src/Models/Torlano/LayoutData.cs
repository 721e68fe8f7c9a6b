using ObneVia.Utils.Xml;

namespace ObneVia.Models.Torlano
{
    /// <summary>
    /// Layout data.
    /// </summary>
    public class LayoutData
    {
        /// <summary>
        /// Gets or sets the identifier for this layout data.
        /// </summary>
        /// <value>
        /// The identifier.
        /// </value>
        [TorlanoXmlName("name")]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the type of the data.
        /// </summary>
        /// <value>
        /// The type of the data.
        /// </value>
        [TorlanoXmlName("datatype")]
        public int Datatype { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether field is used.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is field; otherwise, <c>false</c>.
        /// </value>
        [TorlanoXmlName("is_field")]
        public bool IsField { get; set; }

        /// <summary>
        /// Gets or sets the source OR identifier for this layout data.
        /// </summary>
        /// <value>
        /// The source.
        /// </value>
        [TorlanoXmlName("source")]
        public int Source { get; set; }
    }
}
