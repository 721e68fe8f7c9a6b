using System.ComponentModel;

namespace ObneVia.Utils.Xml
{
	/// <summary>
	/// Defines the read/write mode of an TorlanoXmlField.
	/// </summary>
	public enum TorlanoXmlIgnoreType
	{
		/// <summary>
		/// The description explains the mode for readers; the numeric value is what is stored.
		/// </summary>
		[Description("Allow reading and writing.")]
		ReadWrite = 0,
		[Description("Allow reading and ignore writing.")]
		Read = 1,
		[Description("Ignore reading and allow writing.")]
		Write = 2,
		[Description("Ignore reading and writing.")]
		Both = 3
	}
}
