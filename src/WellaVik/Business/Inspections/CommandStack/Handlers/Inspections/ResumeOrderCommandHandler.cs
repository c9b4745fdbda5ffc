/*
 * Resumes a repair order through CM4LibraryMobileClient using the inspection's RoNumber. The
 * stored pause reason is cleared only when the call reports Success, and the inspection is left
 * untouched otherwise.
 */
using WellaVik.Business.Inspections.CommandStack.Messages.Commands.Inspections;
using WellaVik.DataContract.Api.New;
using WellaVik.Infrastructure.Messaging;
using OrmTest;
using RepairLibrary.DataContract.API.Mobile.New;

namespace WellaVik.Business.Inspections.CommandStack.Handlers.Inspections
{
    public class ResumeOrderCommandHandler : IHandleMessage<ResumeOrderCommand>
    {
        public void Handle(ResumeOrderCommand cmd)
        {
            var inspection = InspectionLogic.GetById(cmd.InspectionId);

            var result = new CM4LibraryMobileClient().ResumeOrder(new ResumeOrderInfo()
            {
                RepairOrderNumber = inspection.RoNumber

            });

            // A null result counts as failure, so the pause reason stays set unless the resume is
            // confirmed.
            var resultSuccessful = result != null && result.ErrorCode == MobileApiErrorCode.Success;
            if (resultSuccessful)
            {
                inspection = InspectionLogic.GetById(cmd.InspectionId);
                // Setting the reason to null is what marks the inspection as no longer paused,
                // undoing what the pause handler stored.
                inspection.PauseReasoneId = null;
                InspectionLogic.Save(inspection);
            }
        }
    }
}
