/*
 * Reads proxy address, port, user name and password from the application's appSettings, fetching
 * each value anew on every property access. It builds either a WebProxy or an HttpClientHandler
 * that routes through it. Both factories treat a missing or blank address as no proxy:
 * CreateWebProxy then returns null, while CreateHttpClientHandler returns a plain default handler.
 * Credentials are always set explicitly instead of using the current user's.
 */
using System.Configuration;
using System.Net;
using System.Net.Http;

namespace ObneVia.Utils
{
    public static class ProxyServerSettings
    {
        public static string Address { get { return ConfigurationManager.AppSettings.Get("ProxyServerAddress"); } }
        public static string Port { get { return ConfigurationManager.AppSettings.Get("ProxyServerPort"); } }
        public static string UserName { get { return ConfigurationManager.AppSettings.Get("ProxyServerUserName"); } }
        public static string Password { get { return ConfigurationManager.AppSettings.Get("ProxyServerPassword"); } }

        public static WebProxy CreateWebProxy()
        {
            if (string.IsNullOrWhiteSpace(Address))
                return null;

            // Address and port are joined with a colon, e.g. Address "host" and Port "8080" give
            // "host:8080"; the second argument false means local addresses are not bypassed.
            var address = string.Format("{0}:{1}", Address, Port);
            var credentials = new NetworkCredential(UserName, Password);
            return new WebProxy(address, false)
            {
                UseDefaultCredentials = false,
                Credentials = credentials
            };
        }

        public static HttpClientHandler CreateHttpClientHandler()
        {
            if (string.IsNullOrWhiteSpace(Address))
                return new HttpClientHandler();

            var address = string.Format("{0}:{1}", Address, Port);
            var credentials = new NetworkCredential(UserName, Password);
            var proxy = new WebProxy(address, false)
            {
                UseDefaultCredentials = false,
                Credentials = credentials
            };
            return new HttpClientHandler()
            {
                Proxy = proxy,
                PreAuthenticate = true,
                UseDefaultCredentials = false,
            };
        }
    }
}
