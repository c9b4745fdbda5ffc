/*
 * Command to start editing an inspection; the handler tries InspectionId first and falls back to
 * RoNumber when no inspection has that id.
 */
using WellaVik.Infrastructure.Messaging;

namespace WellaVik.Business.ApplicationState.CommandStack.Messages.Commands
{
    public class StartEditInspectionCommand : CommandBase
    {
        public StartEditInspectionCommand( int inspectionId, string roNumber ) : base()
        {
            InspectionId = inspectionId;
            RoNumber     = roNumber;
        }

        public int InspectionId { get; }

        public string RoNumber { get; }
    }
}
