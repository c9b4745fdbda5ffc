/*
 * Opens an inspection for editing: it looks it up by id and, when that finds nothing, takes the
 * first match for the RO number.
 */
using WellaVik.Business.ApplicationState.CommandStack.Messages.Commands;
using WellaVik.Infrastructure.Messaging;
using OrmTest;
using System.Linq;

namespace WellaVik.Business.ApplicationState.CommandStack.Handlers
{
    internal class StartEditInspectionCommandHandler : IHandleMessage < StartEditInspectionCommand >
    {
        public void Handle(StartEditInspectionCommand cmd)
        {
            var inspection = InspectionLogic.GetById( cmd.InspectionId );

            if ( inspection == null )
            {
                inspection = InspectionLogic.GetByRoNumber( cmd.RoNumber, true ).FirstOrDefault();
            }

            // If both lookups miss, null is passed to EditInspection.
            InspectionEditLogic.EditInspection( inspection );
        }
    }
}
