using WellaVik.Common.Interfaces;

namespace OrmTest
{
	public class TeamMember : SqliteEntityBase, ISelectable
	{
		public int ServerId { get; set; }
		public string FullName { get; set; }
		public string Initials { get; set; }
		public string JobTitle { get; set; }
		public bool CanReceiveUploadNotifications { get; set; }
		/// <summary>
		/// Chosen to receive the upload notifications (the recipients list stores its choice here).
		/// </summary>
		public bool IsSelected { get; set; }
	}
}
