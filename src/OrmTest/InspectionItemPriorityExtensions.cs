namespace OrmTest
{
	public static class InspectionItemPriorityExtensions
	{
		/// <summary>
		/// Only items that need service (Red, Yellow) carry jobs, parts and estimates.
		/// </summary>
		public static bool CanHaveJobs(this InspectionItemPriority priority)
		{
			return priority == InspectionItemPriority.Red || priority == InspectionItemPriority.Yellow;
		}

		public static bool CanHaveParts(this InspectionItemPriority priority)
		{
			return CanHaveJobs(priority);
		}

		public static bool CanHaveEstimates(this InspectionItemPriority priority)
		{
			return CanHaveJobs(priority);
		}
	}
}
