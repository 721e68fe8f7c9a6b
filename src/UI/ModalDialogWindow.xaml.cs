/*
 * Hosts dialog content in a modern-style window and exposes it through IDialogWindow. Each
 * interface member is implemented explicitly and forwards to the matching Window member, events
 * included. Callers that hold only the interface can therefore show, close, own and size the
 * window. Dispose only clears the window's Content.
 */
using ObneVia.UI.Base.ModernWindow;
using ObneVia.UI.Contracts;
using System;
using System.Windows;
using System.Windows.Markup;

namespace ObneVia.UI;

/// <summary>
///     Interaktionslogik für ModalDialogWindow.xaml
/// </summary>
public partial class ModalDialogWindow : SimpleModernWindow, IDialogWindow, IDisposable
{
    public ModalDialogWindow()
    {
        InitializeComponent();
    }

    /// <summary>
    /// This releases the content only; the window stays open and its DataContext is untouched.
    /// </summary>
    public void Dispose()
    {
        Content = null;
    }

    #region IDialogWindow

    void IDialogWindow.Close()
    {
        Close();
    }

    void IDialogWindow.Show()
    {
        Show();
    }

    object IDialogWindow.DataContext
    {
        get => DataContext;
        set => DataContext = value;
    }

    event EventHandler IDialogWindow.Closed
    {
        // Handlers go straight onto the window's own events, so removing through the interface
        // detaches the same delegate.
        add => Closed += value;
        remove => Closed -= value;
    }

    event EventHandler IDialogWindow.Activated
    {
        add => Activated += value;
        remove => Activated -= value;
    }

    event EventHandler IDialogWindow.Deactivated
    {
        add => Deactivated += value;
        remove => Deactivated -= value;
    }

    XmlLanguage IDialogWindow.Language
    {
        get => Language;
        set => Language = value;
    }

    Window IDialogWindow.Owner
    {
        get => Owner;
        set => Owner = value;
    }

    ResizeMode IDialogWindow.ResizeMode
    {
        get => ResizeMode;
        set => ResizeMode = value;
    }

    SizeToContent IDialogWindow.SizeToContent
    {
        get => SizeToContent;
        set => SizeToContent = value;
    }

    #endregion
}
