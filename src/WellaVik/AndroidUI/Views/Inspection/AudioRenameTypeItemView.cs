/*
 * Shows one rename type as a caption with a selection marker, and on a tap asks the owning rename
 * model to select it. The caption is set once per model, while the marker follows IsSelected
 * through property-change notifications.
 */
using System.ComponentModel;
using Android.Content;
using Android.Views;
using Android.Widget;
using App3.Controls.ContentControls;
using WellaVik.UiController.ViewModels.Inspection;
using WellaVik.UiController.ViewModels.Inspection.Types;

namespace WellaVik.AndroidUI.Views.Inspection
{
    /// <summary>
    /// A type the audio note can be named after; marked while it is the note's type, tapped to take it.
    /// </summary>
    public class AudioRenameTypeItemView : ItemTemplateBase<AudioRenameTypeModel>
    {
        private TextView lblCaption;
        private View vwSelected;

        public AudioRenameTypeItemView(Context context) : base(context, Resource.Layout.audio_rename_type_item)
        {
            // Model is read at tap time, so a reused row selects its current model. ParentModel
            // must be an AudioRenameViewModel, or the cast throws.
            Click += (s, e) => ((AudioRenameViewModel)Model.ParentModel).Select(Model);
        }

        protected override void SetLayoutParts()
        {
            base.SetLayoutParts();
            lblCaption = FindViewById<TextView>(Resource.Id.lblCaption);
            vwSelected = FindViewById(Resource.Id.vwSelected);
        }

        public override void SetupDataModel(AudioRenameTypeModel model)
        {
            base.SetupDataModel(model);
            lblCaption.Text = model.Caption;
            ShowSelected();
        }

        protected override void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnModelPropertyChanged(sender, e);
            // Only IsSelected redraws the row; any other property change leaves it as it is.
            if (e.PropertyName == nameof(AudioRenameTypeModel.IsSelected))
                ShowSelected();
        }

        private void ShowSelected()
        {
            // Gone rather than Invisible, so the marker takes no space on unselected rows.
            vwSelected.Visibility = Model.IsSelected ? ViewStates.Visible : ViewStates.Gone;
        }
    }
}
