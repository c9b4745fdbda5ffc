namespace App3.Interfaces
{
	using Android.Views;

	/// <summary>
	/// Receives the views on each side of the separator.
	/// </summary>
	public interface ISeparatorView
	{
		void Setup( View previous, View next );
	}
}
