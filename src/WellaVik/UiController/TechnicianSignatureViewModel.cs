/*
 * Shows and updates a technician signature for an inspection. OnShow loads the signature DTO
 * through the query service. The DTO-backed properties read _Dto, which is only assigned in
 * OnShow, so OnShow has to run before they are used. SetImage sends a change command over the
 * message bus, Apply marks the result as changed, and clearing the signature runs only after the
 * user confirms.
 */
using System;
using System.Runtime.Serialization;
using WellaVik.Business.Inspections.CommandStack.Messages.Commands.Inspections.Media;
using WellaVik.Business.Inspections.QueryStack.Dto.Inspections.Media;
using WellaVik.Business.Inspections.QueryStack.Services.Inspections.Media;
using WellaVik.Business;
using OrmTest;
using WellaVik.Common.Constants;
using WellaVik.Common.Drawings;
using WellaVik.Common.Helpers;
using WellaVik.Common.Interfaces;
using WellaVik.Infrastructure.Messaging;
using WellaVik.UiController.Interfaces;
using WellaVik.UiController.Models.Base;

namespace WellaVik.UiController
{
    public class TechnicianSignatureViewModel : ViewModelBase
    {
        private readonly IDirectoryProvider _DirectoryProvider;
        private readonly IDialogInterop _DialogInterop;
        private readonly IInspectionSignatureQueryService _InspectionSignatureQueryService;
        private readonly IMessageBus _Bus;
        private ConstructorArg _Arg;
        private SignatureInfoDto _Dto;

        /// <summary>
        /// The view and background runner go to the base class; every other dependency is checked
        /// for null here.
        /// </summary>
        public TechnicianSignatureViewModel(IView view, IBackgroundThreadRunner backgroundThreadRunner, ConstructorArg arg, IDirectoryProvider directoryProvider, IDialogInterop dialogInterop, IInspectionSignatureQueryService inspectionSignatureQueryService, IMessageBus bus) : base(view, backgroundThreadRunner)
        {
            Contract.Requires.NotNull(arg, "arg");
            Contract.Requires.NotNull(directoryProvider, "directoryProvider");
            Contract.Requires.NotNull(dialogInterop, "dialogInterop");
            Contract.Requires.NotNull(inspectionSignatureQueryService, "inspectionSignatureQueryService");
            Contract.Requires.NotNull(bus, "bus");
            _DirectoryProvider = directoryProvider;
            _DialogInterop = dialogInterop;
            _Arg = arg;
            _InspectionSignatureQueryService = inspectionSignatureQueryService;
            _Bus = bus;
        }

        public override void OnShow()
        {
            base.OnShow();
            _Dto = _InspectionSignatureQueryService.GetTechnicianSignatureInfo(_Arg.InspectionId);
        }

        /// <summary>
        /// The argument's id wins; the DTO's id is used only when the argument has none.
        /// </summary>
        public int InspectionId => _Arg.InspectionId ?? _Dto.InspectionId;

        public Rectangle ImageRectangle => _Dto.ImageRectangle;

        public string FilePath => MediaFileHelpers.GetFullFilePath(_Dto.FilePath);

        public bool HasSignature => _Dto.HasSignature;
        public bool IsReadonly => _Arg.IsReadonly;

        public string GetNewImageFileName()
        {
            return _DirectoryProvider.GetNewPhotoFileName();
        }

        /// <summary>
        /// DataContract members allow the argument to be serialized.
        /// </summary>
        [DataContract]
        public class ConstructorArg
        {
            [DataMember]
            public int? InspectionId { get; set; }

            [DataMember]
            public bool IsReadonly { get; set; }
        }

        public void Apply()
        {
            Result = new DefaultViewModelResult { HasChanges = true };
        }

        /// <summary>
        /// The callback runs only on Yes; the middle button caption is null, and the cancel caption
        /// comes from another message group.
        /// </summary>
        public void ShowClearSignatureConfirmationPopup(Action onYesResult)
        {
            _DialogInterop.ShowDialog(View, CmMessages.RoNumberAndVin.Signature.ClearSignatureConfirmationHeader, CmMessages.RoNumberAndVin.Signature.ClearSignatureConfirmationMessage, x =>
            {
                if (x.Result == DialogResult.Yes)
                {
                    onYesResult();
                }
            }, CmMessages.RoNumberAndVin.Signature.ClearSignatureConfirmationYesCaption, null, CmMessages.NewRepair.DeleteInspectionConfirmationCancelCaption);
        }

        public void SetImage(string filePath, Rectangle area)
        {
            // Uses InspectionId, so the argument's id or the loaded DTO's id goes with the new
            // file path and area.
            _Bus.Run(new ChangeTechnicianSignatureCommand(InspectionId, filePath, area));
        }
    }
}
