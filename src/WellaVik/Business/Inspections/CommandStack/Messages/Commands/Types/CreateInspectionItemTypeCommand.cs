/*
 * Command for an inspection item type. The id goes to InspectionItemTypeCommandBase, and
 * ShowOnlyInTemplate is false when the caller omits it.
 */
namespace WellaVik.Business.Inspections.CommandStack.Messages.Commands.Types
{
    public class CreateInspectionItemTypeCommand : InspectionItemTypeCommandBase
    {
        public CreateInspectionItemTypeCommand(int id, string name, bool showOnlyInTemplate = false) : base(id)
        {
            Name = name;
            ShowOnlyInTemplate = showOnlyInTemplate;
        }

        public string Name { get; }
        public bool ShowOnlyInTemplate { get; }
    }
}
