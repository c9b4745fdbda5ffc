/*
 * Shared screen for each kind of signature, typed by its model and file class. Whenever FilePath
 * changes, the pad shows the stored image inside its saved area. Done writes a changed drawing to
 * a new PNG named by the model and records its area, or records no signature for a cleared pad,
 * then applies the model and closes. Clear asks the model to confirm and, once confirmed, empties
 * both the pad and the model at once. Read-only models lock the pad and disable Clear and Done,
 * while server-only ones lock only the pad.
 */
using System.ComponentModel;
using System.IO;
using Android.Content;
using Android.Graphics;
using Android.Widget;
using App3.Controls.NavBars;
using OrmTest;
using WellaVik.AndroidUI.Views.FastTransitionRefactoring;
using WellaVik.AndroidUI.Views.NewInspection;
using WellaVik.Common.Drawings;
using WellaVik.UiController.ViewModels.Inspection.Signature;

namespace WellaVik.AndroidUI.Views.Inspection.Signature
{
    /// <summary>
    /// A signature of one kind under its agreement text: drawn on the pad, stored as an image by Done,
    /// removed by Clear after confirmation.
    /// </summary>
    public abstract class SignatureViewBase<TViewModel, TFile> : ScreenBase<TViewModel>
        where TViewModel : SignatureViewModelBase<TFile>
        where TFile : SignatureMediaFileBase
    {
        /// <summary>
        /// Set in the constructor and written into the nav bar in OnLoadLayoutParts, because the
        /// bar exists only after the layout parts are bound.
        /// </summary>
        private readonly string _Title;
        private CmNavBarTextTitleText navBar;
        private SignatureDrawingControl signatureControl;
        private TextView lblAgreement;
        private Button btnClear;

        protected SignatureViewBase(Context context, string title)
            : base(context, Resource.Layout.signature_view)
        {
            _Title = title;
        }

        public override void OnLoadLayoutParts()
        {
            base.OnLoadLayoutParts();
            this.SetLayoutPart(ref navBar, Resource.Id.navBar);
            this.SetLayoutPart(ref signatureControl, Resource.Id.signatureControl);
            this.SetLayoutPart(ref lblAgreement, Resource.Id.lblAgreement);
            this.SetLayoutPart(ref btnClear, Resource.Id.btnClear);
            navBar.FindViewById<TextView>(Resource.Id.lblTitle).Text = _Title;
        }

        public override void OnSubscribeControlEvents()
        {
            base.OnSubscribeControlEvents();
            navBar.btnLeftButton.Click += (s, e) => Close();
            navBar.btnRightButton.Click += (s, e) => Done();
            btnClear.Click += (s, e) => ViewModel.ShowClearSignatureConfirmationPopup(() =>
            {
                signatureControl.Clear();
                // Clearing stores an empty path and an empty area straight away, without waiting
                // for Done.
                ViewModel.SetImage(string.Empty, Rectangle.Empty);
            });
        }

        public override void OnSetupStaticContent()
        {
            base.OnSetupStaticContent();
            if (ViewModel == null)
                return;
            lblAgreement.Text = ViewModel.AgreementText;
            ShowSignature();
            // A server-only signature cannot be redrawn here, but Clear and Done stay enabled
            // unless the model is read-only.
            signatureControl.IsReadonly = ViewModel.IsReadonly || ViewModel.IsServerOnly;
            btnClear.Enabled = navBar.btnRightButton.Enabled = !ViewModel.IsReadonly;
        }

        protected override void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnViewModelPropertyChanged(sender, e);
            if (e.PropertyName == nameof(SignatureViewModelBase<TFile>.FilePath))
                ShowSignature();
            else if (e.PropertyName == nameof(SignatureViewModelBase<TFile>.AgreementText))
                lblAgreement.Text = ViewModel.AgreementText;
        }

        /// <summary>
        /// The stored image in its area; nothing while there is none on the device.
        /// </summary>
        private void ShowSignature()
        {
            var area = ViewModel.ImageRectangle;
            // A signature whose file is not on the device shows an empty pad, though its area is
            // still passed.
            var filePath = ViewModel.HasSignature && File.Exists(ViewModel.FilePath) ? ViewModel.FilePath : null;
            // The model's Rectangle holds ints, and it is converted to a RectangleF for the
            // control.
            signatureControl.SetImage(filePath, new RectangleF(area.Left, area.Top, area.Width, area.Height));
        }

        /// <summary>
        /// A changed pad is stored: what is drawn as a new image with its area, an empty pad as no
        /// signature.
        /// </summary>
        private void Done()
        {
            // An untouched pad stores nothing, so an existing signature survives Done; Apply still
            // runs.
            if (signatureControl.HasChanges)
            {
                if (signatureControl.IsSomethingDrawn)
                {
                    var fileName = ViewModel.GetNewImageFileName();
                    // The using blocks dispose the bitmap and close the file. SetImage runs inside
                    // them, after Compress has written the file.
                    using (var image = signatureControl.CreateImage(out var area))
                    using (var file = File.Create(fileName))
                    {
                        // PNG is lossless, so Android ignores the quality value of 100.
                        image.Compress(Bitmap.CompressFormat.Png, 100, file);
                        // Casting cuts the area to whole units: left 10.7 becomes 10 and width
                        // 120.4 becomes 120.
                        ViewModel.SetImage(fileName, new Rectangle((int)area.Left, (int)area.Top, (int)area.Width, (int)area.Height));
                    }
                }
                else
                {
                    ViewModel.SetImage(string.Empty, Rectangle.Empty);
                }
            }
            ViewModel.Apply();
            Close();
        }
    }
}
