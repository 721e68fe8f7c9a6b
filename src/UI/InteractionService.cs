/*
 * Shows view models as modal dialogs and message boxes on the WPF UI thread. ShowDialog wraps any
 * IDialogViewModel in a ModalDialogViewModel and hosts it in a ModalDialogWindow. The window
 * closes when the model raises CloseDialog, and the answer is then read from the model's
 * GetResult. The message box helpers build a MessageBoxViewModel around text or a responder and
 * pass it through ShowDialog, so each of them blocks until the dialog is closed.
 */
using System;
using System.Windows;
using System.Windows.Input;
using ObneVia.UI.Contracts;

namespace ObneVia.UI
{
    public class InteractionService
	{
		public static TDialogResult ShowDialog<TDialogResult, TDialogModel>(string title, TDialogModel model, ResizeMode resizeMode = ResizeMode.NoResize, double width = -1, double height = -1, double? minWidth = null, double? minHeigth = null) where TDialogModel : IDialogViewModel<TDialogResult>
		{
			// Invoke runs synchronously on the UI thread, so a caller on another thread also
			// blocks until the dialog closes.
			Application.Current.Dispatcher.Invoke(() =>
			{
				var originalCursor = Mouse.OverrideCursor;
				// Clears a busy cursor so the dialog shows the normal pointer; the finally block
				// puts the old one back.
				Mouse.OverrideCursor = null;
				try
				{
					using (var dialogModel = new ModalDialogViewModel())
					using (var modalDialog = new ModalDialogWindow())
					{
						EventHandler<EventArgs> closeHandler = (sender, args) => modalDialog.Close();
						model.CloseDialog += closeHandler;

						if (Application.Current != null && Application.Current.MainWindow != null && Application.Current.MainWindow.IsLoaded)
							modalDialog.Owner = Application.Current.MainWindow;
						else
							modalDialog.WindowStartupLocation = WindowStartupLocation.CenterScreen;

						dialogModel.Content = model;
						dialogModel.Title = title;
						// Set once the content is in place: the dialog model raises no change notification.
						modalDialog.DataContext = dialogModel;
						modalDialog.Title = title;
						modalDialog.ResizeMode = resizeMode;

						// If both sizes are positive, the window has a fixed size. If only one is
						// positive, that side is fixed and the other follows the content: width
						// 400 with height -1 gives SizeToContent.Height. If neither is positive,
						// the window keeps its own sizing.
						if (width > 0 && height > 0)
						{
							modalDialog.SizeToContent = SizeToContent.Manual;
							modalDialog.Width = width;
							modalDialog.Height = height;
						}
						else
						{
							if (width > 0)
							{
								modalDialog.SizeToContent = SizeToContent.Height;
								modalDialog.Width = width;
							}
							else if (height > 0)
							{
								modalDialog.SizeToContent = SizeToContent.Width;
								modalDialog.Height = height;
							}
						}

						if (minHeigth.GetValueOrDefault(0) > 0)
							modalDialog.MinHeight = minHeigth.Value;

						if (minWidth.GetValueOrDefault(0) > 0)
							modalDialog.MinWidth = minWidth.Value;

						modalDialog.ShowDialog();
						model.CloseDialog -= closeHandler;
					}
				}
				catch(Exception)
				{
					// An exception while building or showing the dialog is swallowed here, and the
					// method still returns model.GetResult().
					return;
				}
				finally
				{
					Mouse.OverrideCursor = originalCursor;
				}
			});

			return model.GetResult();
		}

		public static MessageBoxResult ShowMessageBox(string title, string message, MessageBoxType type)
		{
			var content = new MessageBoxViewModel
			{
				Content = message,
				Type = type
			};

			return ShowDialog<MessageBoxResult, MessageBoxViewModel>(title, content);
		}

		public static MessageBoxResult ShowErrorMessageBox(ObneVia.Utils.TorlanoError error)
        {
			return ShowMessageBox("Fehler", string.IsNullOrWhiteSpace(error.Message) ? error.ExceptionMessage : error.Message, MessageBoxType.Error);
        }

		public static MessageBoxResult ShowRequestBox(string title, IMessageBoxCommandResponder content, MessageBoxType type)
		{
			var messageBoxContent = new MessageBoxViewModel
			{
				Content = content,
				Type = type,
				IndicatorWidth = 0
			};

			return ShowDialog<MessageBoxResult, MessageBoxViewModel>(title, messageBoxContent);
		}
	}
}
