namespace WellaVik.Android.Common.Controls.ImageViews
{
	/// <summary>
	/// Ways to place content inside a custom image view.
	/// </summary>
	public enum CustomImageViewContentAlignment
	{
		Scale, CenterVertical, CenterHorizontal, FitXY, ScaleXY, Left, Top, Right, Bottom, Center
	}
}
