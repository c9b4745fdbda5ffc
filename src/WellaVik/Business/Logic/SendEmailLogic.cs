using System;
using System.IO;
using System.Text;
using OrmTest;
using WellaVik.Common.Constants;
using WellaVik.Common.Interfaces;
using WellaVik.Common.Ioc;

namespace WellaVik.Business.Logic
{
	/// <summary>
	/// Mail to support through the registered IMailSender.
	/// </summary>
	public static class SendEmailLogic
	{
		public static event EventHandler<EmailSentEventArgs> EmailSent;

		/// <summary>
		/// Tells support that the shop of this device is inactive; EmailSent reports the outcome.
		/// </summary>
		public static void SendToSupport()
		{
			var sent = Send(UserLogic.CurrentUser?.Email, "Inactive shop: " + AppStateLogic.Instance.CurrentAccountName, null, null);
			EmailSent?.Invoke(null, new EmailSentEventArgs { SentSuccessfully = sent });
		}

		/// <summary>
		/// Sends a copy of the database with the user's comments.
		/// </summary>
		public static bool SendDatabaseSnapshot(string email, string comments)
		{
			var snapshot = Path.Combine(Path.GetTempPath(), "WellaVik-" + Guid.NewGuid().ToString("N") + ".db3");
			try
			{
				lock (DbContext.Locker)
				{
					DbContext.DB.Backup(snapshot);
				}
				return Send(email, "Database snapshot", comments, snapshot);
			}
			finally
			{
				File.Delete(snapshot);
			}
		}

		private static bool Send(string from, string subject, string text, string attachment)
		{
			var body = new StringBuilder();
			if (!string.IsNullOrEmpty(text))
				body.AppendLine(text).AppendLine();
			body.AppendLine("Account: " + AppStateLogic.Instance.CurrentAccountName);
			body.AppendLine("Device id: " + AppStateLogic.Instance.DeviceId);
			body.AppendLine("Device: " + IocHelper.Get<IUserFeedbackHelper>()?.GetDeviceInfo());

			var sender = IocHelper.Get<IMailSender>();
			return sender != null && sender.Send(string.IsNullOrEmpty(from) ? SettingsConstants.SupportEmail : from,
				SettingsConstants.SupportEmail, subject, body.ToString(), attachment);
		}
	}
}
