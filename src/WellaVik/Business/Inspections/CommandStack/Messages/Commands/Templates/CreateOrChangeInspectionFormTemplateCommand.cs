/*
 * Command holding a form template's id, name, enterprise name and systems. The systems are copied
 * into a new list, so later changes to the caller's sequence do not reach the command.
 */
using WellaVik.Business.Inspections.CommandStack.Model.Templates;
using WellaVik.Infrastructure.Messaging;

namespace WellaVik.Business.Inspections.CommandStack.Messages.Commands.Templates
{
    public class CreateOrChangeInspectionFormTemplateCommand : CommandBase
    {
        public CreateOrChangeInspectionFormTemplateCommand(int id, string name, string enterpriseName,
            System.Collections.Generic.IEnumerable<InspectionFormTemplateSystem> systems)
        {
            Id = id;
            Name = name;
            EnterpriseName = enterpriseName;
            // A null systems argument makes the List constructor throw ArgumentNullException. The
            // copy is exposed only as IReadOnlyList.
            Systems = new System.Collections.Generic.List<InspectionFormTemplateSystem>(systems);
        }

        public int Id { get; }
        public string Name { get; }
        public string EnterpriseName { get; }
        public System.Collections.Generic.IReadOnlyList<InspectionFormTemplateSystem> Systems { get; }
    }
}
