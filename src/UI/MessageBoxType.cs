using System.Windows;

namespace ObneVia.UI
{
	/// <summary>
	/// Describes a combination of supported message box buttons.
	/// </summary>
	public enum MessageBoxType
	{
		/// <summary>
		/// Each value stands for a button combination and icon, not a single button.
		/// </summary>
		Error,
		Information,
		Warning,
		Question,
		OkCancel,
		Ok,
		Blank,
	}
}
