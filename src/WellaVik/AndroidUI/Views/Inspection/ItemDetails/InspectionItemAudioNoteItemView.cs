/*
 * A row template for one audio note of an item. ShowState sets which parts are visible — Play, the
 * downloading label and the playback panel with time and percent — from the model's flags. It runs
 * on setup and on every property change the model reports. Play and Stop only call into the model,
 * and what they start shows up later through those changes.
 */
using System.ComponentModel;
using Android.Content;
using Android.Views;
using Android.Widget;
using App3.Controls.ContentControls;
using WellaVik.UiController.ViewModels.Inspection.ItemDetails;

namespace WellaVik.AndroidUI.Views.Inspection.ItemDetails
{
    /// <summary>
    /// An audio note of an item: Play (downloading it first when it is only on the server), and while
    /// it plays Stop with the time and percent played.
    /// </summary>
    public class InspectionItemAudioNoteItemView : ItemTemplateBase<InspectionItemAudioNoteModel>
    {
        private Button btnPlay;
        private Button btnStop;
        private TextView lblDownloading;
        private View llPlayback;
        private TextView lblTime;
        private TextView lblPercent;

        /// <summary>
        /// The click handlers use buttons found in SetLayoutParts, so the base constructor must
        /// already have run it; otherwise these lines throw on null.
        /// </summary>
        public InspectionItemAudioNoteItemView(Context context) : base(context, Resource.Layout.inspection_item_audio_note_item)
        {
            btnPlay.Click += (s, e) => Model.Play();
            btnStop.Click += (s, e) => Model.Stop();
        }

        protected override void SetLayoutParts()
        {
            base.SetLayoutParts();
            btnPlay = FindViewById<Button>(Resource.Id.btnPlay);
            btnStop = FindViewById<Button>(Resource.Id.btnStop);
            lblDownloading = FindViewById<TextView>(Resource.Id.lblDownloading);
            llPlayback = FindViewById(Resource.Id.llPlayback);
            lblTime = FindViewById<TextView>(Resource.Id.lblTime);
            lblPercent = FindViewById<TextView>(Resource.Id.lblPercent);
        }

        public override void SetupDataModel(InspectionItemAudioNoteModel model)
        {
            base.SetupDataModel(model);
            ShowState();
        }

        protected override void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnModelPropertyChanged(sender, e);
            ShowState();
        }

        /// <summary>
        /// Each part follows its own model flag, so Play, the downloading label and the playback
        /// panel can show in any combination.
        /// </summary>
        private void ShowState()
        {
            btnPlay.Visibility = Model.IsAudioStoppedPanelVisible ? ViewStates.Visible : ViewStates.Gone;
            lblDownloading.Visibility = Model.IsDownloading ? ViewStates.Visible : ViewStates.Gone;
            llPlayback.Visibility = Model.IsAudioPlaybackPanelVisible ? ViewStates.Visible : ViewStates.Gone;
            lblTime.Text = Model.TimePalyed;
            // The "0" format rounds to a whole number, so 42.6 shows as "43%".
            lblPercent.Text = $"{Model.PercentPlayed:0}%";
        }
    }
}
