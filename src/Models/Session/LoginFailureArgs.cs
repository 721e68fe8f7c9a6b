using ObneVia.Utils;

namespace ObneVia.Models.Session
{
    /// <summary>
    /// EventArguments for login failure carrying a <see cref="TorlanoError"/>.
    /// </summary>
    public class LoginFailureArgs
    {
        /// <summary>
        /// Gets the error.
        /// </summary>
        /// <value>
        /// The error.
        /// </value>
        public TorlanoError Error { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="LoginFailureArgs"/> class.
        /// </summary>
        /// <param name="error">The error.</param>
        public LoginFailureArgs(TorlanoError error)
        {
            // Error is stored as given and is not checked for null, so handlers cannot assume it
            // is set.
            Error = error;
        }
    }
}
