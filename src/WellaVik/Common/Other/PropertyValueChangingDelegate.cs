/*
 * Declares a callback that receives a property's old and new values of one type.
 */
namespace WellaVik.Common.Other
{
	public delegate void PropertyValueChangingDelegate<TValue>(TValue oldValue, TValue newValue);
}
