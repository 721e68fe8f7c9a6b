/*
 * Message box view model: adds content, box type, buttons read by index, disposal and closing with
 * a given result.
 */
using System;
using System.Collections.Generic;

namespace ObneVia.UI.Contracts
{
	public interface IMessageBoxDialog : IDialogViewModel<MessageBoxResult>, IDisposable
	{
		object Content { get; set; }

		MessageBoxType Type { get; set; }

		void SetButtons(IEnumerable<MessageBoxButton> buttons);

		MessageBoxButton GetButton(int index);

		void Close(MessageBoxResult result);
	}
}
