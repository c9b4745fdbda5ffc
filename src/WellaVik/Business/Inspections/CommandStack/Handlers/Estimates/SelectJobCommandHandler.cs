/*
 * Handles commands that select or unselect a job for an inspection item by adding or deleting the
 * stored link between them. Each handler first looks the link up by item id and job id. After a
 * change, an item still marked not started is moved to in progress and saved.
 */
using System;
using WellaVik.Business.DataAccess.Entities.Inspection.Estimates;
using WellaVik.Business.Inspections.CommandStack.Messages.Commands.Estimates;
using WellaVik.Business.Logic.Inspections.Estimates;
using WellaVik.Infrastructure.Messaging;
using OrmTest;

namespace WellaVik.Business.Inspections.CommandStack.Handlers.Estimates
{
    internal class SelectJobCommandHandler : IHandleMessage<SelectJobCommand>, IHandleMessage<UnselectJobCommand>
    {
        public void Handle(SelectJobCommand cmd)
        {
            var job = InspectionItemJobLogic.GetByInspectionItemAndJobId(cmd.InspectionItemId, cmd.JobId);
            // A non-null result means this pair is already stored, so no duplicate row is added
            // and the item status is left unchanged.
            if (job != null)
            {
                // We already have this job as a recommendation
                return;
            }

            // New links start with upload status New and a selection time taken from the local
            // clock.
            InspectionItemJobLogic.Save(new InspectionItemJob
                {
                    InspectionItemId = cmd.InspectionItemId,
                    SelectedJobId = cmd.JobId,
                    SelectedAt = DateTime.Now,
                    UploadStatus = InspectionSubnodeStatus.New,
                    JobDescription = cmd.JobDescription
                });
           
            var item = InspectionItemLogic.GetById(cmd.InspectionItemId);
            if (item.Status == InspectionItemStatus.NotStarted)
            {
                item.Status = InspectionItemStatus.InProgress;
                InspectionItemLogic.Save(item);
            }
        }

        public void Handle(UnselectJobCommand cmd)
        {
            var recommendation = InspectionItemJobLogic.GetByInspectionItemAndJobId(cmd.InspectionItemId, cmd.JobId);
            if (recommendation == null)
            {
                // There is nothing to delete, so the item's status is left as it is.
                return;
            }
            InspectionItemJobLogic.Delete(recommendation);
            var item = InspectionItemLogic.GetById(cmd.InspectionItemId);
            // This is the same step as in selection, so a removal also counts as work on a
            // not-started item.
            if (item.Status == InspectionItemStatus.NotStarted)
            {
                item.Status = InspectionItemStatus.InProgress;
                InspectionItemLogic.Save(item);
            }
        }
    }
}
