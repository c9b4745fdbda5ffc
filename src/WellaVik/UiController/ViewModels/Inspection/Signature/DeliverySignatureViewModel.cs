/*
 * Loads and edits the delivery signature of one inspection. GetDto gathers the inspection, its
 * delivery signature media file and that file's agreement into a SignatureDto, and OnShow asks for
 * this load through LoadData. SetImage then keeps the stored media file in step with what was
 * drawn: it deletes the file, creates it or updates it in place, and keeps Dto.SignatureMediaFile
 * pointing at the current record. The clear-signature popup uses the delivery-specific header,
 * message and yes caption.
 */
namespace WellaVik.UiController.ViewModels.Inspection.Signature
{
    using System.Threading.Tasks;

    using global::WellaVik.Common.Drawings;
    using global::WellaVik.Common.Interfaces;
    using global::WellaVik.UiController.Interfaces;

    using WellaVik.Business;
    using WellaVik.Business.Logic;
    using WellaVik.Business.Logic.Inspections.Media;
    using OrmTest;
    using WellaVik.Common.Constants;

    public class DeliverySignatureViewModel : SignatureViewModelBase<DeliverySignatureMediaFile>
    {
        public DeliverySignatureViewModel(IView view, IBackgroundThreadRunner backgroundThreadRunner, ConstructorArg arg, IDirectoryProvider directoryProvider, IDialogInterop dialogInterop)
            : base(view, backgroundThreadRunner, arg, directoryProvider, dialogInterop)
        {
        }

        /// <summary>
        /// This is a typed view of Dto.SignatureMediaFile. It is null when no Dto is loaded or when
        /// the stored file is not a DeliverySignatureMediaFile, because the "as" cast yields null.
        /// </summary>
        protected override DeliverySignatureMediaFile SignatureMediaFile
        {
            get
            {
                return this.Dto?.SignatureMediaFile as DeliverySignatureMediaFile;
            }
        }

        /// <summary>
        /// The base OnShow runs before the data load starts.
        /// </summary>
        public override void OnShow()
        {
            base.OnShow();

            this.LoadData();
        }

        /// <summary>
        /// The agreement lookup takes the media file found on the line before, so the three lookups
        /// must stay in this order. The method has no await, so all the lookups run synchronously
        /// and the returned task is already complete.
        /// </summary>
        protected override async Task<SignatureDto> GetDto()
        {
            var inspection = InspectionLogic.GetById(this.InspectionId);
            var signatureMediaFile = DeliverySignatureMediaFileLogic.GetForInspection(this.InspectionId);
            var signatureAgreement = DeliverySignatureAgreementLogic.GetForSignature(signatureMediaFile);

            return new SignatureDto
            {
                Inspection = inspection,
                SignatureMediaFile = signatureMediaFile,
                SignatureAgreement = signatureAgreement
            };
        }

        /// <summary>
        /// This forwards the callback together with the delivery signature texts to the base
        /// overload, which shows the popup.
        /// </summary>
        public override void ShowClearSignatureConfirmationPopup(System.Action onYesResult)
        {
            ShowClearSignatureConfirmationPopup(onYesResult, CmMessages.RoNumberAndVin.DeliverySignature.ClearSignatureConfirmationHeader,
                CmMessages.RoNumberAndVin.DeliverySignature.ClearSignatureConfirmationMessage, CmMessages.RoNumberAndVin.DeliverySignature.ClearSignatureConfirmationYesCaption);
        }

        /// <summary>
        /// When the path is empty and there is no stored file, nothing happens. Any write needs a
        /// loaded Dto, because Dto is dereferenced without a null check.
        /// </summary>
        public override void SetImage(string filePath, Rectangle area)
        {
            // An empty path deletes the stored signature.
            if (string.IsNullOrEmpty(filePath))
            {
                if (this.SignatureMediaFile != null)
                {
                    DeliverySignatureMediaFileLogic.Delete(this.SignatureMediaFile);
                    // Clearing the Dto reference makes SignatureMediaFile return null, so the next
                    // non-empty path creates a new record.
                    this.Dto.SignatureMediaFile = null;
                }
            }
            else
            {
                if (this.SignatureMediaFile == null)
                {
                    // The new record takes its path and bounds from the arguments, and the last
                    // argument is passed as null.
                    this.Dto.SignatureMediaFile = DeliverySignatureMediaFileLogic.CreateForInspection(this.InspectionId, filePath, area, null);
                }
                else
                {
                    // All of the fields are set before the single Save, so the path and all four
                    // bounds are stored together.
                    MediaFileHelpers.SetFilePath(this.SignatureMediaFile, filePath);
                    this.SignatureMediaFile.Left = area.Left;
                    this.SignatureMediaFile.Top = area.Top;
                    this.SignatureMediaFile.Width = area.Width;
                    this.SignatureMediaFile.Height = area.Height;

                    DeliverySignatureMediaFileLogic.Save(this.SignatureMediaFile);
                }
            }
        }
    }
}
