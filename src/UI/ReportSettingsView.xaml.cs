using System.Windows.Controls;

namespace ObneVia.UI;

/// <summary>
///     Interaction logic for ReportSettingsView.xaml
/// </summary>
public partial class ReportSettingsView : UserControl
{
    /// <summary>
    /// Markup-only view with a single report name text box.
    /// </summary>
    public ReportSettingsView()
    {
        InitializeComponent();
    }
}
