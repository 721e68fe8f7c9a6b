/*
 * Backs a message dialog. The Type setter or SetButtons fills up to four button slots, and
 * InitializeButtons gives each filled slot a reference back to this view model. A button's action
 * calls Close with a result: Content may first veto through IMessageBoxCommandResponder, then the
 * result is stored and CloseDialog is raised for the window host. CloseCommand raises CloseDialog
 * directly and leaves the stored result untouched.
 */
using ObneVia.UI.Contracts;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace ObneVia.UI;

public class MessageBoxViewModel : ViewModelBase, IMessageBoxDialog
{
    /// <summary>
    /// Slot index is the button number minus one; null marks an empty slot.
    /// </summary>
    private readonly MessageBoxButton[] _messageBoxButtons = new MessageBoxButton[4];
    private ICommand _closeCommand;
    /// <summary>
    /// GetResult reports this value until a Close call succeeds, for example when the dialog is
    /// closed through CloseCommand.
    /// </summary>
    private MessageBoxResult _result = MessageBoxResult.Cancel;
    private MessageBoxType _type;

    public MessageBoxViewModel()
    {
        // This width holds only until Type is first set, because every case of the Type setter
        // replaces it.
        IndicatorWidth = 80;
    }

    public MessageBoxButton Button1
    {
        get => _messageBoxButtons[0];
        set
        {
            if (_messageBoxButtons[0] == value)
                return;

            _messageBoxButtons[0] = value;
            RaisePropertyChanged(nameof(Button1));
        }
    }

    public MessageBoxButton Button2
    {
        get => _messageBoxButtons[1];
        set
        {
            if (_messageBoxButtons[1] == value)
                return;

            _messageBoxButtons[1] = value;
            RaisePropertyChanged(nameof(Button2));
        }
    }

    public MessageBoxButton Button3
    {
        get => _messageBoxButtons[2];
        set
        {
            if (_messageBoxButtons[2] == value)
                return;

            _messageBoxButtons[2] = value;
            RaisePropertyChanged(nameof(Button3));
        }
    }

    public MessageBoxButton Button4
    {
        get => _messageBoxButtons[3];
        set
        {
            if (_messageBoxButtons[3] == value)
                return;

            _messageBoxButtons[3] = value;
            RaisePropertyChanged(nameof(Button4));
        }
    }

    public int IndicatorWidth { get; set; }

    public Thickness ContentMargin { get; set; }

    public Thickness IconMargin { get; set; }

    public ICommand CloseCommand => _closeCommand ?? (_closeCommand = new DelegateCommand(OnCloseCommand));

    public MessageBoxType Type
    {
        get => _type;
        set
        {
            // Margins and buttons are reset on every Type change; only Blank narrows the content
            // margin afterwards.
            ContentMargin = new Thickness(20);
            IconMargin = new Thickness(20, 20, 0, 20);
            // Each setter raises a notification only for a slot that held a button, so a bound
            // view drops the buttons of the previous type.
            Button1 = Button2 = Button3 = Button4 = null;

            _type = value;
            switch (value)
            {
                case MessageBoxType.Question:
                    IndicatorWidth = 60;
                    Button1 = new MessageBoxButton("Ja", vm => { vm.Close(MessageBoxResult.Yes); }) { IsDefault = true };
                    Button2 = new MessageBoxButton("Nein", vm => { vm.Close(MessageBoxResult.No); });
                    Button3 = new MessageBoxButton("Abbrechen", vm => { vm.Close(MessageBoxResult.Cancel); }) { IsCancel = true };
                    break;
                case MessageBoxType.OkCancel:
                    IndicatorWidth = 0;
                    // Ok reports MessageBoxResult.Yes, so callers of an Ok or OkCancel dialog test
                    // for Yes.
                    Button1 = new MessageBoxButton("Ok", vm => { vm.Close(MessageBoxResult.Yes); }) { IsDefault = true };
                    Button2 = new MessageBoxButton("Abbrechen", vm => { vm.Close(MessageBoxResult.Cancel); }) { IsCancel = true };
                    break;
                case MessageBoxType.Ok:
                    IndicatorWidth = 0;
                    Button1 = new MessageBoxButton("Ok", vm => { vm.Close(MessageBoxResult.Yes); }) { IsDefault = true };
                    break;
                case MessageBoxType.Blank:
                    IndicatorWidth = 0;
                    ContentMargin = new Thickness(3);
                    break;
                // Any other type, such as Error or Warning, gets one Ok button that also reports
                // Yes.
                default:
                    Button1 = new MessageBoxButton("Ok", vm => { vm.Close(MessageBoxResult.Yes); }) { IsDefault = true};
                    IndicatorWidth = 60;
                    break;
            }
            // The new buttons are linked back to this view model, just as SetButtons does.
            InitializeButtons();
        }
    }

    public object Content { get; set; }

    /// <summary>
    /// Stores at most four buttons, in order, and ignores the rest. Slots past the given count are
    /// emptied.
    /// </summary>
    public void SetButtons(IEnumerable<MessageBoxButton> buttons)
    {
        Array.Clear(_messageBoxButtons);
        var i = 0;
        foreach (var button in buttons)
        {
            // Example: with five buttons, slots 0 to 3 are filled, i reaches 4, and the loop stops
            // before a fifth is read.
            _messageBoxButtons[i++] = button;
            if (i > 3)
                break;
        }

        InitializeButtons();
        // An empty name tells the bound view that every button slot changed.
        RaisePropertyChanged(string.Empty);
    }

    /// <summary>
    /// A negative index, or an index of 4 or above, returns null, the same as an empty slot.
    /// </summary>
    public MessageBoxButton GetButton(int index)
    {
        if (index >= 0 && index < _messageBoxButtons.Length)
            return _messageBoxButtons[index];

        return null;
    }

    /// <summary>
    /// If Respond returns false, the dialog stays open, and neither the stored result nor
    /// CloseDialog changes.
    /// </summary>
    public void Close(MessageBoxResult result)
    {
        var closeDialog = true;
        if (Content is IMessageBoxCommandResponder)
            closeDialog = (Content as IMessageBoxCommandResponder).Respond(result);
        if (!closeDialog)
            return;

        _result = result;
        OnCloseCommand();
    }

    public MessageBoxResult GetResult()
    {
        return _result;
    }

    public event EventHandler<EventArgs> CloseDialog;

    /// <summary>
    /// With no handler attached nothing happens, so the dialog only closes once a host has
    /// subscribed.
    /// </summary>
    private void OnCloseCommand()
    {
        if (CloseDialog != null)
            CloseDialog(this, new EventArgs());
    }

    private void InitializeButtons()
    {
        // Only non-null slots receive the back-reference.
        _messageBoxButtons.Where(b => b != null).ToList().ForEach(b => b.MessageBoxViewModel = this);
    }
}
