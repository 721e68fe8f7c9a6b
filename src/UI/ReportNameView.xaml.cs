using System.Windows.Controls;

namespace ObneVia.UI;

/// <summary>
///     Interaction logic for ReportNameView.xaml
/// </summary>
public partial class ReportNameView : UserControl
{
    /// <summary>
    /// Markup-only view with a single report name text box.
    /// </summary>
    public ReportNameView()
    {
        InitializeComponent();
    }
}
