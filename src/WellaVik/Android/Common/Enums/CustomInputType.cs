namespace WellaVik.Android.Common.Enums
{
	/// <summary>
	/// Kinds of text input a field can accept.
	/// </summary>
	public enum CustomInputType
	{
		None,
		Password,
		Email,
		Name,
		Initials,
		Number,
		NumberDecimal,
		Phone
	}
}
