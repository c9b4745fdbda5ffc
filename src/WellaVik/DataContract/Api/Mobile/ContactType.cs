/*
 * Contact categories: Predefined, which is the zero default, then Customer and Internal.
 */
namespace WellaVik.DataContract.Api.Mobile
{
	public enum ContactType
	{
		Predefined,
		Customer,
		Internal
	}
}
