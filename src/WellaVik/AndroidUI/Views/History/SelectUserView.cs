/*
 * Lists team members on the shared list screen. A tap passes the row's index to the model, and the
 * action button, labelled Refresh, asks the model to reload.
 */
using System.Collections;
using Android.Content;
using WellaVik.AndroidUI.Views.Base;
using WellaVik.UiController.ViewModels.History;

namespace WellaVik.AndroidUI.Views.History
{
    /// <summary>
    /// The team members whose history to show (all first); a tap chooses one.
    /// </summary>
    public class SelectUserView : ItemsScreenBase<SelectUserViewModel>
    {
        public SelectUserView(Context context)
            : base(context)
        {
        }

        protected override string Title => "Team member";

        protected override IList Items => (IList)ViewModel.Items;

        protected override void OnItemTapped(object item, int index) => ViewModel.SetSelectedItem(index);

        protected override void OnAction() => ViewModel.Refresh();

        protected override void UpdateViews()
        {
            btnAction.Text = "Refresh";
            // The Refresh button is offered only while no load is running, so a reload cannot be
            // started during one.
            Show(btnAction, !ViewModel.IsLoading);
        }
    }
}
