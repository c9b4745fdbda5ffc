namespace App3.Interfaces
{
	/// <summary>
	/// Exposes the model object behind a view.
	/// </summary>
	public interface IModelProvider
	{
		object Model { get; }
	}
}
