namespace OrmTest
{
	/// <summary>
	/// Base of every stored row; subclasses with their own key declare it themselves.
	/// </summary>
	public abstract class Entity
	{
	}
}
