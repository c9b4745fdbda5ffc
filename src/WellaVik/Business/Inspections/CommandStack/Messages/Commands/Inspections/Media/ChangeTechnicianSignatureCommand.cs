/*
 * Command giving an inspection a technician signature as a file path plus a Rectangle area. The
 * inspection id is held by InspectionCommandBase, and no value is checked here.
 */
using WellaVik.Business.Inspections.CommandStack.Messages.Commands.Inspections;
using WellaVik.Common.Drawings;

namespace WellaVik.Business.Inspections.CommandStack.Messages.Commands.Inspections.Media
{
    public class ChangeTechnicianSignatureCommand : InspectionCommandBase
    {
        public ChangeTechnicianSignatureCommand(int inspectionId, string filePath, Rectangle area) : base(inspectionId)
        {
            FilePath = filePath;
            Area = area;
        }

        public string FilePath { get; }
        public Rectangle Area { get; }
    }
}
