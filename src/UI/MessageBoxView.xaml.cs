using System.Windows.Controls;

namespace ObneVia.UI
{
	/// <summary>
	///     Interaction logic for MessageBoxView.xaml
	/// </summary>
	public partial class MessageBoxView : UserControl
	{
		public MessageBoxView()
		{
			// Only loads the markup; this view has no code-behind logic.
			InitializeComponent();
		}
	}
}
