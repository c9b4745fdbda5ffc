namespace OrmTest
{
	public class TeamMember : SqliteEntityBase, WellaVik.Common.Interfaces.ISelectable
	{
		public int ServerId { get; set; }
		public string FullName { get; set; }
		public string Initials { get; set; }
		public string JobTitle { get; set; }
		public bool CanReceiveUploadNotifications { get; set; }
		/// <summary>
		/// Receives the upload report of the inspection being sent.
		/// </summary>
		public bool IsSelected { get; set; }
	}
}
