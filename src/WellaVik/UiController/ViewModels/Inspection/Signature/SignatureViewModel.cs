/*
 * Loads and edits the general signature of an inspection, following the same flow as the delivery
 * signature view model but through SignatureMediaFileLogic and SignatureAgreementLogic. It also
 * defines SignatureDto, the container that both signature view models fill in GetDto. SetImage
 * deletes, creates or updates the stored media file depending on whether a path is given and
 * whether a file already exists.
 */
namespace WellaVik.UiController.ViewModels.Inspection.Signature
{
    using System.Runtime.Serialization;
    using System.Threading.Tasks;

    using global::WellaVik.Common.Drawings;
    using global::WellaVik.Common.Interfaces;
    using global::WellaVik.UiController.Interfaces;

    using WellaVik.Business;
    using WellaVik.Business.Logic;
    using OrmTest;

    public class SignatureViewModel : SignatureViewModelBase<SignatureMediaFile>
    {
        public SignatureViewModel(IView view, IBackgroundThreadRunner backgroundThreadRunner, ConstructorArg arg, IDirectoryProvider directoryProvider, IDialogInterop dialogInterop)
            : base(view, backgroundThreadRunner, arg, directoryProvider, dialogInterop)
        {
        }

        /// <summary>
        /// The "as" cast gives null when no Dto is loaded or when the stored file is of another
        /// signature type.
        /// </summary>
        protected override SignatureMediaFile SignatureMediaFile
        {
            get
            {
                return this.Dto?.SignatureMediaFile as SignatureMediaFile;
            }
        }

        public override void OnShow()
        {
            base.OnShow();

            this.LoadData();
        }

        /// <summary>
        /// The lookups run synchronously, and Task.FromResult wraps the finished DTO. The agreement
        /// lookup depends on the media file found just before it.
        /// </summary>
        protected override Task<SignatureDto> GetDto()
        {
            var inspection = InspectionLogic.GetById(this.InspectionId);
            var signatureMediaFile = SignatureMediaFileLogic.GetForInspection(this.InspectionId);
            var signatureAgreement = SignatureAgreementLogic.GetForSignature(signatureMediaFile);

            return Task.FromResult(new SignatureDto
            {
                Inspection = inspection,
                SignatureMediaFile = signatureMediaFile,
                SignatureAgreement = signatureAgreement
            });
        }

        public override void SetImage(string filePath, Rectangle area)
        {
            // An empty or null path removes the stored signature. If nothing is stored, the call
            // does nothing.
            if (string.IsNullOrEmpty(filePath))
            {
                if (this.SignatureMediaFile != null)
                {
                    SignatureMediaFileLogic.Delete(this.SignatureMediaFile);
                    // Resetting the reference means a later non-empty path takes the create
                    // branch.
                    this.Dto.SignatureMediaFile = null;
                }
            }
            else
            {
                if (this.SignatureMediaFile == null)
                {
                    // This branch dereferences Dto, so data must already be loaded before a first
                    // signature is set.
                    this.Dto.SignatureMediaFile = SignatureMediaFileLogic.CreateForInspection(this.InspectionId, filePath, area, null);
                }
                else
                {
                    // The existing record is updated in place. The path and bounds are copied from
                    // the arguments and then persisted with a single Save.
                    MediaFileHelpers.SetFilePath(this.SignatureMediaFile, filePath);
                    this.SignatureMediaFile.Left = area.Left;
                    this.SignatureMediaFile.Top = area.Top;
                    this.SignatureMediaFile.Width = area.Width;
                    this.SignatureMediaFile.Height = area.Height;
                    SignatureMediaFileLogic.Save(this.SignatureMediaFile);
                }
            }
        }
    }

    /// <summary>
    /// SignatureDto is marked for data-contract serialization. SignatureMediaFile is typed as
    /// SignatureMediaFileBase so that each view model can store its own subtype and cast it back in
    /// its SignatureMediaFile property.
    /// </summary>
    [DataContract]
    public class SignatureDto
    {
        [DataMember]
        public Inspection Inspection { get; set; }

        [DataMember]
        public SignatureMediaFileBase SignatureMediaFile { get; set; }

        [DataMember]
        public SignatureAgreement SignatureAgreement { get; set; }
    }
}
