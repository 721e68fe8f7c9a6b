/*
 * Drives LayoutManager, SessionManager and the login and text view models as the program calls
 * them, against the server that the shared fixture starts and logs in to as admin. Tests compare
 * what the client parsed with the server's own data, read through the fixture. Several tests save,
 * reload and cancel a layout to prove a round trip. A test that switches the global
 * ClientEnvironment session puts the fixture session back, because the whole collection shares it.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using ObneVia.Business;
using ObneVia.Models;
using ObneVia.Models.Session;
using ObneVia.UI;
using ObneVia.Utils;
using Xunit;

namespace ObneVia.Tests
{
    /// <summary>
    /// The server jobs as the program calls them, against the Torlano stand-in.
    /// </summary>
    [Collection("Torlano")]
    public class ServerJobTests
    {
        /// <summary>
        /// Gives access to the running server's data and the admin session shared by the
        /// collection.
        /// </summary>
        private readonly TorlanoFixture _torlano;
        private readonly LayoutManager _layoutManager = new LayoutManager();
        /// <summary>
        /// The base URL held by ClientEnvironment, which is where the fixture started the server.
        /// </summary>
        private readonly string _baseUrl = ClientEnvironment.BaseUrl;

        public ServerJobTests(TorlanoFixture torlano)
        {
            _torlano = torlano;
        }

        private string Session => _torlano.Session;

        [Fact]
        public async Task VersionIsTheServersAndPrefixesTheClientVersion()
        {
            var version = await LayoutManager.GetVersionAsync();

            // The version comes straight from the server's data, and the client version string
            // must begin with it.
            Assert.Equal(_torlano.Server.Data.Version, version);
            Assert.StartsWith(version, ClientEnvironment.Version);
        }

        [Fact]
        public async Task LoginCommandCompletesWithSessionAndAccount()
        {
            // LoginCommand reports only through the global SessionManager's LoginCompleted event,
            // so the test waits on a TaskCompletionSource with a ten-second limit and removes its
            // handler afterwards.
            var completed = new TaskCompletionSource<LoginResultArgs>();
            EventHandler<LoginResultArgs> handler = (sender, args) => completed.TrySetResult(args);
            ClientEnvironment.SessionManager.LoginCompleted += handler;
            var loginViewModel = new LoginViewModel { ClientId = "100", Username = "admin" };

            // PasswordHolder plays the login window, handing the password over as a SecureString.
            loginViewModel.LoginCommand.Execute(new PasswordHolder("geheim"));
            var result = await completed.Task.WaitAsync(TimeSpan.FromSeconds(10));
            ClientEnvironment.SessionManager.LoginCompleted -= handler;

            Assert.False(string.IsNullOrEmpty(result.Session));
            Assert.Equal(100, result.Account.ClientId);
            Assert.Equal("admin", result.Account.Username);
        }

        [Fact]
        public async Task LoginFailsOnWrongPasswordAndWithoutRights()
        {
            // A wrong password and a user without rights both end with a null session and an error
            // whose message text comes from the server.
            var wrongPassword = await TorlanoFixture.LoginAsync(100, "admin", "falsch");
            Assert.Null(wrongPassword.Session);
            Assert.Equal("Mandant, Benutzer oder Passwort ist falsch.", wrongPassword.Error.Message);

            var withoutRights = await TorlanoFixture.LoginAsync(100, "leser", "");
            Assert.Null(withoutRights.Session);
            Assert.Contains("keine ausreichenden Rechte", withoutRights.Error.Message);
        }

        [Fact]
        public async Task LogoutEndsTheSession()
        {
            // A second session is made global so that LogoutAsync ends that one; the finally block
            // restores the fixture session, otherwise later tests would run with an ended session.
            var session = (await TorlanoFixture.LoginAsync(100, "admin", "geheim")).Session;
            ClientEnvironment.Init(session, ClientEnvironment.CurrentAccount);
            try
            {
                Assert.True(await SessionManager.LogoutAsync());
            }
            finally
            {
                ClientEnvironment.Init(Session, ClientEnvironment.CurrentAccount);
            }

            // The ended session is then refused, with a message starting with 401.
            var error = await Assert.ThrowsAsync<TorlanoException>(() => _layoutManager.LoadReportTypesAsync(session, _baseUrl));
            Assert.StartsWith("401", error.Error.Message);
        }

        [Fact]
        public async Task ReportTypesAreReadAndNeedAKnownSession()
        {
            var types = (await _layoutManager.LoadReportTypesAsync(Session, _baseUrl)).ToList();

            // Each server type is read; type 3 keeps ElementTypes as a string of ids and PrintType
            // as a char.
            Assert.Equal(_torlano.Server.Data.Types.Count, types.Count);
            var invoice = types.Single(t => t.Id == 3);
            Assert.Equal("RECHNUNG", invoice.Code);
            Assert.Equal("Ausgangsrechnung", invoice.Description);
            Assert.Equal("62", invoice.ElementTypes);
            Assert.Equal(new DateTime(2026, 10, 20, 14, 30, 0), invoice.LastChange);
            Assert.Equal('L', invoice.PrintType);

            // An unknown session is refused with a 401 message as well.
            var error = await Assert.ThrowsAsync<TorlanoException>(() => _layoutManager.LoadReportTypesAsync("unbekannt", _baseUrl));
            Assert.StartsWith("401", error.Error.Message);
        }

        [Fact]
        public async Task LayoutsAndTemplatesOfAType()
        {
            // A type with only its Id set is enough to load its layouts and templates.
            var type = new ReportType { Id = 3 };

            var layout = (await _layoutManager.LoadReportsAsync(Session, _baseUrl, type)).Single();
            var template = (await _layoutManager.LoadTemplatesAsync(Session, _baseUrl, type)).Single();

            Assert.Equal("Rechnung Standard", layout.Name);
            Assert.Equal(OutputFormatType.Pdf, layout.OutputFormat);
            Assert.Equal("Vorlage Rechnung", template.Name);
        }

        [Fact]
        public async Task NewLayoutIsSavedWithItsFileAndUsedParameters()
        {
            // A new layout has a negative Id until it is saved, and its variables already include
            // Mandant.Name with Source 2.
            var report = await _layoutManager.CreateReportAsync(Session, _baseUrl, new ReportType { Id = 1 });
            Assert.True(report.Id < 0);
            Assert.Contains(report.Variables, v => v.Name == "Mandant.Name" && v.Source == 2);
            report.Name = "Speiseplan Neu";
            // The file names three identifiers, but after the save the server holds only
            // Mandant.Name as a used parameter.
            var file = Path.GetTempFileName();
            File.WriteAllText(file, "Mandant.Name\nDruckdatum\nTag.Datum\n");

            await _layoutManager.SaveReportAsync(Session, _baseUrl, file, report);

            var saved = (await _layoutManager.LoadReportsAsync(Session, _baseUrl, new ReportType { Id = 1 })).Single(r => r.Name == "Speiseplan Neu");
            Assert.Equal(28, saved.Version);
            Assert.Equal(new[] { "Mandant.Name" }, _torlano.Server.Data.Layouts.Single(l => l.Id == saved.Id).Params);
            // The layout is reloaded and cancelled; the file fetched afterwards must match the
            // uploaded text exactly.
            var loaded = await _layoutManager.LoadReportAsync(Session, _baseUrl, saved);
            await _layoutManager.CancelReportAsync(Session, _baseUrl, loaded);
            var fetched = Path.GetTempFileName();
            await _layoutManager.LoadReportFileAsync(_baseUrl, loaded, fetched);
            Assert.Equal(File.ReadAllText(file), File.ReadAllText(fetched));
        }

        [Fact]
        public async Task SettingsSavedWithoutFileAreLoadedBack()
        {
            var report = await _layoutManager.LoadReportAsync(Session, _baseUrl, new Report { Id = 3 });
            Assert.Equal(OutputFormatType.Excel, report.OutputFormat);
            report.Name = "Speiseplan Monat";
            report.OutputFormat = OutputFormatType.Word;

            // A null file saves only the settings: the name and output format change on the
            // server.
            await _layoutManager.SaveReportAsync(Session, _baseUrl, null, report);

            var loaded = await _layoutManager.LoadReportAsync(Session, _baseUrl, new Report { Id = 3 });
            await _layoutManager.CancelReportAsync(Session, _baseUrl, loaded);
            Assert.Equal("Speiseplan Monat", loaded.Name);
            Assert.Equal(OutputFormatType.Word, loaded.OutputFormat);
            // The server keeps the output format as a number, and Word is stored as 3.
            Assert.Equal(3, _torlano.Server.Data.Layouts.Single(l => l.Id == 3).OutputFormat);
            Assert.Equal("Speiseplan", loaded.Texts.Single().Text);

            // A save under an unknown session fails with 401.
            var error = await Assert.ThrowsAsync<TorlanoException>(() => _layoutManager.SaveReportAsync("abgelaufen", _baseUrl, null, report));
            Assert.StartsWith("401", error.Error.Message);
        }

        [Fact]
        public async Task RefusedUploadFailsTheSave()
        {
            // A server that refuses the upload and takes the layout save.
            using var listener = new HttpListener();
            // A local listener answers 503 on /upload_clean and 200 on every other path, so only
            // the file upload is refused and the save must still throw TorlanoException.
            listener.Prefixes.Add("http://127.0.0.1:5082/");
            listener.Start();
            _ = Task.Run(async () =>
            {
                while (listener.IsListening)
                {
                    var context = await listener.GetContextAsync();
                    context.Response.StatusCode = context.Request.Url.AbsolutePath == "/upload_clean" ? 503 : 200;
                    context.Response.Close();
                }
            });
            var file = Path.GetTempFileName();
            File.WriteAllText(file, "Mandant.Name\n");

            await Assert.ThrowsAsync<TorlanoException>(() => _layoutManager.SaveReportAsync(Session, "http://127.0.0.1:5082", file, new Report { Handle = "H1" }));
        }

        [Fact]
        public async Task EditedTextsAreSavedAndARemovedTextStaysRemoved()
        {
            // Layout 1's texts go through the grid: row 1 is removed, and the new row's de-AT cell
            // is filled with Datum.
            var report = await _layoutManager.LoadReportAsync(Session, _baseUrl, new Report { Id = 1 });
            var texts = new LayoutTextsViewModel(report.Texts, report.Id);
            texts.DataView.Table.Rows.RemoveAt(1);
            texts.AddRowCommand.Execute(null);
            texts.DataView.Table.Rows[1][1] = "Datum";

            report.Texts = texts.RefreshLayoutTexts().ToList();
            await _layoutManager.SaveReportAsync(Session, _baseUrl, null, report);

            var loaded = await _layoutManager.LoadReportAsync(Session, _baseUrl, new Report { Id = 1 });
            await _layoutManager.CancelReportAsync(Session, _baseUrl, loaded);
            // After save and reload, the removed text stays gone, and Datum has a positive server
            // Id like the others, all on layout 1.
            Assert.Equal(new[] { "Rechnung", "Invoice", "Datum" }, loaded.Texts.Select(t => t.Text));
            Assert.True(loaded.Texts.All(t => t.Id > 0 && t.LayoutId == 1));
        }

        [Fact]
        public async Task CancelDropsANewLayout()
        {
            var report = await _layoutManager.CreateReportAsync(Session, _baseUrl, new ReportType { Id = 4 });

            // Cancelling a layout that was never saved drops it, so a later save throws and the
            // server holds no layout of type 4.
            await _layoutManager.CancelReportAsync(Session, _baseUrl, report);

            await Assert.ThrowsAsync<TorlanoException>(() => _layoutManager.SaveReportAsync(Session, _baseUrl, null, report));
            Assert.DoesNotContain(_torlano.Server.Data.Layouts, l => l.Type == 4);
        }

        [Fact]
        public async Task DeletedLayoutIsGone()
        {
            var report = await _layoutManager.CreateReportAsync(Session, _baseUrl, new ReportType { Id = 2 });
            report.Name = "Zu löschen";
            await _layoutManager.SaveReportAsync(Session, _baseUrl, null, report);
            var saved = (await _layoutManager.LoadReportsAsync(Session, _baseUrl, new ReportType { Id = 2 })).Single(r => r.Name == "Zu löschen");

            // After deletion the layout is missing from its type's list, and loading it throws.
            await _layoutManager.DeleteReportAsync(Session, _baseUrl, saved);

            Assert.DoesNotContain(await _layoutManager.LoadReportsAsync(Session, _baseUrl, new ReportType { Id = 2 }), r => r.Id == saved.Id);
            await Assert.ThrowsAsync<TorlanoException>(() => _layoutManager.LoadReportAsync(Session, _baseUrl, saved));
        }

        [Fact]
        public async Task DesignerDataIsTheTypesZippedOrPlain()
        {
            var types = _torlano.Server.Data.Types;

            // Type 1's designer data comes back equal to the server's with the last argument true
            // or false; types 2 and 3 each use their own loader.
            Assert.Equal(types[0].DesignerData, await _layoutManager.LoadCateringPlandDataAsync(Session, _baseUrl, 1, true));
            Assert.Equal(types[0].DesignerData, await _layoutManager.LoadCateringPlandDataAsync(Session, _baseUrl, 1, false));
            Assert.Equal(types[1].DesignerData, await _layoutManager.LoadCateringPlandOrderDisplayDataAsync(Session, _baseUrl, 2));
            Assert.Equal(types[2].DesignerData, await _layoutManager.LoadPrintDataAsync(Session, _baseUrl, 3));
        }
    }
}
