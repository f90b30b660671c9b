using System;
using System.Buffers;
using System.Collections.Generic;
using System.Net;
using System.Net.Mail;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using SmtpServer;
using SmtpServer.Authentication;
using SmtpServer.ComponentModel;
using SmtpServer.Protocol;
using SmtpServer.Storage;
using Xunit;

namespace SendSmtpMail.Tests
{
	// Sends through the library to a real SMTP server on 127.0.0.1, which offers AUTH but no STARTTLS.
	public class SendMailTests : IDisposable
	{
		class Store : MessageStore
		{
			public List<string> messages = new List<string>();

			public override Task<SmtpResponse> SaveAsync(ISessionContext context, IMessageTransaction transaction, ReadOnlySequence<byte> buffer, CancellationToken cancellationToken)
			{
				// The buffer holds the whole message, headers included, so the tests can search it
				// for header lines as plain text.
				messages.Add(Encoding.UTF8.GetString(buffer));
				return Task.FromResult(SmtpResponse.Ok);
			}
		}

		class Login : UserAuthenticator
		{
			public string user;
			public string password;

			public override Task<bool> AuthenticateAsync(ISessionContext context, string user, string password, CancellationToken cancellationToken)
			{
				this.user = user;
				this.password = password;
				// Accepts any login; the tests check the recorded user and password instead.
				return Task.FromResult(true);
			}
		}

		private Store store = new Store();
		private Login login = new Login();
		private SmtpServer.SmtpServer server;
		/// <summary>
		/// SessionCompleted sets this event, so a test can wait for the client to disconnect.
		/// </summary>
		private ManualResetEventSlim sessionEnded = new ManualResetEventSlim();

		public SendMailTests()
		{
			ISmtpServerOptions options = new SmtpServerOptionsBuilder()
				.Endpoint(e => e.Endpoint(new IPEndPoint(IPAddress.Loopback, 2526)).AllowUnsecureAuthentication(true).AuthenticationRequired(true))
				.Build();
			ServiceProvider services = new ServiceProvider();
			services.Add(store);
			services.Add(login);
			server = new SmtpServer.SmtpServer(options, services);
			server.SessionCompleted += (_, _) => sessionEnded.Set();
			server.StartAsync(CancellationToken.None);
		}

		public void Dispose()
		{
			server.Shutdown();
			// Waiting for shutdown frees port 2526 before the next test's constructor binds it
			// again.
			server.ShutdownTask.Wait();
		}

		private static SendMail sender()
		{
			EmailSettings settings = new EmailSettings();
			settings.serverName = "127.0.0.1";
			settings.serverPort = 2526;
			settings.username = "bob";
			settings.password = "secret";
			settings.mailFromAdress = "bob@example.com";
			settings.mailToAddress = "ann@example.com";
			return new SendMail(settings);
		}

		[Fact]
		public void plainSendLogsInAndDeliversMessage()
		{
			sender().sendSmtpMail("Hello Ann", "Greetings", false);
			string message = Assert.Single(store.messages);
			Assert.Contains("From: bob@example.com", message);
			Assert.Contains("To: ann@example.com", message);
			Assert.Contains("Subject: Greetings", message);
			Assert.Contains("Hello Ann", message);
			Assert.Equal("bob", login.user);
			Assert.Equal("secret", login.password);
			// The client must quit, not leave the connection open.
			Assert.True(sessionEnded.Wait(2000));
		}

		[Fact]
		public void sslWithoutStartTlsThrowsAndSendsNothing()
		{
			// The server offers no STARTTLS, so the ssl request is expected to fail before any
			// message reaches the store.
			Assert.Throws<SmtpException>(() => sender().sendSmtpMail("Hello Ann", "Greetings", true));
			Assert.Empty(store.messages);
		}
	}
}
