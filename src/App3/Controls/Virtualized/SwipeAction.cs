namespace App3.Controls.Virtualized
{
	/// <summary>
	/// Stages a swipe can report.
	/// </summary>
	public enum SwipeAction
	{
		Started,
		OffsetChanged,
		Cancel,
		Complete
	}
}
