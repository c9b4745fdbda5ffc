/*
 * Abstract base for commands aimed at one inspection. The constructor sets the id once and the
 * property exposes it read-only.
 */
using WellaVik.Infrastructure.Messaging;

namespace WellaVik.Business.Inspections.CommandStack.Messages.Commands.Inspections
{
    public abstract class InspectionCommandBase : CommandBase
    {
        public InspectionCommandBase(int inspectionId)
        {
            InspectionId = inspectionId;
        }

        public int InspectionId { get; }
    }
}
