/*
 * Main application window, a SimpleModernWindow whose content comes from its XAML, loaded by
 * InitializeComponent in the constructor.
 */
using combit.Reporting;

using ObneVia.Models;
using ObneVia.Models.Session;
using ObneVia.UI;
using ObneVia.UI.Base;
using ObneVia.UI.Base.ModernWindow;

namespace ObneVia;

/// <summary>
/// Interaction logic for MainWindow.xaml
/// </summary>
public partial class MainWindow : SimpleModernWindow
{
    public MainWindow()
    {
        InitializeComponent();
    }
}
