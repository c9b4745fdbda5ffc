/*
 * Which consumer phone is meant: mobile, the zero default, or landline.
 */
namespace WellaVik.DataContract.Api.New 
{
	public enum PhoneNumberType
	{
		ConsumerMobilePhone,
		ConsumerLandlinePhone
	}
}
