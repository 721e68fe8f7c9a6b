using System.Security;

namespace ObneVia.Models
{
    /// <summary>
    /// Tenant number, user name and password of one login attempt.
    /// </summary>
    public class LoginCredentials
    {
        public LoginCredentials(int client, string username, SecureString password)
        {
            Client = client;
            Username = username;
            Password = password;
        }

        public int Client { get; private set; }

        public string Username { get; private set; }

        public SecureString Password { get; private set; }
    }
}
