/*
 * Sends one message with an attachment file name and reports the outcome as a bool.
 */
namespace WellaVik.Common.Interfaces
{
	public interface IMailSender
	{
		bool Send(string fromAddress, string toAddresses, string subject, string body, string attachmentFileName);
	}
}
