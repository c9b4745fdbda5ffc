/*
 * Edits an item's parts quantity through an InspectionItemPartsViewModel. Typed text is parsed as
 * a whole number into PartsQuantity. The field is refilled from the model through NumberText.Show:
 * always on setup, and afterwards only when its text reads as a different number. A read-only
 * model hides Save and disables the field.
 */
using System.ComponentModel;
using Android.Content;
using Android.Views;
using Android.Widget;
using App3.Controls.NavBars;
using WellaVik.AndroidUI.Views.FastTransitionRefactoring;
using WellaVik.UiController.ViewModels.Inspection;

namespace WellaVik.AndroidUI.Views.Inspection.Estimates
{
    /// <summary>
    /// The parts quantity of an item; Save sends it and goes back.
    /// </summary>
    public class InspectionItemPartsView : ScreenBase<InspectionItemPartsViewModel>
    {
        private CmNavBarTextTitleText navBar;
        private EditText etPartsQuantity;

        public InspectionItemPartsView(Context context)
            : base(context, Resource.Layout.parts_view)
        {
        }

        public override void OnLoadLayoutParts()
        {
            base.OnLoadLayoutParts();
            this.SetLayoutPart(ref navBar, Resource.Id.navBar);
            this.SetLayoutPart(ref etPartsQuantity, Resource.Id.etPartsQuantity);
        }

        public override void OnSubscribeControlEvents()
        {
            base.OnSubscribeControlEvents();
            navBar.btnLeftButton.Click += (s, e) => Close();
            navBar.btnRightButton.Click += (s, e) =>
            {
                ViewModel.Save();
                Close();
            };
            // Empty text, or text that is not a whole number such as "2.5", stores null.
            etPartsQuantity.TextChanged += (s, e) =>
            {
                if (ViewModel != null)
                    ViewModel.PartsQuantity = int.TryParse(etPartsQuantity.Text, out var quantity) ? quantity : (int?)null;
            };
        }

        public override void OnSetupStaticContent()
        {
            base.OnSetupStaticContent();
            if (ViewModel == null)
                return;
            navBar.btnRightButton.Visibility = ViewModel.IsReadonly ? ViewStates.Gone : ViewStates.Visible;
            etPartsQuantity.Enabled = !ViewModel.IsReadonly;
            // Passing true forces the model's value into the field once on show.
            UpdateField(true);
        }

        protected override void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnViewModelPropertyChanged(sender, e);
            // Model changes refill the field only when the numbers differ. A typed "05" is left
            // alone when the model holds 5, since it reads as 5.
            UpdateField();
        }

        private void UpdateField(bool isShown = false)
        {
            // The int? quantity converts implicitly to the decimal? that NumberText.Show compares.
            NumberText.Show(etPartsQuantity, ViewModel.PartsQuantity, isShown);
        }
    }
}
