/*
 * Command carrying the parts price and quantity for an inspection item. Like the labor command, it
 * derives from CommandBase directly and declares its own read-only InspectionItemId.
 */
using WellaVik.Business.Inspections.CommandStack.Model.ValueObjects;
using WellaVik.Infrastructure.Messaging;

namespace WellaVik.Business.Inspections.CommandStack.Messages.Commands.Inspections.Items
{
    public class SetInspectionItemPartsInfoCommand : CommandBase
    {
        public SetInspectionItemPartsInfoCommand(int inspectionItemId, PartsInfo parts)
        {
            InspectionItemId = inspectionItemId;
            Parts = parts;
        }

        public int InspectionItemId { get; }
        public PartsInfo Parts { get; }
    }
}
