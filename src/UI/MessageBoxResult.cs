/*
 * Three message box outcomes; inside ObneVia.UI this name takes precedence over
 * System.Windows.MessageBoxResult.
 */
using System.Windows;

namespace ObneVia.UI
{
    public enum MessageBoxResult
    {
        Yes,
        No,
        Cancel
    }
}
