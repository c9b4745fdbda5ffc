/*
 * Command carrying only the inspection id, which InspectionCommandBase holds.
 */
namespace WellaVik.Business.Inspections.CommandStack.Messages.Commands.Inspections
{
    public class ResumeOrderCommand : InspectionCommandBase
    {
        public ResumeOrderCommand(int inspectionId) : base(inspectionId)
        {
        }
    }
}
