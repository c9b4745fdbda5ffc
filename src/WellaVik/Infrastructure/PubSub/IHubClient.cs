namespace WellaVik.Infrastructure.PubSub
{
	/// <summary>
	/// Marks a client that receives messages pushed through the live hub connection.
	/// </summary>
	public interface IHubClient
	{
	}
}
