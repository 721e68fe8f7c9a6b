/*
 * Supplies the choices for report settings: the output formats a user can pick, the chosen entry,
 * and a name. The constructor fills the collection in a fixed display order. It starts with PDF,
 * then the office formats and the two CSV variants, then the image formats, and ends with
 * unformatted Excel. Respond always allows the dialog to close.
 */
using ObneVia.Models;
using ObneVia.UI.Contracts;
using ObneVia.UI.Converter;
using System.Collections.ObjectModel;
using System.Globalization;

namespace ObneVia.UI;

public class ReportSettingsViewModel : ViewModelBase, IMessageBoxCommandResponder
{
    private ObservableCollection<ReportOutputFormatSetting> _outputFormatSettings = new ObservableCollection<ReportOutputFormatSetting>();

    public ReportSettingsViewModel()
    {
        // Only the two CSV entries take their labels from the converter, so they always match the
        // converter's text.
        var outputFormatConverter = new OutputFormatTypeToTextConverter();
        // The other labels are written here, and the Png label "Bild (PNG)" differs from the
        // converter's "PNG".
        OutputFormatSettings.Add(new ReportOutputFormatSetting
        {
            Image = "pack://application:,,,/ObneVia;component/UI/Icons/pdf_25.png",
            OutputFormat = OutputFormatType.Pdf,
            Text = "PDF"
        });
        OutputFormatSettings.Add(new ReportOutputFormatSetting
        {
            Image = "pack://application:,,,/ObneVia;component/UI/Icons/excel_25.png",
            OutputFormat = OutputFormatType.Excel,
            Text = "Excel"
        });
        OutputFormatSettings.Add(new ReportOutputFormatSetting
        {
            Image = "pack://application:,,,/ObneVia;component/UI/Icons/word_25.png",
            OutputFormat = OutputFormatType.Word,
            Text = "Word"
        });
        OutputFormatSettings.Add(new ReportOutputFormatSetting
        {
            Image = "pack://application:,,,/ObneVia;component/UI/Icons/rtf_25.png",
            OutputFormat = OutputFormatType.Rtf,
            Text = "Rich Text Format"
        });
        OutputFormatSettings.Add(new ReportOutputFormatSetting
        {
            Image = "pack://application:,,,/ObneVia;component/UI/Icons/csv_25.png",
            OutputFormat = OutputFormatType.Csv,
            Text = outputFormatConverter.Convert(OutputFormatType.Csv, typeof(string), null, CultureInfo.CurrentCulture).ToString()
        });
        OutputFormatSettings.Add(new ReportOutputFormatSetting
        {
            Image = "pack://application:,,,/ObneVia;component/UI/Icons/csv_25.png",
            OutputFormat = OutputFormatType.CsvAnsiLatin1,
            Text = outputFormatConverter.Convert(OutputFormatType.CsvAnsiLatin1, typeof(string), null, CultureInfo.CurrentCulture).ToString()
        });
        OutputFormatSettings.Add(new ReportOutputFormatSetting
        {
            Image = "pack://application:,,,/ObneVia;component/UI/Icons/png_25.png",
            OutputFormat = OutputFormatType.Png,
            Text = "Bild (PNG)"
        });
        OutputFormatSettings.Add(new ReportOutputFormatSetting
        {
            Image = "pack://application:,,,/ObneVia;component/UI/Icons/jpg_25.png",
            OutputFormat = OutputFormatType.Convert2Jpeg,
            Text = "WMP 1920x1080x96 (PNG)"
        });
        // Both Excel entries share one icon and differ only in format value and label.
        OutputFormatSettings.Add(new ReportOutputFormatSetting
        {
            Image = "pack://application:,,,/ObneVia;component/UI/Icons/excel_25.png",
            OutputFormat = OutputFormatType.ExcelWithoutFormat,
            Text = "Excel (ohne Formatierung)"
        });
    }

    /// <summary>
    /// The collection is created once and never replaced, so bound lists see each entry the
    /// constructor adds.
    /// </summary>
    public ObservableCollection<ReportOutputFormatSetting> OutputFormatSettings => _outputFormatSettings;
    /// <summary>
    /// The constructor sets no selection, so this stays null until the view or a caller assigns an
    /// entry from OutputFormatSettings.
    /// </summary>
    public ReportOutputFormatSetting OutputFormatSetting { get; set; }
    public string Name { get; set; }

    /// <summary>
    /// Returning true lets every result, Cancel included, close the dialog.
    /// </summary>
    public bool Respond(MessageBoxResult result)
    {
        return true;
    }
}
