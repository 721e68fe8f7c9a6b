using System.Windows;

namespace ObneVia.UI.Base.ModernWindow;

/// <summary>
/// Window base of the program's windows.
/// </summary>
public class SimpleModernWindow : Window
{
}
