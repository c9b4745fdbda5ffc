using System.ComponentModel;
using Android.Content;
using Android.Views;
using Android.Widget;
using App3.Controls.ContentControls;

namespace WellaVik.AndroidUI.Views.Base
{
    /// <summary>
    /// A row of a list: a caption, a line of details (gone when empty) and a check while selected;
    /// shown again on every change of the model. The row takes touches, so a tap on its texts is a
    /// tap on the row.
    /// </summary>
    public abstract class CaptionItemTemplate<T> : ItemTemplateBase<T>
        where T : class
    {
        private TextView lblCaption;
        private TextView lblDetails;
        private ImageView imgSelected;

        protected CaptionItemTemplate(Context context)
            : base(context, Resource.Layout.cm_popup_item)
        {
            Clickable = true;
        }

        protected override void SetLayoutParts()
        {
            base.SetLayoutParts();
            SetLayoutPart(ref lblCaption, Resource.Id.lblCaption);
            SetLayoutPart(ref lblDetails, Resource.Id.lblDetails);
            SetLayoutPart(ref imgSelected, Resource.Id.imgSelected);
            FindViewById(Resource.Id.lblMoreDetails).Visibility = ViewStates.Gone;
        }

        public override void SetupDataModel(T model)
        {
            base.SetupDataModel(model);
            Bind(model);
        }

        protected override void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnModelPropertyChanged(sender, e);
            Bind(Model);
        }

        protected abstract void Bind(T model);

        protected void Show(string caption, string details, bool selected)
        {
            lblCaption.Text = caption;
            lblDetails.Text = details;
            lblDetails.Visibility = string.IsNullOrEmpty(details) ? ViewStates.Gone : ViewStates.Visible;
            imgSelected.Visibility = selected ? ViewStates.Visible : ViewStates.Gone;
            Selected = selected;
        }
    }
}
