/*
 * Decides whether changing an inspection item's priority should remove its parts info or its jobs.
 * This holds only when the old priority allows them, the new one does not, and some exist.
 */
using OrmTest;

namespace WellaVik.UiController.Helpers
{
    public static class InspectionItemHelper
    {
        public static bool ShouldDeletePartsInfoAfterPriorityChange(
            InspectionItemPriority currentPriority,
            InspectionItemPriority newPriority,
            bool hasPartsInfo)
        {
            return currentPriority.CanHaveParts() && !newPriority.CanHaveParts() && hasPartsInfo;
        }

        public static bool ShouldDeleteJobsAfterPriorityChange(
            InspectionItemPriority currentPriority,
            InspectionItemPriority newPriority,
            bool hasJobs)
        {
            return currentPriority.CanHaveJobs() && !newPriority.CanHaveJobs() && hasJobs;
        }
    }
}
