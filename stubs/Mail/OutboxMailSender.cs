// Stand-in for mail delivery (an outside service): each message, with its attachment, is written as
// an .eml file into the outbox folder instead of going to a mail server.
using System.Net.Mail;
using WellaVik.Common.Interfaces;

namespace WellaVik.Stubs.Mail;

public class OutboxMailSender : IMailSender
{
	public OutboxMailSender(string outboxDirectory)
	{
		OutboxDirectory = outboxDirectory ?? throw new ArgumentNullException(nameof(outboxDirectory));
	}

	public string OutboxDirectory { get; }

	/// <summary>False for a message that can't be built (a malformed address, a missing attachment).</summary>
	public bool Send(string fromAddress, string toAddresses, string subject, string body, string attachmentFileName)
	{
		try
		{
			Directory.CreateDirectory(OutboxDirectory);
			using var message = new MailMessage(fromAddress, toAddresses, subject, body);
			if (!string.IsNullOrEmpty(attachmentFileName))
				message.Attachments.Add(new Attachment(attachmentFileName));
			using var client = new SmtpClient { DeliveryMethod = SmtpDeliveryMethod.SpecifiedPickupDirectory, PickupDirectoryLocation = OutboxDirectory };
			client.Send(message);
			return true;
		}
		catch (Exception ex) when (ex is FormatException || ex is IOException || ex is SmtpException || ex is ArgumentException)
		{
			return false;
		}
	}
}
