/*
 * Command carrying labor price and time for an inspection item. It derives from CommandBase
 * directly and declares its own InspectionItemId rather than inheriting it from
 * InspectionItemCommandBase.
 */
using WellaVik.Business.Inspections.CommandStack.Model.ValueObjects;
using WellaVik.Infrastructure.Messaging;

namespace WellaVik.Business.Inspections.CommandStack.Messages.Commands.Inspections.Items
{
    public class SetInspectionItemLaborInfoCommand : CommandBase
    {
        public SetInspectionItemLaborInfoCommand(int inspectionItemId, LaborInfo labor)
        {
            InspectionItemId = inspectionItemId;
            Labor = labor;
        }

        public int InspectionItemId { get; }
        public LaborInfo Labor { get; }
    }
}
