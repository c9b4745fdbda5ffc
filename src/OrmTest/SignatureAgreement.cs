/*
 * Stored agreement text, referenced by id from signature rows.
 */
namespace OrmTest
{
	public class SignatureAgreement : SqliteEntityBase
	{
		public string Text { get; set; }
	}
}
