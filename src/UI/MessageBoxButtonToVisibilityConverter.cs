/*
 * Maps any non-null value to Visible and null to Collapsed, so an empty button slot hides its
 * control.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace ObneVia.UI;

public class MessageBoxButtonToVisibilityConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        return value == null ? Visibility.Collapsed : Visibility.Visible;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotImplementedException();
    }
}
