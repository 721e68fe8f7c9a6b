/*
 * Exposes a password as a SecureString for classes that carry one.
 */
using System.Security;

namespace ObneVia.Utils.Contracts
{
	public interface IHavePassword
	{
		SecureString Password { get; }
	}
}
