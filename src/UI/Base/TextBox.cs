namespace ObneVia.UI.Base;

/// <summary>
/// Text box of the program's views.
/// </summary>
public class TextBox : System.Windows.Controls.TextBox
{
}
