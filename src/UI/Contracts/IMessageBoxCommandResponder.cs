/*
 * Reacts to a chosen message box result, returning a bool.
 */
namespace ObneVia.UI.Contracts
{
	public interface IMessageBoxCommandResponder
	{
		bool Respond(MessageBoxResult result);
	}
}
