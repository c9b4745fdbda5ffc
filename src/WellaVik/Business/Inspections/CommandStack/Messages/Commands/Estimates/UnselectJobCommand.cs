/*
 * Command carrying an inspection item id, held by InspectionItemCommandBase, and a job id. Neither
 * value can change after construction.
 */
using WellaVik.Business.Inspections.CommandStack.Messages.Commands.Inspections.Items;

namespace WellaVik.Business.Inspections.CommandStack.Messages.Commands.Estimates
{
    public class UnselectJobCommand : InspectionItemCommandBase
    {
        public UnselectJobCommand(int inspectionItemId, string jobId) : base(inspectionItemId)
        {
            JobId = jobId;
        }

        public string JobId { get; }
    }
}
