/*
 * Lists two device platforms; Android is value zero and the default.
 */
namespace WellaVik.WcfClient.Common
{
	public enum MobileDeviceType
	{
		Android, iOS
	}
}
