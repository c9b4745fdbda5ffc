/*
 * Shows one selectable item as a row: the caption label gets the model's Caption, and the check
 * image and the row's Selected state follow the model's IsSelected. SetupDataModel applies both,
 * and each later property change on the model reapplies only the selection state. The caption is
 * set only in SetupDataModel.
 */
using System.ComponentModel;
using Android.Content;
using Android.Views;
using Android.Widget;
using App3.Controls.ContentControls;
using WellaVik.UiController.ViewModels.Base;

namespace WellaVik.AndroidUI.Controls.Popups
{
    /// <summary>
    /// A row of a selection list: the item's caption, checked while it is selected.
    /// </summary>
    public class SelectableItemTemplate : ItemTemplateBase<SelectableItemModel>
    {
        private TextView lblCaption;
        private ImageView imgSelected;

        public SelectableItemTemplate(Context context)
            : base(context, Resource.Layout.cm_popup_item)
        {
        }

        /// <summary>
        /// The layout also has two detail labels; they are hidden so this row shows just the
        /// caption and the check image.
        /// </summary>
        protected override void SetLayoutParts()
        {
            base.SetLayoutParts();
            SetLayoutPart(ref lblCaption, Resource.Id.lblCaption);
            SetLayoutPart(ref imgSelected, Resource.Id.imgSelected);
            FindViewById(Resource.Id.lblDetails).Visibility = ViewStates.Gone;
            FindViewById(Resource.Id.lblMoreDetails).Visibility = ViewStates.Gone;
        }

        public override void SetupDataModel(SelectableItemModel model)
        {
            base.SetupDataModel(model);
            lblCaption.Text = model.Caption;
            UpdateSelected();
        }

        /// <summary>
        /// Runs on a change of any model property, not only IsSelected; reapplying the selection
        /// state gives the same result each time.
        /// </summary>
        protected override void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnModelPropertyChanged(sender, e);
            UpdateSelected();
        }

        private void UpdateSelected()
        {
            Selected = Model.IsSelected;
            // Gone rather than Invisible, so an unselected row gives up the image's space.
            imgSelected.Visibility = Model.IsSelected ? ViewStates.Visible : ViewStates.Gone;
        }
    }
}
