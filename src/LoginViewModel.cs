/*
 * Drives the login form: the command parses the client number, sets a busy message and hands the
 * credentials to the shared SessionManager, clearing busy once that task ends. The password is
 * read from the command parameter. Login failures arrive through the LoginFailed event and appear
 * as error boxes.
 */
using System.Windows.Input;
using ObneVia.Models;
using ObneVia.UI;
using ObneVia.Utils.Contracts;

namespace ObneVia
{
    public class LoginViewModel : ViewModelBase 
    {
        private ICommand _loginCommand;

        public string Title => "Anmelden";

        public string ClientId { get; set; }

        public string Username { get; set; }

        public ICommand LoginCommand => _loginCommand ??
                                        (_loginCommand = new DelegateCommand(HandleLogin, CanLogin));

        private bool CanLogin(object arg)
        {
            return true;
        }
        private void HandleLogin(object obj)
        {
            int clientId;
            // A client number that is not an integer, such as "12a" or an empty field, ends the
            // command silently before any busy state is set.
            if (!int.TryParse(ClientId, out clientId))
            {
                return;
            }

            IsBusy = true;
            BusyMessage = "Überprüfe Anmeldedaten";

            var havePassword = obj as IHavePassword;
            if (havePassword != null)
            {
                var password = havePassword.Password;
                ClientEnvironment.SessionManager.LoginAsync(new LoginCredentials(clientId, Username, password)).ContinueWith(result =>
                {
                    IsBusy = false;
                });
            }
        }
        public LoginViewModel()
        {
            ClientEnvironment.SessionManager.LoginFailed += HandleLoginFaild;
        }

        private void HandleLoginFaild(object sender, Models.Session.LoginFailureArgs e)
        {
            // Shows the exception text when the error's message is null or empty.
            InteractionService.ShowMessageBox("Fehler", string.IsNullOrEmpty(e.Error.Message) ? e.Error.ExceptionMessage : e.Error.Message, MessageBoxType.Error);
        }

        protected override void DoDispose()
        {
            // Removing the handler keeps the shared SessionManager from referencing this model
            // after dispose.
            ClientEnvironment.SessionManager.LoginFailed -= HandleLoginFaild;
        }
    }
}
