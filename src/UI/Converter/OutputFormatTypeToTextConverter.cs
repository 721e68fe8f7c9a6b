/*
 * Turns an OutputFormatType into the label shown for it. The converter works one way only.
 */
using ObneVia.Models;
using System;
using System.Globalization;
using System.Windows.Data;

namespace ObneVia.UI.Converter;

public class OutputFormatTypeToTextConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // Unboxing demands an OutputFormatType; any other value type throws.
        switch ((OutputFormatType)value)
        {
            case OutputFormatType.Excel:
                return "Excel";
            case OutputFormatType.Word:
                return "Word";
            case OutputFormatType.Rtf:
                return "Rich Text Format";
            case OutputFormatType.Csv:
                return "CSV (UTF-16)";
            case OutputFormatType.CsvAnsiLatin1:
                return "CSV (ANSI, CP-1252)";
            case OutputFormatType.Png:
                return "PNG";
            case OutputFormatType.Convert2Jpeg:
                return "WMP 1920x1080x96 (PNG)";
            case OutputFormatType.ExcelWithoutFormat:
                return "Excel (ohne Formatierung)";
            // Pdf and any value without a case of its own get the "PDF" label.
            default:
                return "PDF";
        }
    }

    /// <summary>
    /// Bindings using this converter must be one way.
    /// </summary>
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotImplementedException();
    }
}
