using WellaVik.Business.Synchronization.CommandStack.Messages.Commands;
using WellaVik.Infrastructure.Messaging;
using OrmTest;

namespace WellaVik.Business.Synchronization.CommandStack.Handlers
{
    /// <summary>
    /// Queues an inspection for upload, or stops its upload; the upload runs in InspectionUploadLogic.
    /// </summary>
    public class InspectionUploadCommandsHandler : IHandleMessage<EnqueueInspectionCommand>, IHandleMessage<StopUploadInspectionCommand>
    {
        public void Handle(EnqueueInspectionCommand cmd)
        {
            InspectionUploadLogic.Enqueue(cmd.InspectionId);
        }

        public void Handle(StopUploadInspectionCommand cmd)
        {
            InspectionUploadLogic.Stop(cmd.InspectionId);
        }
    }
}
