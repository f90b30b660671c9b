using System.Net.Mail;

namespace SendSmtpMail
{
	// Represents the class that does the emailing of the message.
	public class SendMail
	{
		private EmailSettings email;

		/// <summary>
		/// Init the email engine
		/// </summary>
		/// <param name="_email">EmailSettings object containing all the properties of the email to be sent.</param>
		public SendMail(EmailSettings _email)
		{
			email = _email;
		}

		//  Called when we want to send the message.
		public void sendSmtpMail(string body, string subject, bool enableSsl)
		{
			// A new client is built per call, so each send uses the settings as they are at that
			// moment.
			using SmtpClient client = new SmtpClient();
			client.EnableSsl = enableSsl;
			client.Host = email.serverName;
			client.Port = email.serverPort;
			// Must be set before Credentials, since changing it afterwards would replace the
			// supplied login.
			client.UseDefaultCredentials = false;
			client.Credentials = new System.Net.NetworkCredential(email.username, email.password);
			// Only one recipient address is passed, so one message goes to one address.
			using MailMessage mail = new MailMessage(email.mailFromAdress, email.mailToAddress, subject, body);
			client.Send(mail);
		}

	}
}
