/*
 * Command with no data that triggers a refresh of all shared inspections.
 */
using WellaVik.Infrastructure.Messaging;

namespace WellaVik.Business.ApplicationState.CommandStack.Messages.Commands
{
    public class RefreshSharedInspectionsCommand : CommandBase
    {
        public RefreshSharedInspectionsCommand() : base()
        {
        }
    }
}
