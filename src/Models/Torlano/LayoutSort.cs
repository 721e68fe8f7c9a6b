using ObneVia.Utils.Xml;

namespace ObneVia.Models.Torlano
{
    /// <summary>
    /// Layout sort order.
    /// </summary>
    public class LayoutSort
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
        /// Gets or sets the name of the table.
        /// </summary>
        /// <value>
        /// The name of the table.
        /// </value>
        [TorlanoXmlName("lltable")]
        public string TableName { get; set; }
    }
}
