namespace WellaVik.Android.Common.Controls.RowButtons
{
	/// <summary>
	/// Marks a field as required or optional.
	/// </summary>
	public enum FieldNecessity
	{
		Required, Optional, None
	}
}
