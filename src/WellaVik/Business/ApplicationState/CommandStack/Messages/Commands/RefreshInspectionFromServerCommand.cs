/*
 * Command asking for one inspection, identified by its RO number, to be refreshed from the server.
 */
using WellaVik.Infrastructure.Messaging;

namespace WellaVik.Business.ApplicationState.CommandStack.Messages.Commands
{
    public class RefreshInspectionFromServerCommand : CommandBase
    {
        public RefreshInspectionFromServerCommand( string roNumber ) : base()
        {
            RoNumber = roNumber;
        }

        public string RoNumber { get; }
    }
}
