namespace App3.Interfaces
{
	/// <summary>
	/// Stores the view's position within its parent.
	/// </summary>
	public interface IIndexedChildView
	{
		int IndexInParent
		{
			get;
			set;
		}
	}
}
