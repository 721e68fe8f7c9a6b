using System;

namespace ObneVia.Models.Session
{
    /// <summary>
    /// Base EventArgs for Session.
    /// </summary>
    public class SessionEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the session.
        /// </summary>
        /// <value>
        /// The session.
        /// </value>
        public string Session { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="SessionEventArgs"/> class.
        /// </summary>
        /// <param name="session">The session.</param>
        public SessionEventArgs(string session)
        {
            // The session string is stored unchecked. An empty or null session passes through to
            // every derived args type.
            Session = session;
        }
    }
}
