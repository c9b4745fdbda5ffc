using SQLite;

namespace OrmTest
{
	/// <summary>
	/// The technician's signature under its newer name (ReceptionView, TeamMemberSignatureViewModel): one
	/// table with TechnicianSignatureMediaFile.
	/// </summary>
	[Table(nameof(TechnicianSignatureMediaFile))]
	public class TeamMemberSignatureMediaFile : SignatureMediaFileBase
	{
	}
}
