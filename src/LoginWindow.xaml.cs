/*
 * Login window that exposes the password box's contents as a SecureString through IHavePassword.
 */
using ObneVia.Utils.Contracts;
using System.Security;
using System.Windows;

namespace ObneVia
{
    public partial class LoginWindow : IHavePassword
    {
        public LoginWindow()
        {
            InitializeComponent();
        }

        public SecureString Password=>passwordBox.SecurePassword;
    }
}
