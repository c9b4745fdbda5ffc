/*
 * Scans a VIN from the live camera preview. The camera is opened and its preview started when the
 * model is shown, then stopped and released when it is hidden, so the camera is held only while
 * the screen is up. Each preview frame goes with the preview size to B4HScanner.ParceAsync, which
 * reports back through OnVinParceResult. The first non-empty result is handed to the model and the
 * screen closes.
 */
using System;
using Android.Content;
using Android.Hardware;
using App3.Controls.NavBars;
using WellaVik.AndroidUI.B4H;
using WellaVik.AndroidUI.Views.FastTransitionRefactoring;
using WellaVik.UiController.ViewModels.Inspection;

namespace WellaVik.AndroidUI.Views.Inspection.Reception
{
    /// <summary>
    /// Scans a VIN barcode: the camera's preview frames go to B4HScanner while the screen shows; the
    /// first VIN read is applied and the screen closes with it.
    /// </summary>
    public class VinScannerView : ScreenBase<VinScannerViewModel>, Camera.IPreviewCallback, IB4hResultTarget
    {
        private CmNavBarTextTitleText navBar;
        private Camera _Camera;
        /// <summary>
        /// Read once when the camera opens, it gives ParceAsync the width and height of each frame.
        /// </summary>
        private Camera.Size _PreviewSize;

        public VinScannerView(Context context)
            : base(context, Resource.Layout.vin_scanner_view)
        {
        }

        public override void OnLoadLayoutParts()
        {
            base.OnLoadLayoutParts();
            this.SetLayoutPart(ref navBar, Resource.Id.navBar);
        }

        public override void OnDestroyLayoutParts()
        {
            base.OnDestroyLayoutParts();
            this.DestroyLayoutPart(ref navBar);
        }

        public override void OnSubscribeControlEvents()
        {
            base.OnSubscribeControlEvents();
            navBar.btnLeftButton.Click += BtnBack_Click;
        }

        public override void OnUnsubscribeControlEvents()
        {
            base.OnUnsubscribeControlEvents();
            navBar.btnLeftButton.Click -= BtnBack_Click;
        }

        public override void CallModelOnShow()
        {
            base.CallModelOnShow();
            _Camera = Camera.Open();
            // Camera.Open returns null on a device with no back-facing camera; the screen then
            // shows without scanning.
            if (_Camera != null)
            {
                _PreviewSize = _Camera.GetParameters().PreviewSize;
                _Camera.SetPreviewCallback(this);
                _Camera.StartPreview();
            }
        }

        public override void CallModelOnHide()
        {
            if (_Camera != null)
            {
                // The callback is removed before Release so no further frame is delivered to this
                // view.
                _Camera.StopPreview();
                _Camera.SetPreviewCallback(null);
                _Camera.Release();
                _Camera = null;
            }
            base.CallModelOnHide();
        }

        public void OnPreviewFrame(byte[] data, Camera camera)
        {
            B4HScanner.ParceAsync(data, _PreviewSize.Width, _PreviewSize.Height, Context, this);
        }

        public void OnVinParceResult(string result)
        {
            // Frames keep coming while scanning, so several results can arrive. A VIN already on
            // the model means one was applied, and later results are dropped.
            if (string.IsNullOrEmpty(result) || ViewModel == null || ViewModel.ScannedVin != null)
                return;

            ViewModel.ApplyVin(result);
            Close();
        }

        private void BtnBack_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
