using System.Collections;
using Android.Content;
using WellaVik.AndroidUI.Views.Base;
using WellaVik.UiController.ViewModels.Inspection.Estimates.Jobs;

namespace WellaVik.AndroidUI.Views.Inspection.Estimates
{
    /// <summary>
    /// The jobs of a job variant; a tap selects or unselects a job for the item.
    /// </summary>
    public class JobsView : ItemsScreenBase<JobsViewModel>
    {
        public JobsView(Context context)
            : base(context)
        {
        }

        protected override string Title => "Jobs";

        protected override IList Items => (IList)ViewModel.Items;

        protected override void OnItemTapped(object item, int index) => ((JobItemViewModel)item).ToggleSelection();

        protected override void OnRightButton() => ViewModel.Apply();

        protected override void UpdateViews()
        {
            lblSubtitle.Text = ViewModel.Subtitle;
            Show(lblSubtitle, true);
            SetRightButton("Done");
        }
    }
}
