/*
 * Holds the report name entered in a dialog. Respond always returns true, so it never stops the
 * dialog from closing.
 */
using ObneVia.UI.Contracts;

namespace ObneVia.UI;

public class ReportNameViewModel : ViewModelBase, IMessageBoxCommandResponder
{
    public string Name { get; set; }

    public bool Respond(MessageBoxResult result)
    {
        return true;
    }
}
