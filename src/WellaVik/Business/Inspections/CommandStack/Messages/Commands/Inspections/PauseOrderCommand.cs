/*
 * Command holding an inspection id and a pause reason id. Neither value is checked, so any int,
 * including 0, is accepted.
 */
namespace WellaVik.Business.Inspections.CommandStack.Messages.Commands.Inspections
{
    public class PauseOrderCommand : InspectionCommandBase
    {
        public PauseOrderCommand(int inspectionId, int pauseReasonId) : base(inspectionId)
        {
            PauseReasonId = pauseReasonId;
        }

        public int PauseReasonId { get; }
    }
}
