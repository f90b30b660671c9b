using System.Linq;

namespace SendSmtpMail
{
	/// <summary>
	/// Holds all the configuration settings of the email to be sent.
	/// </summary>
	public class EmailSettings
	{
		/// <summary>
		/// Every field starts as null, and serverPort as zero, until set.
		/// </summary>
		private string _mailToAddress;
		private string _mailFromAdress;
		private string _username;
		private string _password;
		private string _serverName;
		/// <summary>
		/// Values are stored as given, with no check on range or format; a bad host, port or
		/// address only shows up when the message is sent.
		/// </summary>
		private int _serverPort;

		// The address the email message is to be sent to.
        public string mailToAddress {
            get { return _mailToAddress; }
            set { _mailToAddress = value; }
        }

        // Email address (account) the message is to be sent from.
        // This is what the message's "from" will be.
        public string mailFromAdress
        {
            get { return _mailFromAdress; }
            set { _mailFromAdress = value; }
        }

        // The mailbox account username used to log in to the server.
        public string username
        {
            get { return _username; }
            set { _username = value; }
        }

		// Stores the mailbox account's password.
        public string password
        {
            // Kept as plain text in memory for the lifetime of this object.
            get { return _password; }
            set { _password = value; }
        }

        // Address of the email server to be used to send email.
        // This string can hold the name or IP address.
        public string serverName
        {
            get { return _serverName; }
            set { _serverName = value; }
        }

        // The port to be used when interfacing with server.
        public int serverPort
        {
            get { return _serverPort; }
            set { _serverPort = value; }
        }
	}
}
