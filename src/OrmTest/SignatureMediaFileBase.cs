/*
 * Shared shape of signature files: indexed inspection id, an integer placement box, and an
 * agreement id.
 */
using SQLite;

namespace OrmTest
{
	public abstract class SignatureMediaFileBase : MediaFileBase
	{
		[Indexed]
		public int InspectionId { get; set; }
		public int Left { get; set; }
		public int Top { get; set; }
		public int Width { get; set; }
		public int Height { get; set; }
		public int SignatureAgreementId { get; set; }
	}
}
