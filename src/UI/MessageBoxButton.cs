/*
 * Describes one message box button: its caption, its command and whether it is the default or
 * cancel button. The command passes the dialog held in MessageBoxViewModel to the action. Until
 * that property is assigned, the command does nothing and any given canExecute reports false. The
 * static factories give the standard German-captioned buttons, each closing the dialog with a
 * fixed result unless another action is passed.
 */
using System;
using System.Windows;
using System.Windows.Input;
using ObneVia.UI.Contracts;
using ObneVia.Utils;

namespace ObneVia.UI
{
    public class MessageBoxButton : NotifyingObject
	{
		private string _caption;

		public string Caption
		{
			get { return _caption; }
			set
			{
				if (_caption != value)
				{
					_caption = value;
					RaisePropertyChanged(nameof(Caption));
				}
			}
		}

		public ICommand Command { get; private set; }
		public bool IsDefault { get; set; }
		public bool IsCancel { get; set; }

		internal IMessageBoxDialog MessageBoxViewModel { private get; set; }

		public MessageBoxButton(string caption, Action<IMessageBoxDialog> action, Predicate<IMessageBoxDialog> canExecute = null)
		{
			Caption = caption;

			// With a null action, Command stays null and the button has no command.
			if (action != null)
			{
				if (canExecute == null)
					Command = new DelegateCommand(() =>
					{
						if (MessageBoxViewModel != null)
							action(MessageBoxViewModel);
					});
				else
					Command = new DelegateCommand(() =>
					{
						if (MessageBoxViewModel != null)
							action(MessageBoxViewModel);
					}, () => MessageBoxViewModel != null && canExecute(MessageBoxViewModel));
			}
		}

		/// <summary>
		/// Closes the dialog with the given result when clicked; for example, new
		/// MessageBoxButton("Nein", MessageBoxResult.No) closes with No.
		/// </summary>
		public MessageBoxButton(string caption, MessageBoxResult result, Predicate<IMessageBoxDialog> canExecute = null)
			: this(caption, vm => vm.Close(result), canExecute)
		{
		}

		public static MessageBoxButton Cancel(Action<IMessageBoxDialog> action = null, Predicate<IMessageBoxDialog> canExecute = null)
		{
			if (action == null)
				action = vm => vm.Close(ObneVia.UI.MessageBoxResult.Cancel);

			return new MessageBoxButton("Abbrechen", action, canExecute) { IsCancel = true };
		}

		public static MessageBoxButton No(string caption = null, Action<IMessageBoxDialog> action = null, Predicate<IMessageBoxDialog> canExecute = null)
		{
			if (action == null)
				action = vm => vm.Close(ObneVia.UI.MessageBoxResult.No);

			return new MessageBoxButton(caption ?? "Nein", action, canExecute);
		}

		/// <summary>
		/// Ok closes with MessageBoxResult.Yes, the same result as Yes, and is marked as the
		/// default button.
		/// </summary>
		public static MessageBoxButton Ok(Action<IMessageBoxDialog> action = null, Predicate<IMessageBoxDialog> canExecute = null)
		{
			if (action == null)
				action = vm => vm.Close(ObneVia.UI.MessageBoxResult.Yes);

			return new MessageBoxButton("Ok", action, canExecute) { IsDefault = true };
		}

		public static MessageBoxButton Yes(string caption = null, Action<IMessageBoxDialog> action = null, Predicate<IMessageBoxDialog> canExecute = null)
		{
			if (action == null)
				action = vm => vm.Close(ObneVia.UI.MessageBoxResult.Yes);

			return new MessageBoxButton(caption ?? "Ja", action, canExecute) { IsDefault = true };
		}
	}
}
