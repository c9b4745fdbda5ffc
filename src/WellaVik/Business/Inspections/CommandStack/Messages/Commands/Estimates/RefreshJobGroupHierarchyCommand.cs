/*
 * Command naming one inspection item by id. The id is fixed at construction because the property
 * has only a getter.
 */
using WellaVik.Infrastructure.Messaging;

namespace WellaVik.Business.Inspections.CommandStack.Messages.Commands.Estimates
{
    public class RefreshJobGroupHierarchyCommand : CommandBase
    {
        public RefreshJobGroupHierarchyCommand(int inspectionItemId)
        {
            InspectionItemId = inspectionItemId;
        }

        public int InspectionItemId { get; }
    }
}
