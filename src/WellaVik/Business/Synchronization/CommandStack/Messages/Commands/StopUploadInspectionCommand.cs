/*
 * A command that carries the id of an inspection whose upload should stop.
 */
using WellaVik.Infrastructure.Messaging;

namespace WellaVik.Business.Synchronization.CommandStack.Messages.Commands
{
    public class StopUploadInspectionCommand : CommandBase
    {
        public StopUploadInspectionCommand(int inspectionId)
        {
            InspectionId = inspectionId;
        }

        public int InspectionId { get; }
    }
}
