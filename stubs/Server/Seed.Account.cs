// Stand-in for the app's back-ends: the seed of the account area (users, devices, shop settings).
using RepairLibrary.DataContract.API.Mobile.New;

namespace WellaVik.Stubs.Server;

public partial class Seed
{
	public List<UserSeed> Users { get; set; } = new();
	public List<DeviceSeed> Devices { get; set; } = new();
	/// <summary>The status a device gets when a user first signs in on it.</summary>
	public AuthenticationResultStatus NewDeviceStatus { get; set; } = AuthenticationResultStatus.Pending;
	/// <summary>The shop's settings; name and inactive flag come from Shop.</summary>
	public RepairShopInfo ShopInfo { get; set; } = new();
}

/// <summary>A user of the shop, who is also one of its team members.</summary>
public class UserSeed
{
	public int Id { get; set; }
	public string Email { get; set; }
	public string Password { get; set; }
	public string Name { get; set; }
	public string Initials { get; set; }
	public string JobTitle { get; set; }
	public bool IsActive { get; set; } = true;
	public bool AllowSeeAppointments { get; set; }
	public bool AllowEditEstimates { get; set; }
	public bool CanReceiveUploadNotifications { get; set; }
}

public class DeviceSeed
{
	public string Id { get; set; }
	public AuthenticationResultStatus Status { get; set; }
	/// <summary>Users signed in on the device since the server started.</summary>
	public HashSet<int> SignedInUserIds { get; } = new();
}
