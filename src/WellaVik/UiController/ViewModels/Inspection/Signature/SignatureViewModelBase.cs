/*
 * A screen model for one inspection signature whose stored file comes from a derived class.
 * LoadData awaits the derived GetDto and then raises change notices for every property read from
 * its result. Drawing goes through GetNewImageFileName for a path and then the derived SetImage.
 * Apply reports changes to the opening screen as a DefaultViewModelResult, and clearing asks for
 * confirmation in a dialog before it runs the caller's action.
 */
namespace WellaVik.UiController.ViewModels.Inspection.Signature
{
    using System;
    using System.Runtime.Serialization;
    using System.Threading.Tasks;
    using OrmTest;
    using WellaVik.Business;
    using WellaVik.Common.Constants;
    using WellaVik.Common.Drawings;
    using WellaVik.Common.Helpers;
    using WellaVik.Common.Interfaces;
    using WellaVik.UiController.Interfaces;
    using WellaVik.UiController.Models.Base;

    /// <summary>
    /// A signature of one kind (TFile) on an inspection, drawn under its agreement text: at most one an
    /// inspection and kind, replaced in place when drawn again and deleted when cleared.
    /// </summary>
    public abstract class SignatureViewModelBase<TFile> : ViewModelBase
        where TFile : SignatureMediaFileBase
    {
        readonly IDirectoryProvider _directoryProvider;
        readonly IDialogInterop _dialogInterop;
        readonly ConstructorArg _arg;

        protected SignatureViewModelBase(IView view, IBackgroundThreadRunner backgroundThreadRunner, ConstructorArg arg, IDirectoryProvider directoryProvider, IDialogInterop dialogInterop)
            : base(view, backgroundThreadRunner)
        {
            // The argument and both services are required; a null one fails here rather than on
            // first use.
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
            public int InspectionId { get; set; }

            [DataMember]
            public bool IsReadonly { get; set; }
        }

        public int InspectionId => _arg.InspectionId;

        public bool IsReadonly => _arg.IsReadonly;

        /// <summary>
        /// Null until LoadData has run.
        /// </summary>
        public SignatureDto Dto { get; private set; }

        /// <summary>
        /// HasSignature, IsServerOnly, FilePath and ImageRectangle are all read from this, so each
        /// follows whatever the derived class returns for the current Dto.
        /// </summary>
        protected abstract TFile SignatureMediaFile { get; }

        public bool HasSignature => SignatureMediaFile != null;

        /// <summary>
        /// Without a file the comparison is between null and ServerOnly, so the result is false.
        /// </summary>
        public bool IsServerOnly => SignatureMediaFile?.Status == MediaFileStatus.ServerOnly;

        public string AgreementText => Dto?.SignatureAgreement?.Text ?? string.Empty;

        public string FilePath => MediaFileHelpers.GetFullFilePath(SignatureMediaFile);

        /// <summary>
        /// The drawn area stored with the file, for example Left 10, Top 20, Width 300, Height 120;
        /// Rectangle.Empty when there is no signature.
        /// </summary>
        public Rectangle ImageRectangle => SignatureMediaFile == null
            ? Rectangle.Empty
            : new Rectangle(SignatureMediaFile.Left, SignatureMediaFile.Top, SignatureMediaFile.Width, SignatureMediaFile.Height);

        protected abstract Task<SignatureDto> GetDto();

        /// <summary>
        /// An empty path clears the signature; else the image is stored with its drawn area.
        /// </summary>
        public abstract void SetImage(string filePath, Rectangle area);

        /// <summary>
        /// The Dto is replaced before the notices are raised, so bound views read the loaded values
        /// rather than the previous ones.
        /// </summary>
        public async Task LoadData()
        {
            Dto = await GetDto();
            OnPropertyChanged(nameof(Dto));
            OnPropertyChanged(nameof(HasSignature));
            OnPropertyChanged(nameof(FilePath));
            OnPropertyChanged(nameof(ImageRectangle));
            OnPropertyChanged(nameof(AgreementText));
        }

        /// <summary>
        /// The caller draws the signature into this new file and then passes the path to SetImage.
        /// </summary>
        public string GetNewImageFileName()
        {
            return _directoryProvider.GetNewPhotoFileName();
        }

        /// <summary>
        /// A screen that opened this one sees HasChanges and can mark itself changed, as
        /// InspectionTypeSearchViewModelBase.OnResult does.
        /// </summary>
        public void Apply()
        {
            Result = new DefaultViewModelResult { HasChanges = true };
        }

        /// <summary>
        /// onYesResult runs only when the user confirms.
        /// </summary>
        public virtual void ShowClearSignatureConfirmationPopup(Action onYesResult)
        {
            ShowClearSignatureConfirmationPopup(onYesResult, CmMessages.RoNumberAndVin.Signature.ClearSignatureConfirmationHeader,
                CmMessages.RoNumberAndVin.Signature.ClearSignatureConfirmationMessage, CmMessages.RoNumberAndVin.Signature.ClearSignatureConfirmationYesCaption);
        }

        /// <summary>
        /// Any dialog result other than Yes, including cancel, leaves onYesResult uncalled.
        /// </summary>
        protected void ShowClearSignatureConfirmationPopup(Action onYesResult, string header, string message, string yesCaption)
        {
            _dialogInterop.ShowDialog(View, header, message,
                x => { if (x.Result == DialogResult.Yes) onYesResult(); },
                yesCaption, null, CmMessages.NewRepair.DeleteInspectionConfirmationCancelCaption);
        }
    }
}
