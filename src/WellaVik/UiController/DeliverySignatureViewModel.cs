/*
 * Drives a delivery-signature screen for one inspection. OnShow picks the inspection, either by
 * the id in the constructor argument or the one currently being edited, then caches its delivery
 * signature media file and the agreement linked to that file. The bindable properties read those
 * cached fields, so until OnShow runs they report no signature, an empty rectangle and empty
 * agreement text. SetImage is the one place that writes, creating, updating or deleting the media
 * file through DeliverySignatureMediaFileLogic.
 */
namespace WellaVik.UiController
{
    using System;
    using System.Runtime.Serialization;
    using WellaVik.Business;
    using WellaVik.Business.Logic.Inspections.Media;
    using WellaVik.Common.Constants;
    using WellaVik.Common.Drawings;
    using WellaVik.Common.Helpers;
    using WellaVik.Common.Interfaces;
    using WellaVik.UiController.Interfaces;
    using WellaVik.UiController.Models.Base;
    using OrmTest;

    public class DeliverySignatureViewModel : ViewModelBase
    {
        readonly IDirectoryProvider _directoryProvider;
        readonly IDialogInterop _dialogInterop;
        /// <summary>
        /// Serialized screen input; IsReadonly reads it directly, so that property is valid even
        /// before OnShow.
        /// </summary>
        readonly ConstructorArg _arg;

        Inspection _inspection;
        DeliverySignatureMediaFile _signatureMediaFile;
        /// <summary>
        /// Loaded once in OnShow from the media file found at that time; SetImage does not reload
        /// it, so AgreementText keeps the text from when the screen opened.
        /// </summary>
        SignatureAgreement _signatureAgreement;
        public DeliverySignatureViewModel(IView view, IBackgroundThreadRunner backgroundThreadRunner, ConstructorArg arg, IDirectoryProvider directoryProvider, IDialogInterop dialogInterop)
            : base(view, backgroundThreadRunner)
        {
            Contract.Requires.NotNull(arg, "arg");
            Contract.Requires.NotNull(directoryProvider, "directoryProvider");
            Contract.Requires.NotNull(dialogInterop, "dialogInterop");

            _directoryProvider = directoryProvider;
            _dialogInterop = dialogInterop;
            _arg = arg;
        }

        [DataContract]
        public class ConstructorArg
        {
            [DataMember]
            public int? InspectionId { get; set; }

            [DataMember]
            public bool IsReadonly { get; set; }
        }

        public override void OnShow()
        {
            base.OnShow();

            // An explicit id takes precedence; a null InspectionId falls back to the inspection
            // currently being edited.
            _inspection = _arg.InspectionId.HasValue
                ? InspectionLogic.GetById(_arg.InspectionId.Value)
                : InspectionEditLogic.GetCurrentlyEdited();

            _signatureMediaFile = DeliverySignatureMediaFileLogic.GetForInspection(_inspection.Id);
            // Looked up from the media file, which may be null when the inspection has no delivery
            // signature yet.
            _signatureAgreement = DeliverySignatureAgreementLogic.GetForSignature(_signatureMediaFile);
        }

        public bool IsServerOnly
        {
            // With no media file the null-conditional yields null, and null == ServerOnly is
            // false.
            get { return _signatureMediaFile?.Status == MediaFileStatus.ServerOnly; }
        }

        public string AgreementText
        {
            get
            {
                if (_signatureAgreement != null)
                    return _signatureAgreement.Text;

                return String.Empty;
            }
        }

        public Rectangle ImageRectangle
        {
            get { return ResolveImageRectangle(); }
        }

        public string FilePath
        {
            get { return MediaFileHelpers.GetFullFilePath(_signatureMediaFile); }
        }

        public bool HasSignature
        {
            get { return _signatureMediaFile != null; }
        }

        public bool IsReadonly
        {
            get { return _arg.IsReadonly; }
        }

        public string GetNewImageFileName()
        {
            return _directoryProvider.GetNewPhotoFileName();
        }

        /// <summary>
        /// HasChanges is set to true unconditionally; any media writes have already been made by
        /// SetImage.
        /// </summary>
        public void Apply()
        {
            Result = new DefaultViewModelResult
            {
                HasChanges = true
            };
        }

        /// <summary>
        /// onYesResult runs only when the dialog result is OK, so cancelling leaves the signature
        /// untouched.
        /// </summary>
        public void ShowClearSignatureConfirmationPopup(Action onYesResult)
        {
            _dialogInterop.ShowDialog(View,
                CmMessages.RoNumberAndVin.DeliverySignature.ClearSignatureConfirmationHeader,
                CmMessages.RoNumberAndVin.DeliverySignature.ClearSignatureConfirmationMessage,
                x => { if (x.Result == DialogResult.OK) onYesResult(); },
                CmMessages.RoNumberAndVin.DeliverySignature.ClearSignatureConfirmationYesCaption,
                null,
                CmMessages.NewRepair.DeleteInspectionConfirmationCancelCaption
            );
        }

        /// <summary>
        /// Three cases: a null or empty path deletes the existing file, or does nothing if there is
        /// none; a path with no file yet creates one for the inspection; a path with an existing
        /// file rewrites its path and bounds. For example, a first call with "a.png" creates the
        /// record, and a later call with "b.png" updates that same record.
        /// </summary>
        public void SetImage(string filePath, Rectangle area)
        {
            if (String.IsNullOrEmpty(filePath))
            {
                if (_signatureMediaFile != null)
                {
                    // The field is cleared afterwards, so HasSignature reads false and the next
                    // image creates a new file.
                    DeliverySignatureMediaFileLogic.Delete(_signatureMediaFile);
                    _signatureMediaFile = null;
                }
            }
            else if (_signatureMediaFile == null)
            {
                _signatureMediaFile = DeliverySignatureMediaFileLogic.CreateForInspection(_inspection.Id, filePath, area);
            }
            else
            {
                // The path and all four bounds are set before the single Save call, so the stored
                // record matches the new area.
                MediaFileHelpers.SetFilePath(_signatureMediaFile, filePath);
                _signatureMediaFile.Left = area.Left;
                _signatureMediaFile.Top = area.Top;
                _signatureMediaFile.Width = area.Width;
                _signatureMediaFile.Height = area.Height;
                DeliverySignatureMediaFileLogic.Save(_signatureMediaFile);
            }
        }

        /// <summary>
        /// Rectangle.Empty stands for "no signature placed" when there is no media file.
        /// </summary>
        private Rectangle ResolveImageRectangle()
        {
            if (_signatureMediaFile != null)
                return new Rectangle(_signatureMediaFile.Left, _signatureMediaFile.Top, _signatureMediaFile.Width, _signatureMediaFile.Height);

            return Rectangle.Empty;
        }
    }
}
