/*
 * Holds process-wide client state: the session and account stored by Init, a shared SessionManager
 * created on first access, and app settings reread on every access with defaults for absent keys.
 */
using ObneVia.Models;
using System.Configuration;
using System.Reflection;
using ObneVia.Business;

namespace ObneVia
{
    public static class ClientEnvironment
    {
        private static SessionManager _sessionManager;

        public static string Session { get; private set; }

        public static string BaseUrl => ConfigurationManager.AppSettings["baseUrl"] ?? "https://main.reports.example";
        /// <summary>
        /// A missing key counts as true; otherwise only the exact text "true" matches, so "True"
        /// gives false.
        /// </summary>
        public static bool IsSampleDataZip => (ConfigurationManager.AppSettings["sampleDataZip"] ?? "true") == "true";

        public static string Version => Assembly.GetExecutingAssembly().GetName().Version.ToString();

        public static Account CurrentAccount { get; private set; }
        public static SessionManager SessionManager => _sessionManager ?? (_sessionManager = new SessionManager());

        public static void Init(string session, Account account)
        {
            Session = session;
            CurrentAccount = account;
        }
    }
}
