namespace App3.Controls.Virtualized
{
	/// <summary>
	/// None means no swipe direction.
	/// </summary>
	public enum SwipeDirection
	{
		None,
		RightToLeft,
		LeftToRight
	}

}
