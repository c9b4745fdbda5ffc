namespace OrmTest
{
	public abstract class MediaFileBase : SqliteEntityBase
	{
		/// <summary>
		/// Stored as MediaFileHelpers sets it.
		/// </summary>
		public string FilePath { get; set; }
		public MediaFileStatus Status { get; set; }
	}
}
