// Stand-in for the app's back-ends: the account area. A device is known by its DeviceId header and
// the signed-in user by the UserId header; users sign in with e-mail and password.
using RepairLibrary.DataContract.API.Mobile.New;
using WellaVik.DataContract.Api.LogIn;
using WellaVik.DataContract.Api.New;

namespace WellaVik.Stubs.Server;

public partial class ServerState
{
	public record Caller(string DeviceId, string UserId);

	private readonly Dictionary<string, int> _authKeys = new();

	public List<RequestPasswordResetInfo> PasswordResets { get; } = new();

	private DeviceSeed FindDevice(string id)
	{
		return string.IsNullOrEmpty(id) ? null : _seed.Devices.FirstOrDefault(d => d.Id == id);
	}

	/// <summary>The caller's user when the caller's device is approved and the user signed in on it.</summary>
	private UserSeed SignedInUser(DeviceSeed device, Caller caller)
	{
		return device?.Status == AuthenticationResultStatus.Approved && int.TryParse(caller.UserId, out var id) && device.SignedInUserIds.Contains(id)
			? _seed.Users.FirstOrDefault(u => u.Id == id && u.IsActive)
			: null;
	}

	private static MobileApiErrorCode DeviceError(DeviceSeed device)
	{
		return device.Status == AuthenticationResultStatus.Pending ? MobileApiErrorCode.MobileDeviceIsPending : MobileApiErrorCode.MobileDeviceIsDeclined;
	}

	private RepairShopInfo ShopInfo()
	{
		var info = _seed.ShopInfo;
		info.RepairShopName = _seed.Shop?.Name;
		info.IsInactive = IsShopInactive;
		return info;
	}

	private static UserPermissions Permissions(UserSeed user)
	{
		return user == null ? null : new UserPermissions { AllowEditEstimates = user.AllowEditEstimates };
	}

	public AuthenticationResult Authenticate(AuthenticationInfo info, Caller caller)
	{
		lock (_lock)
		{
			var device = FindDevice(caller.DeviceId);
			if (device == null)
				return new AuthenticationResult { Status = AuthenticationResultStatus.UnknownDevice };
			if (device.Status != AuthenticationResultStatus.Approved)
				return new AuthenticationResult { Status = device.Status };
			var user = SignedInUser(device, caller);
			return new AuthenticationResult
			{
				Status = user == null ? AuthenticationResultStatus.LoginRequired : AuthenticationResultStatus.Approved,
				RepairShopInfo = ShopInfo(),
				UserPermissions = Permissions(user),
				GlobalSettings = _seed.GlobalSettings
			};
		}
	}

	/// <summary>
	/// Wrong e-mail or password: WrongCredentials. A device not seen before is registered with the
	/// shop's status for new devices; only an approved one signs in.
	/// </summary>
	public AuthenticateUserResult AuthenticateUser(AuthenticateUserInfo info, Caller caller)
	{
		if (!Same(info?.RepairShopName, _seed.Shop?.Name))
			return Fail<AuthenticateUserResult>(MobileApiErrorCode.RepairShopIsInvalid, "Unknown repair shop");
		if (string.IsNullOrEmpty(caller.DeviceId))
			return Fail<AuthenticateUserResult>(MobileApiErrorCode.InvalidData, "No device id");
		lock (_lock)
		{
			var user = _seed.Users.FirstOrDefault(u => u.IsActive && Same(u.Email, info.UserName));
			if (user == null || user.Password != info.Password)
				return new AuthenticateUserResult { Status = AuthenticateUserStatus.WrongCredentials };

			var device = FindDevice(caller.DeviceId);
			if (device == null)
			{
				device = new DeviceSeed { Id = caller.DeviceId, Status = _seed.NewDeviceStatus };
				_seed.Devices.Add(device);
			}
			if (device.Status != AuthenticationResultStatus.Approved)
				return Fail<AuthenticateUserResult>(DeviceError(device), "Device is " + device.Status);

			device.SignedInUserIds.Add(user.Id);
			var key = Guid.NewGuid().ToString("N");
			_authKeys[key] = user.Id;
			return new AuthenticateUserResult
			{
				Status = AuthenticateUserStatus.Success, UserId = user.Id, DisplayName = user.Name, JobTitle = user.JobTitle,
				Initials = user.Initials, InternalAuthKey = key, AllowSeeAppointments = user.AllowSeeAppointments
			};
		}
	}

	public UserDataResult GetUserData(UserDataInfo info)
	{
		lock (_lock)
		{
			var user = info?.InternalAuthKey != null && _authKeys.TryGetValue(info.InternalAuthKey, out var id) && id == info.UserId
				? _seed.Users.FirstOrDefault(u => u.Id == id && u.IsActive)
				: null;
			return user == null
				? new UserDataResult { Status = UserDataStatus.AuthenticationFailed }
				: new UserDataResult
				{
					UserName = user.Email, DisplayName = user.Name, JobTitle = user.JobTitle, Initials = user.Initials,
					AllowSeeAppointments = user.AllowSeeAppointments
				};
		}
	}

	public RequestPasswordResetResult RequestPasswordReset(RequestPasswordResetInfo info)
	{
		if (!Same(info?.RepairShopName, _seed.Shop?.Name))
			return Fail<RequestPasswordResetResult>(MobileApiErrorCode.RepairShopIsInvalid, "Unknown repair shop");
		lock (_lock)
		{
			var user = _seed.Users.FirstOrDefault(u => u.IsActive && Same(u.Email, info.EmailAddress));
			if (user == null)
				return new RequestPasswordResetResult { Status = RequestPasswordResetStatus.EmailNotFound };
			PasswordResets.Add(info);
			return new RequestPasswordResetResult { Status = RequestPasswordResetStatus.SentSuccessfully, UserId = user.Id, Token = Guid.NewGuid().ToString("N") };
		}
	}

	public GetRepairShopInfoResult GetRepairShopInfo(Caller caller)
	{
		lock (_lock)
		{
			var device = FindDevice(caller.DeviceId);
			if (device == null || device.Status != AuthenticationResultStatus.Approved)
				return Fail<GetRepairShopInfoResult>(device == null ? MobileApiErrorCode.InvalidAccessToken : DeviceError(device), "Device not approved");
			return new GetRepairShopInfoResult { RepairShopInfo = ShopInfo(), UserPermissions = Permissions(SignedInUser(device, caller)) };
		}
	}

	public UploadTeamMemberListResult GetTeamMemberList()
	{
		return new UploadTeamMemberListResult
		{
			TeamMemberList = _seed.Users.Select(u => new TeamMember
			{
				Id = u.Id, Name = u.Name, Initials = u.Initials, JobTitle = u.JobTitle, Email = u.Email, IsActive = u.IsActive,
				CanReceiveUploadNotifications = u.CanReceiveUploadNotifications
			}).ToList()
		};
	}
}
