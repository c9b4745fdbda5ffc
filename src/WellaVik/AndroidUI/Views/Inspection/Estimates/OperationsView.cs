/*
 * A list screen built on ItemsScreenBase for an OperationsViewModel: title, items, tap and Done
 * actions, and subtitle. A tap goes to the view model, which raises
 * ShowJobVariantsScreenRequested. The handler then opens a JobVariantsViewModel screen through the
 * IApp from IocHelper, passing the event's argument. That screen in turn leads on to the jobs
 * screen the same way.
 */
using System.Collections;
using Android.Content;
using OrmTest;
using WellaVik.AndroidUI.Views.Base;
using WellaVik.Common.Ioc;
using WellaVik.UiController.ViewModels.Inspection.Estimates.JobVariants;
using WellaVik.UiController.ViewModels.Inspection.Estimates.Operations;

namespace WellaVik.AndroidUI.Views.Inspection.Estimates
{
    /// <summary>
    /// The operations of an item's job group; a tap opens the operation's job variants.
    /// </summary>
    public class OperationsView : ItemsScreenBase<OperationsViewModel>
    {
        public OperationsView(Context context)
            : base(context)
        {
        }

        protected override string Title => "Operations";

        protected override IList Items => (IList)ViewModel.Items;

        /// <summary>
        /// The tap only raises the request; the screen is opened in
        /// ViewModel_ShowJobVariantsScreenRequested.
        /// </summary>
        protected override void OnItemTapped(object item, int index) => ViewModel.RequestShowJobVariantsScreen((OperationItemViewModel)item);

        protected override void OnRightButton() => ViewModel.Apply();

        protected override void UpdateViews()
        {
            // The subtitle is taken from the view model and always shown, with the right button
            // labelled "Done".
            lblSubtitle.Text = ViewModel.Subtitle;
            Show(lblSubtitle, true);
            SetRightButton("Done");
        }

        public override void OnSubscribeModelEvents()
        {
            base.OnSubscribeModelEvents();
            // Remove-then-add keeps one handler attached even if the subscribe runs more than
            // once.
            ViewModel.ShowJobVariantsScreenRequested -= ViewModel_ShowJobVariantsScreenRequested;
            ViewModel.ShowJobVariantsScreenRequested += ViewModel_ShowJobVariantsScreenRequested;
        }

        public override void OnUnsubscribeModelEvents()
        {
            base.OnUnsubscribeModelEvents();
            // Only the unsubscribe guards against a null view model.
            if (ViewModel != null)
                ViewModel.ShowJobVariantsScreenRequested -= ViewModel_ShowJobVariantsScreenRequested;
        }

        private void ViewModel_ShowJobVariantsScreenRequested(object sender, JobVariantsViewModel.ConstructorArg e)
        {
            // Passes this view and the event's ConstructorArg on to ShowView.
            IocHelper.Get<IApp>().ShowView<JobVariantsViewModel>(this, e);
        }
    }
}
