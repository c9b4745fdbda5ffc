/*
 * Account operations of the mobile API. Each goes through Call with its own method name as the
 * operation and its request object, or none, as the posted content.
 */
using RepairLibrary.DataContract.API.Mobile.New;
using WellaVik.DataContract.Api.LogIn;
using WellaVik.DataContract.Api.New;

namespace OrmTest
{
	/// <summary>
	/// Account operations: device authentication, user sign-in and data, password reset, shop info,
	/// team members.
	/// </summary>
	public partial class CM4LibraryMobileClient
	{
		public AuthenticationResult Authenticate(AuthenticationInfo info)
		{
			// AuthenticationLogic.Check calls this and reads the answer's ErrorCode, Status and
			// settings itself.
			return Call<AuthenticationResult>(nameof(Authenticate), info);
		}

		public AuthenticateUserResult AuthenticateUser(AuthenticateUserInfo info)
		{
			return Call<AuthenticateUserResult>(nameof(AuthenticateUser), info);
		}

		public UserDataResult GetUserData(UserDataInfo info)
		{
			return Call<UserDataResult>(nameof(GetUserData), info);
		}

		public RequestPasswordResetResult RequestPasswordReset(RequestPasswordResetInfo info)
		{
			return Call<RequestPasswordResetResult>(nameof(RequestPasswordReset), info);
		}

		public GetRepairShopInfoResult GetRepairShopInfo()
		{
			// Takes no request, so Call posts null content.
			return Call<GetRepairShopInfoResult>(nameof(GetRepairShopInfo), null);
		}

		public UploadTeamMemberListResult GetTeamMemberList()
		{
			return Call<UploadTeamMemberListResult>(nameof(GetTeamMemberList), null);
		}
	}
}
