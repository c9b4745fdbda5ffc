/*
 * One stored overlay mark: its kind, X/Y position and size, indexed by its media file id.
 */
using SQLite;

namespace OrmTest
{
	public class PhotoOverlay : SqliteEntityBase
	{
		[Indexed]
		public int MediaFileId { get; set; }
		public PhotoOverlayType Type { get; set; }
		public float X { get; set; }
		public float Y { get; set; }
		public float Size { get; set; }
	}
}
