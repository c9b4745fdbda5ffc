/*
 * Binds a notification row to its item view model and redraws the whole row on each model property
 * change, so the unread mark hides once IsRead turns true.
 */
using System.ComponentModel;
using Android.Content;
using Android.Views;
using Android.Widget;
using App3.Controls.ContentControls;
using WellaVik.UiController.ViewModels.Notifications;

namespace WellaVik.AndroidUI.Views.Notifications
{
    /// <summary>
    /// A notification row: title, text, when it was sent and an unread mark; a tap reads it.
    /// </summary>
    public class NotificationItemTemplate : ItemTemplateBase<NotificationItemViewModelBase>
    {
        private TextView lblCaption;
        private TextView lblDetails;
        private TextView lblSendAt;
        private View vwUnread;

        public NotificationItemTemplate(Context context)
            : base(context, Resource.Layout.notification_item)
        {
            // The tap runs the model's read command, and the null check covers a row that has no
            // model yet.
            Click += (s, e) => Model?.ReadCommand.Execute(null);
        }

        protected override void SetLayoutParts()
        {
            base.SetLayoutParts();
            SetLayoutPart(ref lblCaption, Resource.Id.lblCaption);
            SetLayoutPart(ref lblDetails, Resource.Id.lblDetails);
            SetLayoutPart(ref lblSendAt, Resource.Id.lblSendAt);
            SetLayoutPart(ref vwUnread, Resource.Id.vwUnread);
        }

        public override void SetupDataModel(NotificationItemViewModelBase model)
        {
            base.SetupDataModel(model);
            ShowModel();
        }

        /// <summary>
        /// A change to any property redraws all four parts.
        /// </summary>
        protected override void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnModelPropertyChanged(sender, e);
            ShowModel();
        }

        /// <summary>
        /// Reads the model without a null check, so it must run only after SetupDataModel has set a
        /// model.
        /// </summary>
        private void ShowModel()
        {
            lblCaption.Text = Model.Caption;
            lblDetails.Text = Model.Details;
            lblSendAt.Text = Model.SendAtCaption;
            vwUnread.Visibility = Model.IsRead ? ViewStates.Gone : ViewStates.Visible;
        }
    }
}
