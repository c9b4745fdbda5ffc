/*
 * Lists the schedule criteria from the view model and stores a tapped row as the selection. The
 * right button asks the model to apply that selection. UpdateViews keeps the button and the wait
 * text in step with the model.
 */
using System.Collections;
using Android.Content;
using WellaVik.AndroidUI.Views.Base;
using WellaVik.UiController.Models.Inspection;

namespace WellaVik.AndroidUI.Views.Inspection.Templates
{
    /// <summary>
    /// The next criterion of a manufacturer's service schedule to choose; Apply asks the server again.
    /// </summary>
    public class ScheduleSelectionCriterionView : ItemsScreenBase<ScheduleSelectionCriterionViewModel>
    {
        public ScheduleSelectionCriterionView(Context context)
            : base(context)
        {
        }

        protected override string Title => "Service schedule";

        protected override IList Items => (IList)ViewModel.Items;

        protected override void OnItemTapped(object item, int index) => ViewModel.SelectedItem = (ScheduleSelectionCriterionModel)item;

        protected override void OnRightButton() => ViewModel.Apply();

        protected override void UpdateViews()
        {
            // Apply stays disabled until the model is ready and again while a request is running,
            // so it is not offered in the middle of a load.
            SetRightButton("Apply", ViewModel.IsReady && !ViewModel.IsLoading);
            lblPleaseWait.Text = "Processing...";
            Show(lblPleaseWait, ViewModel.IsLoading);
        }
    }
}
