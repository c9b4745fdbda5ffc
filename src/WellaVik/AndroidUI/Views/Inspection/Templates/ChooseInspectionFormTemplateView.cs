using System.Collections;
using Android.Content;
using WellaVik.AndroidUI.Views.Base;
using WellaVik.UiController.Models.Inspection;

namespace WellaVik.AndroidUI.Views.Inspection.Templates
{
    /// <summary>
    /// The form templates to choose for the edited inspection; Next (or Done) applies the choice,
    /// Refresh gets the shop's data again; the wait text shows while either works.
    /// </summary>
    public class ChooseInspectionFormTemplateView : ItemsScreenBase<ChooseInspectionFormTemplateViewModel>
    {
        public ChooseInspectionFormTemplateView(Context context)
            : base(context)
        {
        }

        protected override string Title => "Templates";

        protected override IList Items => (IList)ViewModel.Items;

        protected override void OnItemTapped(object item, int index) => ViewModel.SelectedItem = (InspectionFormTemplateModel)item;

        protected override void OnRightButton() => ViewModel.Apply();

        protected override void OnAction() => ViewModel.Refresh();

        protected override void UpdateViews()
        {
            SetRightButton(ViewModel.NextButtonCaption, !ViewModel.IsLoading);
            btnAction.Text = "Refresh";
            btnAction.Enabled = !ViewModel.IsLoading;
            Show(btnAction, true);
            lblPleaseWait.Text = ViewModel.PleaseWaitText;
            Show(lblPleaseWait, ViewModel.IsLoading);
        }
    }
}
