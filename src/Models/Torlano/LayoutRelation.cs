using ObneVia.Utils.Xml;

namespace ObneVia.Models.Torlano
{
    /// <summary>
    /// Layout relation.
    /// </summary>
    public class LayoutRelation
    {
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        [TorlanoXmlName("name")]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the primary table.
        /// </summary>
        /// <value>
        /// The primary table.
        /// </value>
        [TorlanoXmlName("ptable")]
        public string PrimaryTable { get; set; }

        /// <summary>
        /// Gets or sets the foreign table.
        /// </summary>
        /// <value>
        /// The foreign table.
        /// </value>
        [TorlanoXmlName("ftable")]
        public string ForeignTable { get; set; }
    }
}
