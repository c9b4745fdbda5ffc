namespace OrmTest
{
	public class TeamMember : SqliteEntityBase
	{
		public int ServerId { get; set; }
		public string FullName { get; set; }
		public string Initials { get; set; }
		public string JobTitle { get; set; }
		public bool CanReceiveUploadNotifications { get; set; }
	}
}
