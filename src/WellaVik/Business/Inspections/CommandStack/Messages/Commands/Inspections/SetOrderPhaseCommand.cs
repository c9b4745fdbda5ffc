/*
 * Command pairing an inspection id with a phase id. Both values are read-only after construction.
 */
namespace WellaVik.Business.Inspections.CommandStack.Messages.Commands.Inspections
{
    public class SetOrderPhaseCommand : InspectionCommandBase
    {
        public SetOrderPhaseCommand(int inspectionId, int phaseId) : base(inspectionId)
        {
            PhaseId = phaseId;
        }

        public int PhaseId { get; }
    }
}
