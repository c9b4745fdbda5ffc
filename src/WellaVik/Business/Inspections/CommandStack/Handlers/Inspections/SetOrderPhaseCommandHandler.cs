/*
 * Sends a new phase for a repair order to CM4LibraryMobileClient using the inspection's RoNumber.
 * The PhaseId is copied onto the inspection only when the remote call reports Success.
 */
using WellaVik.Business.Inspections.CommandStack.Messages.Commands.Inspections;
using WellaVik.DataContract.Api.New;
using WellaVik.Infrastructure.Messaging;
using OrmTest;
using RepairLibrary.DataContract.API.Mobile.New;

namespace WellaVik.Business.Inspections.CommandStack.Handlers.Inspections
{
    internal class SetOrderPhaseCommandHandler : IHandleMessage<SetOrderPhaseCommand>
    {
        public void Handle(SetOrderPhaseCommand cmd)
        {
            var inspection = InspectionLogic.GetById(cmd.InspectionId);

            var result = new CM4LibraryMobileClient().SetOrderPhase(new SetPhaseRequest()
            {
                RepairOrderNumber = inspection.RoNumber,
                PhaseId =  cmd.PhaseId
            });

            // A null result or any error code other than Success leaves the stored phase as it
            // was.
            var resultSuccessful = result != null && result.ErrorCode == MobileApiErrorCode.Success;
            if (resultSuccessful)
            {
                // The inspection is reloaded after the remote call, so the save starts from its
                // current stored state rather than the copy read before the call.
                inspection = InspectionLogic.GetById(cmd.InspectionId);
                inspection.PhaseId = cmd.PhaseId;
                InspectionLogic.Save(inspection);
            }
        }
    }
}
