/*
 * Holds a modal dialog's content, title and icon; Dispose only drops the content reference.
 */
using System;

namespace ObneVia.UI;

public class ModalDialogViewModel : IDisposable
{
    public object Content { get; set; }
    public string Title { get; set; }
    public string Icon { get; set; }

    public void Dispose()
    {
        Content = null;
    }
}
