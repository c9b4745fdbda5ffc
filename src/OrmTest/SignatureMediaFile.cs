/*
 * Concrete signature media row using every field of the shared signature base.
 */
namespace OrmTest
{
	public class SignatureMediaFile : SignatureMediaFileBase
	{
	}
}
