/*
 * User data request outcome; Success is zero and AuthenticationFailed is one.
 */
namespace WellaVik.DataContract.Api.New
{
	public enum UserDataStatus
	{
		Success,
		AuthenticationFailed
	}
}
