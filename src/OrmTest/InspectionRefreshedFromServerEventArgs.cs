/*
 * Carries the order number of an inspection refreshed from the server.
 */
namespace OrmTest
{
	public class InspectionRefreshedFromServerEventArgs : EventArgs
	{
		public InspectionRefreshedFromServerEventArgs(string roNumber)
		{
			RoNumber = roNumber;
		}

		public string RoNumber { get; }
	}
}
