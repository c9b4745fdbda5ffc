/*
 * Technician signature row, whose table TeamMemberSignatureMediaFile also maps onto.
 */
namespace OrmTest
{
	public class TechnicianSignatureMediaFile : SignatureMediaFileBase
	{
	}
}
