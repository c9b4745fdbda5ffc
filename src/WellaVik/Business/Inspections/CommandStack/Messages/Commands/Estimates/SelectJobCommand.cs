/*
 * Command pairing an inspection item id, passed to InspectionItemCommandBase, with a job id and a
 * job description. All three values are fixed once the command is constructed.
 */
using WellaVik.Business.Inspections.CommandStack.Messages.Commands.Inspections.Items;

namespace WellaVik.Business.Inspections.CommandStack.Messages.Commands.Estimates
{
    public class SelectJobCommand : InspectionItemCommandBase
    {
        public SelectJobCommand(int inspectionItemId, string jobId, string jobDescription) : base(inspectionItemId)
        {
            JobId = jobId;
            JobDescription = jobDescription;
        }

        public string JobId { get; }
        public string JobDescription { get; }
    }
}
