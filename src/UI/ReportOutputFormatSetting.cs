/*
 * Describes one selectable report output format by its icon path, format value and label.
 */
using ObneVia.Models;

namespace ObneVia.UI;

public class ReportOutputFormatSetting
{
    public string Image { get; set; }
    public OutputFormatType OutputFormat { get; set; }
    public string Text { get; set; }
}
