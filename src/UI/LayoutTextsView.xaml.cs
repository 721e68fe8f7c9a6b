using System.Windows.Controls;

namespace ObneVia.UI
{
    /// <summary>
    /// Interaction logic for LayoutTextsView.xaml
    /// </summary>
    public partial class LayoutTextsView : UserControl
    {
        public LayoutTextsView()
        {
            // Only loads the markup; this view has no code-behind logic.
            InitializeComponent();
        }
    }
}
