/*
 * Stored signed-in or remembered user: server id, contact details, saved password, last auth
 * result, session key and login flag.
 */
using RepairLibrary.DataContract.API.Mobile.New;

namespace OrmTest
{
	public class User : SqliteEntityBase
	{
		public int ServerUserId { get; set; }
		public string Email { get; set; }
		public string Name { get; set; }
		public string SavedPassword { get; set; }
		public string JobTitle { get; set; }
		public AuthenticationResultStatus LastAuthStatus { get; set; }
		public string InternalAuthKey { get; set; }
		public bool IsLoggedIn { get; set; }
	}
}
