namespace App3.Interfaces
{
	/// <summary>
	/// Implemented by views that need a callback from OnPreCache.
	/// </summary>
	public interface ICachedView
	{
		void OnPreCache();
	}
}
