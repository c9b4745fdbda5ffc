/*
 * Reads the technician signature of an inspection through the signature query service and turns it
 * into a SignatureDto whose media file is a TeamMemberSignatureMediaFile. OnShow and SetImage both
 * start LoadData without awaiting it, so the base class's change notices arrive after they return.
 * Changes go to the message bus as a ChangeTechnicianSignatureCommand, followed by a reload so the
 * screen shows the stored state.
 */
namespace WellaVik.UiController.ViewModels.Inspection.Signature.TeamMember
{
    using System.Threading.Tasks;
    using OrmTest;
    using WellaVik.Business.Inspections.CommandStack.Messages.Commands.Inspections.Media;
    using WellaVik.Business.Inspections.QueryStack.Dto.Inspections.Media;
    using WellaVik.Business.Inspections.QueryStack.Services.Inspections.Media;
    using WellaVik.Common.Drawings;
    using WellaVik.Common.Helpers;
    using WellaVik.Common.Interfaces;
    using WellaVik.Infrastructure.Messaging;
    using WellaVik.UiController.Interfaces;

    /// <summary>
    /// The team member's (technician's) signature, the job TechnicianSignatureViewModel did: read through
    /// IInspectionSignatureQueryService and changed by ChangeTechnicianSignatureCommand.
    /// </summary>
    public class TeamMemberSignatureViewModel : SignatureViewModelBase<TeamMemberSignatureMediaFile>
    {
        private readonly IInspectionSignatureQueryService _InspectionSignatureQueryService;
        private readonly IMessageBus _Bus;

        public TeamMemberSignatureViewModel(IView view, IBackgroundThreadRunner backgroundThreadRunner, ConstructorArg arg, IDirectoryProvider directoryProvider, IDialogInterop dialogInterop, IInspectionSignatureQueryService inspectionSignatureQueryService, IMessageBus bus)
            : base(view, backgroundThreadRunner, arg, directoryProvider, dialogInterop)
        {
            Contract.Requires.NotNull(inspectionSignatureQueryService, "inspectionSignatureQueryService");
            Contract.Requires.NotNull(bus, "bus");
            _InspectionSignatureQueryService = inspectionSignatureQueryService;
            _Bus = bus;
        }

        /// <summary>
        /// The as cast gives null when nothing is loaded yet or when the Dto holds a file of
        /// another type, which the base class treats as no signature.
        /// </summary>
        protected override TeamMemberSignatureMediaFile SignatureMediaFile => Dto?.SignatureMediaFile as TeamMemberSignatureMediaFile;

        public override void OnShow()
        {
            base.OnShow();
            // Not awaited: the screen is shown first and its signature properties update when
            // loading finishes.
            LoadData();
        }

        /// <summary>
        /// The stored signature as the query service reports it.
        /// </summary>
        protected override Task<SignatureDto> GetDto()
        {
            // The query runs synchronously, and Task.FromResult only wraps its result to fit the
            // base class's asynchronous GetDto.
            SignatureInfoDto info = _InspectionSignatureQueryService.GetTechnicianSignatureInfo(InspectionId);
            return Task.FromResult(new SignatureDto
            {
                Inspection = InspectionLogic.GetById(InspectionId),
                SignatureMediaFile = !info.HasSignature ? null : new TeamMemberSignatureMediaFile
                {
                    InspectionId = info.InspectionId,
                    FilePath = info.FilePath,
                    Left = info.ImageRectangle.Left,
                    Top = info.ImageRectangle.Top,
                    Width = info.ImageRectangle.Width,
                    Height = info.ImageRectangle.Height
                }
            });
        }

        public override void SetImage(string filePath, Rectangle area)
        {
            // The command is run before the reload so LoadData reads the new or cleared signature.
            _Bus.Run(new ChangeTechnicianSignatureCommand(InspectionId, filePath, area));
            LoadData();
        }
    }
}
