/*
 * A command that carries the id of an inspection to enqueue.
 */
using WellaVik.Infrastructure.Messaging;

namespace WellaVik.Business.Synchronization.CommandStack.Messages.Commands
{
    public class EnqueueInspectionCommand : CommandBase
    {
        public EnqueueInspectionCommand(int inspectionId)
        {
            InspectionId = inspectionId;
        }

        public int InspectionId { get;  }
    }
}
