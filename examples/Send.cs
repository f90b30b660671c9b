#:project ../src/SendSmtpMail.csproj
// dotnet run examples/Send.cs -- <server> <port> <username> <password> <from> <to> <subject> <body> [ssl]
using SendSmtpMail;

EmailSettings settings = new EmailSettings();
settings.serverName = args[0];
settings.serverPort = int.Parse(args[1]);
settings.username = args[2];
settings.password = args[3];
settings.mailFromAdress = args[4];
settings.mailToAddress = args[5];
new SendMail(settings).sendSmtpMail(args[7], args[6], args.Length > 8 && args[8] == "ssl");
System.Console.WriteLine("Sent to " + settings.mailToAddress);
