/*
 * View model for a dialog that yields a typed result and signals closing.
 */
using System;
using System.Windows.Input;

namespace ObneVia.UI.Contracts
{
	public interface IDialogViewModel<out TResult>
	{
		ICommand CloseCommand { get; }

		TResult GetResult();

		event EventHandler<EventArgs> CloseDialog;
	}
}
