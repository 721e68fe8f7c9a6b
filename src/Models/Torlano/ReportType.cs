using System;
using ObneVia.Utils.Xml;

namespace ObneVia.Models.Torlano
{
    /// <summary>
    /// Torlano report template.
    /// </summary>
    [TorlanoXmlName("type")]
    public class ReportType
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
        /// Gets or sets the code.
        /// </summary>
        /// <value>
        /// The code.
        /// </value>
        [TorlanoXmlName("code")]
        public string Code { get; set; }

        /// <summary>
        /// Gets or sets the last change.
        /// </summary>
        /// <value>
        /// The last change.
        /// </value>
        [TorlanoXmlName("last_change")]
        public DateTime LastChange { get; set; }

        /// <summary>
        /// Gets or sets the type of the project.
        /// </summary>
        /// <value>
        /// The type of the project.
        /// </value>
        [TorlanoXmlName("layout_type")]
        public int ProjectType { get; set; }

        /// <summary>
        /// Gets or sets the element types.
        /// </summary>
        /// <value>
        /// The element types.
        /// </value>
        [TorlanoXmlName("element_types")]
        public string ElementTypes { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        [TorlanoXmlName("lltype0t_descr")]
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the type of the print.
        /// </summary>
        /// <value>
        /// The type of the print.
        /// </value>
        [TorlanoXmlName("lltype_mandatory_lllayout_type_s")]
        public char PrintType { get; set; }
    }
}
