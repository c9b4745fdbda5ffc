namespace App3.Interfaces
{
	using Android.Views;
	using Android.Content;

	/// <summary>
	/// Creates views for models and takes views back through Recycle.
	/// </summary>
	public interface IViewFactory
	{
		View Create( object forModel, Context context );
		void Recycle( View instance );
	}
}
