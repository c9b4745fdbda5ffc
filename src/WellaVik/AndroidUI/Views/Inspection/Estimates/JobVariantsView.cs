/*
 * A list screen built on ItemsScreenBase that supplies the title, the items, the tap and Done
 * actions, and the subtitle. A tap only asks the view model for the jobs screen. The view model
 * answers by raising ShowJobsScreenRequested, and the handler opens a JobsViewModel screen with
 * that event's argument through the IApp from IocHelper.
 */
using System.Collections;
using Android.Content;
using OrmTest;
using WellaVik.AndroidUI.Views.Base;
using WellaVik.Common.Ioc;
using WellaVik.UiController.ViewModels.Inspection.Estimates.Jobs;
using WellaVik.UiController.ViewModels.Inspection.Estimates.JobVariants;

namespace WellaVik.AndroidUI.Views.Inspection.Estimates
{
    /// <summary>
    /// The job variants of an operation; a tap opens the variant's jobs.
    /// </summary>
    public class JobVariantsView : ItemsScreenBase<JobVariantsViewModel>
    {
        public JobVariantsView(Context context)
            : base(context)
        {
        }

        protected override string Title => "Job variants";

        protected override IList Items => (IList)ViewModel.Items;

        /// <summary>
        /// Opening the next screen happens in ViewModel_ShowJobsScreenRequested, not here.
        /// </summary>
        protected override void OnItemTapped(object item, int index) => ViewModel.RequestShowJobsScreen((JobVariantItemViewModel)item);

        protected override void OnRightButton() => ViewModel.Apply();

        /// <summary>
        /// The subtitle is always visible and the right button always reads "Done".
        /// </summary>
        protected override void UpdateViews()
        {
            lblSubtitle.Text = ViewModel.Subtitle;
            Show(lblSubtitle, true);
            SetRightButton("Done");
        }

        public override void OnSubscribeModelEvents()
        {
            base.OnSubscribeModelEvents();
            // Removing first keeps a repeated subscribe from opening the jobs screen twice per
            // request.
            ViewModel.ShowJobsScreenRequested -= ViewModel_ShowJobsScreenRequested;
            ViewModel.ShowJobsScreenRequested += ViewModel_ShowJobsScreenRequested;
        }

        public override void OnUnsubscribeModelEvents()
        {
            base.OnUnsubscribeModelEvents();
            // Unsubscribing tolerates a missing view model; subscribing above does not check for
            // one.
            if (ViewModel != null)
                ViewModel.ShowJobsScreenRequested -= ViewModel_ShowJobsScreenRequested;
        }

        private void ViewModel_ShowJobsScreenRequested(object sender, JobsViewModel.ConstructorArg e)
        {
            // Passes this view and the view model's ConstructorArg to ShowView.
            IocHelper.Get<IApp>().ShowView<JobsViewModel>(this, e);
        }
    }
}
