using System.Linq;
using OrmTest;
using WellaVik.Business.Inspections.CommandStack.Messages.Commands.Templates;
using WellaVik.Infrastructure.Messaging;

namespace WellaVik.Business.Inspections.CommandStack.Handlers.Templates
{
    /// <summary>
    /// Stores a form template from the server (its Id is the server id) with its systems; the type
    /// ids are server ids of types written before.
    /// </summary>
    internal class CreateOrChangeInspectionFormTemplateCommandHandler : IHandleMessage<CreateOrChangeInspectionFormTemplateCommand>
    {
        public void Handle(CreateOrChangeInspectionFormTemplateCommand cmd)
        {
            InspectionFormTemplateLogic.CreateOrChange(cmd.Id, cmd.Name, cmd.EnterpriseName, false,
                cmd.Systems.Select(s => (s.Name, s.Types.Select(t => (t.TypeId, (string)null, t.Details)))));
        }
    }
}
