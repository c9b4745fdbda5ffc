using OrmTest;
using WellaVik.Business;
using WellaVik.Business.Inspections.CommandStack.Messages.Commands.Inspections.Media;
using WellaVik.Business.Logic;
using WellaVik.Infrastructure.Messaging;

namespace WellaVik.Business.Inspections.CommandStack.Handlers.Inspections.Media
{
    /// <summary>
    /// Stores the technician's signature of the inspection (one at most): an empty path deletes it, else
    /// it is created or takes the new image and area.
    /// </summary>
    public class ChangeTechnicianSignatureCommandHandler : IHandleMessage<ChangeTechnicianSignatureCommand>
    {
        public void Handle(ChangeTechnicianSignatureCommand cmd)
        {
            var signature = TechnicianSignatureMediaFileLogic.GetForInspection(cmd.InspectionId);
            if (string.IsNullOrEmpty(cmd.FilePath))
            {
                if (signature != null)
                    TechnicianSignatureMediaFileLogic.Delete(signature);
                return;
            }

            signature = signature ?? new TechnicianSignatureMediaFile { InspectionId = cmd.InspectionId, Status = MediaFileStatus.Local };
            MediaFileHelpers.SetFilePath(signature, cmd.FilePath);
            signature.Left = cmd.Area.Left;
            signature.Top = cmd.Area.Top;
            signature.Width = cmd.Area.Width;
            signature.Height = cmd.Area.Height;
            TechnicianSignatureMediaFileLogic.Save(signature);
        }
    }
}
