/*
 * Gives the icon resource path for each MessageBoxType. Question, Error and Warning each get their
 * own icon. Every other type, for example Ok, OkCancel and Blank, gets the info icon.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace ObneVia.UI;

public class MessageBoxTypeToIconSourceConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // The value must be a MessageBoxType; other types fail on unboxing.
        switch ((MessageBoxType)value)
        {
            case MessageBoxType.Question:
                return @"pack://application:,,,/ObneVia;component/UI/Icons/question_32.png";
            case MessageBoxType.Error:
                return @"pack://application:,,,/ObneVia;component/UI/Icons/error_32.png";
            case MessageBoxType.Warning:
                return @"pack://application:,,,/ObneVia;component/UI/Icons/warning_32.png";
            default:
                return @"pack://application:,,,/ObneVia;component/UI/Icons/info_32.png";
        }
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotImplementedException();
    }
}
