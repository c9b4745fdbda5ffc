namespace App3.Controls.Virtualized
{
	/// <summary>
	/// Implemented by views that respond to swipe events.
	/// </summary>
	public interface ISwipableView
	{
		bool OnSwipeEvent( SwipeEventArgs e );
	}
}
