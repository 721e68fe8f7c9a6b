using System.Globalization;

namespace ObneVia.Models.Session
{
    /// <summary>
    /// EventArguments for login success emitted by <see cref="ITorlanoAccess"/>.
    /// </summary>
    public class LoginResultArgs : SessionEventArgs
    {
        /// <summary>
        /// Gets the account for logged in user.
        /// </summary>
        /// <value>
        /// The account.
        /// </value>
        public Account Account { get; private set; }

        /// <summary>
        /// Gets the culture of external server.
        /// May be NULL if not provided, or unknown.
        /// </summary>
        /// <value>
        /// The culture.
        /// </value>
        public CultureInfo Culture { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="LoginResultArgs"/> class.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="account">The account.</param>
        /// <param name="culture">The culture.</param>
        public LoginResultArgs(string session, Account account, CultureInfo culture) : base(session)
        {
            // Account and Culture are fixed at construction. Culture may be null, so callers must
            // fall back to their own culture.
            Account = account;
            Culture = culture;
        }
    }
}
