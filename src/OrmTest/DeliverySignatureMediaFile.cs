/*
 * Adds no members; as its own type it gets its own table.
 */
namespace OrmTest
{
	public class DeliverySignatureMediaFile : SignatureMediaFileBase
	{
	}
}
