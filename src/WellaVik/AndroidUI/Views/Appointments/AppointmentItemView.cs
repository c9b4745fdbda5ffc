/*
 * Shows one appointment's time and number in a row, and hands the row's model to the page's view
 * model when the row is tapped. The click handler is attached once in the constructor. The labels
 * are refilled on each SetupDataModel, so a reused row shows the model it was last given.
 */
using System;
using Android.Content;
using Android.Widget;
using App3.Controls.ContentControls;
using WellaVik.UiController.ViewModels.Appointments;

namespace WellaVik.AndroidUI.Views.Appointments
{
    /// <summary>
    /// One appointment row of a day section: its time and number; a tap receives it through the
    /// page it is shown on.
    /// </summary>
    public class AppointmentItemView : ItemTemplateBase<AppointmentItemViewModel>
    {
        private TextView lblTime;
        private TextView lblNumber;

        public AppointmentItemView(Context context)
            : base(context, Resource.Layout.appointment_item)
        {
            FindViewById(Resource.Id.llAppointment).Click += Row_Click;
        }

        protected override void SetLayoutParts()
        {
            base.SetLayoutParts();
            lblTime = FindViewById<TextView>(Resource.Id.lblTime);
            lblNumber = FindViewById<TextView>(Resource.Id.lblNumber);
        }

        public override void SetupDataModel(AppointmentItemViewModel model)
        {
            base.SetupDataModel(model);
            // A null model clears both labels instead of throwing.
            lblTime.Text = model?.Time;
            lblNumber.Text = model?.Number;
        }

        private void Row_Click(object sender, EventArgs e)
        {
            // Walks up the view tree to the first AppointmentsView ancestor. A row that is not
            // under one, or a page with no view model yet, ignores the tap.
            for (var parent = Parent; parent != null; parent = parent.Parent)
            {
                if (parent is AppointmentsView page)
                {
                    page.ViewModel?.Receive(Model);
                    return;
                }
            }
        }
    }
}
