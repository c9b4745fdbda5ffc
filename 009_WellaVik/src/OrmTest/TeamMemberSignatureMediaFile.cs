namespace OrmTest
{
	public class TeamMemberSignatureMediaFile : SignatureMediaFileBase
	{
	}
}
