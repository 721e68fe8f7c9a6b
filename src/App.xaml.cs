using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using combit.Reporting;
using ObneVia.Business;
using ObneVia.UI;
using ObneVia.Utils;

namespace ObneVia;

/// <summary>
/// Interaction logic for App.xaml
/// </summary>
public partial class App : Application
{
    private ListLabel? _globalLL;

    /// <summary>
    /// Startup order: version check against the server first, then the modal login; the main window
    /// is only built once login completes.
    /// </summary>
    private async void ApplicationStartup(object sender, StartupEventArgs e)
    {
        _globalLL = new();


        try
        {

            var version = await LayoutManager.GetVersionAsync();
            // Compares the server version with the same-length prefix of the client version, so
            // "5.2" matches a client "5.2.7" but not "5.21". A client version shorter than the
            // server's makes Substring throw, which ends up in the catch below.
            if (version != ClientEnvironment.Version.Substring(0, version.Length)
                || ClientEnvironment.Version.Length > version.Length && ClientEnvironment.Version[version.Length] != '.')
            {
                InteractionService.ShowMessageBox("Versionsprüfung", "Ihre aktuelle Version von ObneVia kann nicht mit der aktuellen \r\nTorlano-Version verwendet werden. Bitte aktualisieren Sie ihre Version \r\nvon ObneVia!", MessageBoxType.Information);
                Shutdown();
                return;
            }
        }
        catch (Exception exc)
        {
            InteractionService.ShowErrorMessageBox(exc.GetTorlanoError());
            Shutdown();
            return;
        }
        // Created before the handler so the lambda can close it through DialogResult.
        LoginWindow loginWindow = new()
        {
            DataContext = new LoginViewModel()
        };

        Current.DispatcherUnhandledException += AppDispatcherUnhandledException;
        AppDomain.CurrentDomain.UnhandledException += HandleUnhandledException;
        ClientEnvironment.SessionManager.LoginCompleted += (s, loginResultArgs) =>
        {
            ClientEnvironment.Init(loginResultArgs.Session, loginResultArgs.Account);
            MainViewModel mainViewModel = new();
            MainWindow mainWindow = new()
            {
                DataContext = mainViewModel
            };
            // From now on closing the main window ends the app, so the login dialog closing does
            // not.
            Current.ShutdownMode = ShutdownMode.OnMainWindowClose;
            Current.MainWindow = mainWindow;

            mainWindow.Show();
            // Closes the modal login dialog with true, so the shutdown below is skipped.
            loginWindow.DialogResult = true;
        };
        // While only the login dialog is open, closing it ends the app.
        Current.ShutdownMode = ShutdownMode.OnLastWindowClose;


        if (loginWindow.ShowDialog() == false)
        {
            Current.Shutdown();
        }
    }

    private void AppDispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
    {
        ShowUnhandeledException(e);
    }

    private void ShowUnhandeledException(DispatcherUnhandledExceptionEventArgs e)
    {
        // Marking the exception handled keeps the app running after the message.
        e.Handled = true;
        var error = e.Exception.GetTorlanoError();

        InteractionService.ShowMessageBox("Fehler", string.IsNullOrEmpty(error.Message) ? error.ExceptionMessage : error.Message, MessageBoxType.Error);
    }

    private void HandleUnhandledException(object sender, UnhandledExceptionEventArgs e)
    {
        var error = (e.ExceptionObject as Exception).GetTorlanoError();
        InteractionService.ShowMessageBox("Fehler", string.IsNullOrEmpty(error.Message) ? error.ExceptionMessage : error.Message, MessageBoxType.Error);
    }

    private void ApplicationExit(object sender, ExitEventArgs e)
    {
        _globalLL.Dispose();

        // Logout only runs when a session was set by a completed login. The exit waits for it, off
        // the UI thread, because the process ends when this handler returns.
        if (!string.IsNullOrWhiteSpace(ClientEnvironment.Session))
        {
            Task.Run(SessionManager.LogoutAsync).GetAwaiter().GetResult();
        }
    }
}
