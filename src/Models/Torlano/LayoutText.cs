using ObneVia.Utils;
using ObneVia.Utils.Xml;

namespace ObneVia.Models.Torlano
{
    /// <summary>
    /// Layout text in specified language.
    /// </summary>
    public class LayoutText
    {
        /// <summary>
        /// Gets or sets the identifier for this text.
        /// </summary>
        /// <value>
        /// The identifier.
        /// </value>
        [TorlanoXmlName("id")]
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the layout identifier.
        /// </summary>
        /// <value>
        /// The layout identifier.
        /// </value>
        [TorlanoXmlName("lllayout_id")]
        public int LayoutId { get; set; }

        /// <summary>
        /// Gets or sets the text identifier.
        /// </summary>
        /// <value>
        /// The text identifier.
        /// </value>
        [TorlanoXmlName("textkey")]
        public int TextId { get; set; }

        /// <summary>
        /// Gets or sets the language identifier.
        /// </summary>
        /// <value>
        /// The language identifier.
        /// </value>
        [TorlanoXmlName("langu_id")]
        public int LanguageId { get; set; }

        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        /// <value>
        /// The text.
        /// </value>
        [TorlanoXmlName("text")]
        public string Text { get; set; }

        /// <summary>
        /// Gets or sets the deleted flag.
        /// </summary>
        /// <value>
        /// The deleted flag.
        /// </value>
        [TorlanoXmlName("deleted")]
        public int DeletedFlag { get; set; }
    }
}
