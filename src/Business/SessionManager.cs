using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;
using System.Threading.Tasks;
using System.Globalization;
using ObneVia.Models;
using ObneVia.Models.Session;
using ObneVia.Utils;
using ObneVia.Utils.Xml;

namespace ObneVia.Business
{
	/// <summary>
	/// Manages the user session.
	/// </summary>
	public class SessionManager
	{
		/// <summary>
		/// Logs out on the dratetra server.
		/// </summary>
		/// <returns>true if the logout was successful; otherwise false.</returns>
		/// <exception cref="Exception">If an API problem occurred while processing the request, an exception will be thrown.</exception>
		public static async Task<bool> LogoutAsync()
		{
			// A new HttpClient and proxy-aware handler are built per call and disposed when the
			// request completes.
			using (var httpClient = new HttpClient(ProxyServerSettings.CreateHttpClientHandler()))
			using (var content = new FormUrlEncodedContent(
				new[]
				{
					new KeyValuePair<string, string>("action", "logout"),
					new KeyValuePair<string, string>("session", ClientEnvironment.Session)
				}))
			{
				// Forces an explicit UTF-8 charset on the form body so non-ASCII values such as
				// user names are encoded consistently.
				content.Headers.ContentType.CharSet = "UTF-8";
				var response = await httpClient.PostAsync(new Uri(ClientEnvironment.BaseUrl + "/session"), content);
				if (response.IsSuccessStatusCode)
				{
					return true;
				}
				// Any non-success status becomes an exception; this method never returns false.
				throw TorlanoError.CreateException($"{((int)response.StatusCode)} ({response.ReasonPhrase})");
			}
		}

		/// <summary>
		/// Logs in on the dratetra server.
		/// </summary>
		/// <param name="credentials">The login credentials (server, client, username, password).</param>
		/// <returns>Returns <see cref="TorlanoError"/> for known dratetra-errors; <c>NULL</c> if the login was successful.</returns>
		/// <exception cref="Exception">If any other problem occured while processing the login, an exception will be thrown.</exception>
		public async Task<TorlanoError> LoginAsync(LoginCredentials credentials)
		{
			try
			{
				// Built before the request so the account can be handed to LoginCompleted together
				// with the session.
				var account = new Account
				              {
					              ClientId = credentials.Client,
					              Username = credentials.Username
				              };

				using (var httpClient = new HttpClient(ProxyServerSettings.CreateHttpClientHandler()))
				using (var content = new FormUrlEncodedContent(
					new[]
					{
						new KeyValuePair<string, string>("action", "login"),
						new KeyValuePair<string, string>("client", credentials.Client.ToString(CultureInfo.InvariantCulture)),
						new KeyValuePair<string, string>("user", credentials.Username),
						new KeyValuePair<string, string>(
							"pwd",
							String.IsNullOrWhiteSpace(ConvertToUnsecureString(credentials.Password)) ? "NONE" : ConvertToUnsecureString(credentials.Password)),
						new KeyValuePair<string, string>("lang", "1")
					}))
				{
					content.Headers.ContentType.CharSet = "UTF-8";
					var response = await httpClient.PostAsync(new Uri(ClientEnvironment.BaseUrl + "/session"), content);
					if (response.IsSuccessStatusCode)
					{
						var responseContent = await response.Content.ReadAsStringAsync();

						// A body starting with "%" carries an error; the first and last characters
						// are stripped, so "%abc%" yields "abc".
						if (responseContent.StartsWith("%"))
						{
							throw TorlanoError.CreateException(responseContent.Substring(1, responseContent.Length - 2));
						}

						// Without a LoginCompleted subscriber the role check is skipped and the
						// method still returns null as success.
						if (LoginCompleted != null)
						{
							// The session id is wrapped in one leading and one trailing character
							// that are removed here.
							var session = responseContent.Substring(1, responseContent.Length - 2);
							var role = await CheckRoleAsync(session);
							// Only a role greater than zero grants access; zero or negative raises
							// an error that the catch below turns into a returned error.
							if (role > 0)
							{
								LoginCompleted(this, new LoginResultArgs(session, account, Thread.CurrentThread.CurrentUICulture));
							}
							else
							{
								throw TorlanoError.CreateException("Sie haben keine ausreichenden Rechte um Drucklayouts zu bearbeiten!");
							}
						}
					}
					else
					{
						throw TorlanoError.CreateException($"{((int)response.StatusCode)} ({response.ReasonPhrase})");
					}
				}
			}
			catch (HttpRequestException x)
			{
				// Try to find a deployed dratetra-error in the inner exception.
				var torlanoError = x.InnerException.GetTorlanoError();

				if (torlanoError == null)
				{
					// Exceptions without a recognised error propagate unchanged to the caller.
					throw;
				}

				if (LoginFailed != null)
				{
					LoginFailed(this, new LoginFailureArgs(torlanoError));
				}

				return torlanoError;
			}
			catch (Exception x)
			{
				var torlanoError = x.GetTorlanoError();

				if (torlanoError == null)
				{
					throw;
				}

				if (LoginFailed != null)
				{
					LoginFailed(this, new LoginFailureArgs(torlanoError));
				}

				return torlanoError;
			}

			// Reached only on success, matching the documented null result.
			return null;
		}

		/// <summary>
		/// Returns the role number parsed from the response body; a non-numeric body makes
		/// int.Parse throw.
		/// </summary>
		private static async Task<int> CheckRoleAsync(string session)
		{
			using (var httpClient = new HttpClient(ProxyServerSettings.CreateHttpClientHandler()))
			using (var content = new FormUrlEncodedContent(
				new[]
				{
					new KeyValuePair<string, string>("action", "check_role"),
					new KeyValuePair<string, string>("session", session)
				}))
			{
				content.Headers.ContentType.CharSet = "UTF-8";
				var response = await httpClient.PostAsync(new Uri(ClientEnvironment.BaseUrl + "/report"), content);
				if (response.IsSuccessStatusCode)
				{
					return int.Parse(await response.Content.ReadAsStringAsync());
				}
				throw TorlanoError.CreateException($"{((int)response.StatusCode)} ({response.ReasonPhrase})");
			}
		}

		/// <summary>
		/// Occurs after a successful login.
		/// </summary>
		public event EventHandler<LoginResultArgs> LoginCompleted;
		/// <summary>
		/// Occurs after a failed login request.
		/// </summary>
		public event EventHandler<LoginFailureArgs> LoginFailed;

		/// <summary>
		/// Convert a <see cref="SecureString"/> to plain text.
		/// </summary>
		/// <param name="securePassword"></param>
		/// <returns>The converted password.</returns>
		private String ConvertToUnsecureString(SecureString securePassword)
		{
			if (securePassword == null)
			{
				return string.Empty;
			}

			IntPtr unmanagedString = IntPtr.Zero;
			try
			{
				unmanagedString = Marshal.SecureStringToGlobalAllocUnicode(securePassword);
				// The plain-text copy stays in managed memory, where it cannot be wiped.
				return Marshal.PtrToStringUni(unmanagedString);
			}
			finally
			{
				// Runs even when conversion fails; the unmanaged buffer is zeroed before being
				// freed.
				Marshal.ZeroFreeGlobalAllocUnicode(unmanagedString);
			}
		}
	}
}
