using ObneVia.Utils.Xml;

namespace ObneVia.Models.Torlano
{
    /// <summary>
    /// Layout parameter.
    /// </summary>
    public class LayoutParam
    {
        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>
        /// The identifier.
        /// </value>
        [TorlanoXmlName("id")]
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        [TorlanoXmlName("name")]
        public string Name { get; set; }
    }
}
