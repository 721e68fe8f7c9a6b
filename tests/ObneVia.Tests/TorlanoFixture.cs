using System;
using System.IO;
using System.Security;
using System.Threading.Tasks;
using ObneVia.Business;
using ObneVia.Models;
using ObneVia.Utils;
using ObneVia.Utils.Contracts;
using TorlanoServer;
using Xunit;

namespace ObneVia.Tests
{
    /// <summary>
    /// Starts the Torlano stand-in where the program's baseUrl setting points, and logs in as admin.
    /// </summary>
    public class TorlanoFixture : IDisposable
    {
        public TorlanoFixture()
        {
            Server = new Server(Path.Combine(AppContext.BaseDirectory, "torlano-data.json"));
            Server.Start(ClientEnvironment.BaseUrl + "/");
            Session = LoginAsync(100, "admin", "geheim").Result.Session;
            ClientEnvironment.Init(Session, new Account { ClientId = 100, Username = "admin" });
        }

        public Server Server { get; }

        public string Session { get; }

        /// <summary>
        /// Logs in with a SessionManager of its own; the session is null where the login failed.
        /// </summary>
        public static async Task<(string Session, TorlanoError Error)> LoginAsync(int client, string user, string password)
        {
            var sessionManager = new SessionManager();
            string session = null;
            sessionManager.LoginCompleted += (sender, args) => session = args.Session;
            var error = await sessionManager.LoginAsync(new LoginCredentials(client, user, new PasswordHolder(password).Password));
            return (session, error);
        }

        public void Dispose()
        {
            Server.Stop();
        }
    }

    [CollectionDefinition("Torlano")]
    public class TorlanoCollection : ICollectionFixture<TorlanoFixture>
    {
    }

    /// <summary>
    /// Stands for the login window, which hands its password to the login command.
    /// </summary>
    public class PasswordHolder : IHavePassword
    {
        public PasswordHolder(string password)
        {
            Password = new SecureString();
            foreach (var c in password)
            {
                Password.AppendChar(c);
            }
        }

        public SecureString Password { get; }
    }
}
