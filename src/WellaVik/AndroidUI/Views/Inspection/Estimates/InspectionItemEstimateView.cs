using System.ComponentModel;
using System.Globalization;
using Android.Content;
using Android.Views;
using Android.Widget;
using App3.Controls.NavBars;
using WellaVik.AndroidUI.Views.FastTransitionRefactoring;
using WellaVik.UiController.ViewModels.Inspection;

namespace WellaVik.AndroidUI.Views.Inspection.Estimates
{
    /// <summary>
    /// The parts price and the labour price and time of an item; Save sends them and goes back.
    /// </summary>
    public class InspectionItemEstimateView : ScreenBase<InspectionItemEstimateViewModel>
    {
        private CmNavBarTextTitleText navBar;
        private EditText etPartsPrice;
        private EditText etLaborPrice;
        private EditText etLaborTime;

        public InspectionItemEstimateView(Context context)
            : base(context, Resource.Layout.estimate_view)
        {
        }

        public override void OnLoadLayoutParts()
        {
            base.OnLoadLayoutParts();
            this.SetLayoutPart(ref navBar, Resource.Id.navBar);
            this.SetLayoutPart(ref etPartsPrice, Resource.Id.etPartsPrice);
            this.SetLayoutPart(ref etLaborPrice, Resource.Id.etLaborPrice);
            this.SetLayoutPart(ref etLaborTime, Resource.Id.etLaborTime);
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
            etPartsPrice.TextChanged += (s, e) => { if (ViewModel != null) ViewModel.PartsPrice = NumberText.ToDecimal(etPartsPrice.Text); };
            etLaborPrice.TextChanged += (s, e) => { if (ViewModel != null) ViewModel.LaborPrice = NumberText.ToDecimal(etLaborPrice.Text); };
            etLaborTime.TextChanged += (s, e) => { if (ViewModel != null) ViewModel.LaborTime = (double?)NumberText.ToDecimal(etLaborTime.Text); };
        }

        public override void OnSetupStaticContent()
        {
            base.OnSetupStaticContent();
            if (ViewModel == null)
                return;
            navBar.btnRightButton.Visibility = ViewModel.IsReadonly ? ViewStates.Gone : ViewStates.Visible;
            etPartsPrice.Enabled = etLaborPrice.Enabled = etLaborTime.Enabled = !ViewModel.IsReadonly;
            UpdateFields(true);
        }

        protected override void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnViewModelPropertyChanged(sender, e);
            UpdateFields();
        }

        private void UpdateFields(bool isShown = false)
        {
            NumberText.Show(etPartsPrice, ViewModel.PartsPrice, isShown);
            NumberText.Show(etLaborPrice, ViewModel.LaborPrice, isShown);
            NumberText.Show(etLaborTime, (decimal?)ViewModel.LaborTime, isShown);
        }
    }

    /// <summary>
    /// A number field's text: read as a number (null when empty or no number; a comma is read as
    /// the decimal point that the fields show), and set from the model only when it reads as
    /// another number, so typing is left alone, or when the screen is shown.
    /// </summary>
    internal static class NumberText
    {
        public static decimal? ToDecimal(string text)
        {
            return decimal.TryParse(text?.Replace(',', '.'), NumberStyles.Number, CultureInfo.InvariantCulture, out var value) ? value : (decimal?)null;
        }

        public static void Show(EditText field, decimal? value, bool isShown = false)
        {
            if (isShown || ToDecimal(field.Text) != value)
                field.Text = value?.ToString(CultureInfo.InvariantCulture) ?? "";
        }
    }
}
