/*
 * Pauses a repair order through CM4LibraryMobileClient using the inspection's RoNumber. The pause
 * reason is recorded on the inspection only when the remote call reports Success, and nothing is
 * written locally for a null result or another error code.
 */
using WellaVik.Business.Inspections.CommandStack.Messages.Commands.Inspections;
using WellaVik.DataContract.Api.New;
using WellaVik.Infrastructure.Messaging;
using OrmTest;
using RepairLibrary.DataContract.API.Mobile.New;

namespace WellaVik.Business.Inspections.CommandStack.Handlers.Inspections
{
    public class PauseOrderCommandHandler : IHandleMessage<PauseOrderCommand>
    {
        public void Handle(PauseOrderCommand cmd)
        {
            var inspection = InspectionLogic.GetById(cmd.InspectionId);
            
            var result = new CM4LibraryMobileClient().PauseOrder(new PauseOrderInfo()
            {
                RepairOrderNumber = inspection.RoNumber,
                PauseReasonId = cmd.PauseReasonId
            });

            // A null result is treated as failure, so the pause reason is saved only after a
            // confirmed success.
            var resultSuccessful = result != null && result.ErrorCode == MobileApiErrorCode.Success;
            if(resultSuccessful)
            {
                // The inspection is read again after the remote call, so the save starts from its
                // current stored state rather than the copy loaded before the call.
                inspection = InspectionLogic.GetById(cmd.InspectionId);
                inspection.PauseReasoneId = cmd.PauseReasonId;
                InspectionLogic.Save(inspection);
            }
        }
    }
}
