/*
 * Abstract base for commands aimed at one inspection item. Only subclasses can construct it, and
 * the id cannot change afterwards.
 */
using WellaVik.Infrastructure.Messaging;

namespace WellaVik.Business.Inspections.CommandStack.Messages.Commands.Inspections.Items
{
    public abstract class InspectionItemCommandBase : CommandBase
    {
        protected InspectionItemCommandBase(int inspectionItemId)
        {
            InspectionItemId = inspectionItemId;
        }

        public int InspectionItemId { get; }
    }
}
