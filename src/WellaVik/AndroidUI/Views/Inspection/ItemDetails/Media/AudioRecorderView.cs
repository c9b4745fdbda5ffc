/*
 * Drives the audio note screen from the model's State. Record and Stop call straight into the
 * model. Each State or TimeRecorded change the model raises is copied into the status label, the
 * timer label and the enabled flags of the two buttons. The nav bar's left button and the device
 * back key follow one rule: with no recording under way the screen closes, otherwise the recording
 * is cancelled and the model handles the closing.
 */
using System.ComponentModel;
using Android.Content;
using Android.Widget;
using App3.Controls.NavBars;
using WellaVik.AndroidUI.Views.FastTransitionRefactoring;
using WellaVik.UiController.ViewModels.Inspection;

namespace WellaVik.AndroidUI.Views.Inspection.ItemDetails.Media
{
    /// <summary>
    /// Records an audio note of the inspection: Record starts, Stop keeps the note (the screen
    /// closes; under a second it is dropped and the screen stays), Cancel or back drops it.
    /// </summary>
    public class AudioRecorderView : ScreenBase<AudioRecorderViewModel>
    {
        /// <summary>
        /// These layout parts are set only by OnLoadLayoutParts, so event wiring and content setup
        /// need that call to have run first.
        /// </summary>
        private CmNavBarTextTitleText navBar;
        private TextView lblState;
        private TextView lblTime;
        private Button btnStart;
        private Button btnStop;

        public AudioRecorderView(Context context)
            : base(context, Resource.Layout.audio_recorder_view)
        {
        }

        public override void OnLoadLayoutParts()
        {
            base.OnLoadLayoutParts();
            this.SetLayoutPart(ref navBar, Resource.Id.navBar);
            this.SetLayoutPart(ref lblState, Resource.Id.lblState);
            this.SetLayoutPart(ref lblTime, Resource.Id.lblTime);
            this.SetLayoutPart(ref btnStart, Resource.Id.btnStart);
            this.SetLayoutPart(ref btnStop, Resource.Id.btnStop);
        }

        public override void OnSubscribeControlEvents()
        {
            base.OnSubscribeControlEvents();
            navBar.btnLeftButton.Click += (s, e) => Cancel();
            btnStart.Click += (s, e) => ViewModel.StartRecord();
            btnStop.Click += (s, e) => ViewModel.StopRecord();
        }

        public override void OnSetupStaticContent()
        {
            base.OnSetupStaticContent();
            // With no model attached there is nothing to show, and the labels keep their layout
            // text.
            if (ViewModel == null)
                return;
            ShowState();
            lblTime.Text = ViewModel.TimeRecorded;
        }

        protected override void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnViewModelPropertyChanged(sender, e);
            if (e.PropertyName == nameof(AudioRecorderViewModel.State))
                ShowState();
            else if (e.PropertyName == nameof(AudioRecorderViewModel.TimeRecorded))
                lblTime.Text = ViewModel.TimeRecorded;
        }

        /// <summary>
        /// While a recording runs, back drops it (the model closes the screen).
        /// </summary>
        public override void OnBackPressed(CancelEventArgs e)
        {
            base.OnBackPressed(e);
            // Any state other than None counts as a recording. Setting e.Cancel stops the base
            // back handling from closing the screen itself.
            if (ViewModel.State != AudioRecorderState.None)
            {
                e.Cancel = true;
                ViewModel.CancelRecord();
            }
        }

        private void Cancel()
        {
            // This is the same rule as the back key, so the nav bar's left button and the device
            // back key act alike.
            if (ViewModel.State == AudioRecorderState.None)
                Close();
            else
                ViewModel.CancelRecord();
        }

        private void ShowState()
        {
            lblState.Text = ViewModel.StateText;
            // Start is enabled only in None and Stop only in Recording, so any other state
            // disables both buttons.
            btnStart.Enabled = ViewModel.State == AudioRecorderState.None;
            btnStop.Enabled = ViewModel.State == AudioRecorderState.Recording;
        }
    }
}
