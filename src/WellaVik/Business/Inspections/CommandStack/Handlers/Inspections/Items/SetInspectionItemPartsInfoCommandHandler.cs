/*
 * Stores the parts price and quantity for one inspection item in its parts-info record, creating
 * that record if none exists, and moves a failed item to PartialyCompleted. The work runs inside
 * one DbContext.RunDbOperation callback and shares the record with the labor handler.
 */
using WellaVik.Business.DataAccess.Entities.Inspection.Other;
using WellaVik.Business.Inspections.CommandStack.Messages.Commands.Inspections.Items;
using WellaVik.Business.Logic;
using static WellaVik.Common.Helpers.Contract;
using WellaVik.Infrastructure.Messaging;
using OrmTest;

namespace WellaVik.Business.Inspections.CommandStack.Handlers.Inspections.Items
{
    internal class SetInspectionItemPartsInfoCommandHandler : IHandleMessage<SetInspectionItemPartsInfoCommand>
    {
        public void Handle(SetInspectionItemPartsInfoCommand cmd)
        {
            Requires.NotNull(cmd, "cmd");

            DbContext.RunDbOperation(() =>
            {
                var item = InspectionItemLogic.GetById(cmd.InspectionItemId);

                // Only the parts fields are set, so labor values already on a found record keep
                // their stored values.
                var partsInfo = InspectionItemPartsInfoLoigc.GetForInspectionItem(cmd.InspectionItemId) ?? new InspectionItemPartsInfo() { InspectionItemId = cmd.InspectionItemId };
                // A missing Parts or Price stores null, which clears any earlier parts price
                // instead of leaving it unchanged.
                partsInfo.PartsPrice = cmd.Parts?.Price?.Ammount;
                partsInfo.PartsQuantity = cmd.Parts?.Quantity;
                InspectionItemPartsInfoLoigc.Save(partsInfo);

                // A Fail item becomes PartialyCompleted once parts data is given. Other statuses
                // are left unchanged and not saved.
                if (item.Status == InspectionItemStatus.Fail)
                {
                    item.Status = InspectionItemStatus.PartialyCompleted;
                    InspectionItemLogic.Save(item);
                }
            });
  
        }
    }
}
