using System;
using System.Diagnostics;
using System.Threading.Tasks;
using WellaVik.Business.Inspections.QueryStack.Services.Plates;
using WellaVik.Business.Inspections.QueryStack.Services.Plates.Dto;
using WellaVik.Common.Constants;
using WellaVik.Common.Helpers;
using WellaVik.Infrastructure.Messaging;
using WellaVik.UiController.Models.Base;

namespace WellaVik.UiController.ViewModels.Inspection.Reception
{
    /// <summary>
    /// Turns a camera JPEG into a vehicle plate string and returns it as the screen result.
    /// Recognize sends the image to the plate recognition service. An empty answer or any exception
    /// shows an error message, and a plate is applied. Apply stores the plate as Result and closes
    /// the view. Plate and RecognitionError together drive the derived flags that the view binds
    /// to. Each setter raises change notifications for every flag that depends on it. IsBusy blocks
    /// overlapping recognitions.
    /// </summary>
    public class PlateScannerViewModel : ViewModelBase
    {
        private readonly IPlateRecognitionService _plateRecognitionService;
        private readonly IMessageBus _bus;

        private readonly ConstructorArg _arg;

        private bool _isBusy;
        private bool _PlateNotFoundPopupIsVisible;
        private string _plate = string.Empty;
        private string _recognitionError = string.Empty;

        public PlateScannerViewModel(IPlateRecognitionService plateRecognitionService, IMessageBus bus, ConstructorArg arg = null) : base(null, null)
        {
            _plateRecognitionService = plateRecognitionService ?? throw new ArgumentNullException(nameof(plateRecognitionService));
            _bus = bus ?? throw new ArgumentNullException(nameof(bus));

            _arg = arg;
        }

        /// <summary>
        /// Setting Plate also notifies IsReady, CanRecognize, CanRetry and PlateLabel, because all
        /// four are computed from it. Any new flag based on Plate must be added here.
        /// </summary>
        public string Plate
        {
            get => _plate;
            private set
            {
                if (_plate == value)
                    return;

                _plate = value;
                OnPropertyChanged(nameof(Plate));
                OnPropertyChanged(nameof(IsReady));
                OnPropertyChanged(nameof(CanRecognize));
                OnPropertyChanged(nameof(CanRetry));
                OnPropertyChanged(nameof(PlateLabel));
            }
        }

        /// <summary>
        /// For example, "ABC123" gives "Plate: ABC123". An empty plate gives an empty label.
        /// </summary>
        public string PlateLabel => !string.IsNullOrEmpty(Plate) ? $"Plate: {Plate}" : string.Empty;

        public string RecognitionError
        {
            get => _recognitionError;
            private set
            {
                if (_recognitionError == value)
                    return;

                _recognitionError = value;
                OnPropertyChanged(nameof(RecognitionError));
                OnPropertyChanged(nameof(HasError));
                OnPropertyChanged(nameof(CanRetry));
                OnPropertyChanged(nameof(CanRecognize));
            }
        }

        public bool PlateNotFoundPopupIsVisible
        {
            get => _PlateNotFoundPopupIsVisible;
            private set
            {
                if (_PlateNotFoundPopupIsVisible == value)
                    return;

                _PlateNotFoundPopupIsVisible = value;
                OnPropertyChanged(nameof(PlateNotFoundPopupIsVisible));
            }
        }

        public bool IsReady => !string.IsNullOrEmpty(Plate);

        /// <summary>
        /// Recognition is allowed only from the idle state: no plate held and no error shown. After
        /// an error it stays blocked until Retry clears the error.
        /// </summary>
        public bool CanRecognize => !HasError && !IsReady;

        /// <summary>
        /// Retry is offered exactly when recognition is blocked by a held plate or an error.
        /// </summary>
        public bool CanRetry => IsReady || HasError;

        public bool HasError => !string.IsNullOrEmpty(RecognitionError);

        public bool IsBusy
        {
            get => _isBusy;
            private set
            {
                if (_isBusy == value)
                    return;

                _isBusy = value;
                OnPropertyChanged(nameof(IsBusy));
            }
        }

        /// <summary>
        /// Declared async void, so callers cannot await it. Every failure is caught inside and
        /// becomes a logged warning plus the error message, and IsBusy is reset in the finally
        /// block in all cases.
        /// </summary>
        public async void Recognize(byte[] jpg)
        {
            if (!CanRecognize || IsBusy)
                return;

            try
            {
                IsBusy = true;
                // Clears any earlier message before the call, so a fresh failure is the only one
                // shown.
                ClearErrors();

                var data = await _plateRecognitionService.Recognize(jpg);
                await ProcessResult(data);
            }
            catch (Exception ex)
            {
                OnException(ex);
                ShowError();
            }
            finally
            {
                IsBusy = false;
            }
        }

        private void OnException(Exception ex)
        {
            LogHelper.WarnException(ex);
        }

        private void ClearErrors()
        {
            RecognitionError = string.Empty;
        }

        /// <summary>
        /// The plate is upper-cased, for example "abc123" becomes "ABC123", and copied into Result
        /// before Plate is reset to empty. The view is closed only after that, from the finally
        /// block, and only when the try block completed.
        /// </summary>
        private async Task Apply(string plate)
        {
            if (string.IsNullOrEmpty(plate))
                return;

            Plate = plate.ToUpper();
            PlateNotFoundPopupIsVisible = false;
            var close = false;
            try
            {
                IsBusy = true;
                Result = new PlateScanningResult { Plate = this.Plate };

                IsBusy = false;
                Plate = string.Empty;
                close = true;
            }
            catch (Exception ex)
            {
                Debugger.Break();
                OnException(ex);
            }
            finally
            {
                IsBusy = false;
                if (close)
                    Close();
            }
        }

        private void Close()
        {
            View.Close(false);
        }

        /// <summary>
        /// Returns the screen to the idle state by clearing both the plate and the error, which
        /// makes CanRecognize true again.
        /// </summary>
        public void Retry()
        {
            if (!CanRetry)
                return;

            Plate = string.Empty;
            ClearErrors();
        }

        /// <summary>
        /// A null result and a result with an empty plate are both shown as a recognition failure.
        /// </summary>
        private async Task ProcessResult(PlateRecognitionResultDto res)
        {
            var plate = res?.Plate;
            if (string.IsNullOrEmpty(plate))
                ShowError();
            else
                await Apply(plate);
        }

        private void ShowError()
        {
            RecognitionError = CmMessages.PlateRecognizer.PlateRecognitionError;
        }

        public class ConstructorArg
        {
            public ConstructorArg(string appointmentId = null, string customerId = null)
            {
                AppointmentId = appointmentId;
                CustomerId = customerId;
            }

            public string AppointmentId { get; }

            public string CustomerId { get; }
        }
    }
}
