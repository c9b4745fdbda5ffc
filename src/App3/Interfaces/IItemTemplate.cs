namespace App3.Interfaces
{
	/// <summary>
	/// Contract for an item view, covering its index, visibility callbacks and data model.
	/// </summary>
	public interface IItemTemplate
	{
		int Index { get; set; }

		void OnShow();
		void OnHide();
		void OnSetDataModel( object dataModel );
	}
}
