/*
 * Lists the report output formats, each tagged with a Description code text; the values 0 to 8 are
 * explicit, so reordering members keeps every number unchanged.
 */
using System.ComponentModel;

namespace ObneVia.Models
{
	/// <summary>
	/// Defines the output format of the report.
	/// </summary>
	public enum OutputFormatType
	{
		[Description("DOK_FORMAT_PDF")]
		Pdf = 0,
		[Description("DOK_FORMAT_XLS")]
		Excel = 1,
		[Description("DOK_FORMAT_DOC")]
		Word = 2,
		[Description("DOK_FORMAT_RTF")]
		Rtf = 3,
		[Description("DOK_FORMAT_CSV")]
		Csv = 4,
		[Description("DOK_FORMAT_CSV_ANSILATIN1")]
		CsvAnsiLatin1 = 5,
		[Description("DOK_FORMAT_PNG")]
		Png = 6,
		[Description("DOK_FORMAT_JPG")]
		Convert2Jpeg = 7,
		[Description("DOK_FORMAT_XLS_NOFORMAT")]
		ExcelWithoutFormat = 8
	}
}
