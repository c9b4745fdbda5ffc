/*
 * Backs a signature screen for one inspection. OnShow resolves the inspection from the argument id
 * or from the inspection currently being edited, then loads its signature media file and the
 * agreement found for it, both kept in fields. Properties such as HasSignature, FilePath and
 * ImageRectangle are computed from those fields on each read. SetImage persists every change to
 * the signature through SignatureMediaFileLogic, and Apply reports a changed result to the caller.
 */
namespace WellaVik.UiController
{
    using System;
    using System.Runtime.Serialization;
    using WellaVik.Business;
    using WellaVik.Business.Logic;
    using WellaVik.Common.Constants;
    using WellaVik.Common.Drawings;
    using WellaVik.Common.Helpers;
    using WellaVik.Common.Interfaces;
    using WellaVik.UiController.Interfaces;
    using WellaVik.UiController.Models.Base;
    using OrmTest;

    public class SignatureViewModel : ViewModelBase
    {
        readonly IDirectoryProvider _directoryProvider;
        readonly IDialogInterop _dialogInterop;
        /// <summary>
        /// Serializable input; IsReadonly comes straight from it and does not depend on OnShow
        /// having run.
        /// </summary>
        readonly ConstructorArg _arg;

        Inspection _inspection;
        SignatureMediaFile _signatureMediaFile;
        /// <summary>
        /// Set only in OnShow; a signature created or deleted later through SetImage leaves this
        /// agreement as loaded.
        /// </summary>
        SignatureAgreement _signatureAgreement;
        public SignatureViewModel(IView view, IBackgroundThreadRunner backgroundThreadRunner, ConstructorArg arg, IDirectoryProvider directoryProvider, IDialogInterop dialogInterop)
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

            // When the argument carries no id, the screen works on the inspection that is
            // currently being edited.
            _inspection = _arg.InspectionId.HasValue
                ? InspectionLogic.GetById(_arg.InspectionId.Value)
                : InspectionEditLogic.GetCurrentlyEdited();

            _signatureMediaFile = SignatureMediaFileLogic.GetForInspection(_inspection.Id);
            // The media file passed in here may be null if the inspection has no signature yet.
            _signatureAgreement = SignatureAgreementLogic.GetForSignature(_signatureMediaFile);
        }

        public bool IsServerOnly
        {
            // False when no media file is loaded, because the null-conditional comparison yields
            // false.
            get { return _signatureMediaFile?.Status == MediaFileStatus.ServerOnly; }
        }

        public string AgreementText
        {
            get
            {
                if (_signatureAgreement != null)
                    return _signatureAgreement.Text;

                // Missing agreement gives an empty string, so bindings never receive null.
                return "";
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
        /// Marks the result as changed without checking for edits; SetImage has already saved each
        /// change.
        /// </summary>
        public void Apply()
        {
            Result = new DefaultViewModelResult
            {
                HasChanges = true
            };
        }

        /// <summary>
        /// The callback checks for DialogResult.OK before calling onYesResult; any other choice
        /// does nothing.
        /// </summary>
        public void ShowClearSignatureConfirmationPopup(Action onYesResult)
        {
            _dialogInterop.ShowDialog(View,
                CmMessages.RoNumberAndVin.Signature.ClearSignatureConfirmationHeader,
                CmMessages.RoNumberAndVin.Signature.ClearSignatureConfirmationMessage,
                x => { if (x.Result == DialogResult.OK) onYesResult(); },
                CmMessages.RoNumberAndVin.Signature.ClearSignatureConfirmationYesCaption,
                null,
                CmMessages.NewRepair.DeleteInspectionConfirmationCancelCaption
            );
        }

        /// <summary>
        /// A null or empty path removes the current signature, if any. A path with no loaded file
        /// creates a new media file for the inspection. A path with a loaded file updates that
        /// file's path and its area from the rectangle, then saves it. So clearing and then drawing
        /// again creates a fresh record rather than reusing the deleted one.
        /// </summary>
        public void SetImage(string filePath, Rectangle area)
        {
            if (String.IsNullOrEmpty(filePath))
            {
                if (_signatureMediaFile != null)
                {
                    // _signatureMediaFile is reset here, so HasSignature returns false
                    // once the file is deleted.
                    SignatureMediaFileLogic.Delete(_signatureMediaFile);
                    _signatureMediaFile = null;
                }
            }
            else if (_signatureMediaFile == null)
            {
                _signatureMediaFile = SignatureMediaFileLogic.CreateForInspection(_inspection.Id, filePath, area);
            }
            else
            {
                // The path and the Left, Top, Width and Height values are updated together, then
                // saved in one call.
                MediaFileHelpers.SetFilePath(_signatureMediaFile, filePath);
                _signatureMediaFile.Left = area.Left;
                _signatureMediaFile.Top = area.Top;
                _signatureMediaFile.Width = area.Width;
                _signatureMediaFile.Height = area.Height;
                SignatureMediaFileLogic.Save(_signatureMediaFile);
            }
        }

        /// <summary>
        /// Returns Rectangle.Empty when there is no signature, otherwise the stored bounds.
        /// </summary>
        private Rectangle ResolveImageRectangle()
        {
            if (_signatureMediaFile != null)
                return new Rectangle(_signatureMediaFile.Left, _signatureMediaFile.Top, _signatureMediaFile.Width, _signatureMediaFile.Height);

            return Rectangle.Empty;
        }
    }
}
