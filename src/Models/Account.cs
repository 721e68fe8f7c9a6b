namespace ObneVia.Models
{
    /// <summary>
    /// The logged in user: tenant number and user name.
    /// </summary>
    public class Account
    {
        public int ClientId { get; set; }

        public string Username { get; set; }
    }
}
