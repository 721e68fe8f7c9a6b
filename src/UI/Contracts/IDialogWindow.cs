/*
 * Exposes the window members a dialog host uses: show, close, activation and close events, data
 * context, language, owner and sizing.
 */
using System;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Threading;

namespace ObneVia.UI.Contracts
{
	public interface IDialogWindow
	{
		void Close();

		void Show();

		event EventHandler Closed;
		event EventHandler Activated;
		event EventHandler Deactivated;

		object DataContext { get; set; }
		XmlLanguage Language { get; set; }
		Window Owner { get; set; }
		ResizeMode ResizeMode { get; set; }
		SizeToContent SizeToContent { get; set; }
		double Width { get; set; }
		double Height { get; set; }
	}
}
