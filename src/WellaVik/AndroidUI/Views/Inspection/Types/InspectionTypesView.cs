/*
 * Shows a filter box above a virtualized list of type rows bound to the view model. Each edit in
 * the filter box writes the text to the model. The list's source is set again whenever the model
 * reports that Types changed, so the list follows whatever collection the model exposes.
 */
using System.Collections;
using System.ComponentModel;
using Android.Content;
using Android.Views;
using Android.Widget;
using App3.Controls.NavBars;
using WellaVik.AndroidUI.Controls.Virtualized;
using WellaVik.AndroidUI.Views.FastTransitionRefactoring;
using WellaVik.UiController.ViewModels.Inspection;

namespace WellaVik.AndroidUI.Views.Inspection.Types
{
    /// <summary>
    /// The item types of a system of the inspection (or all of them, searched by the filter); each
    /// row adds or changes its item (InspectionTypeItemView).
    /// </summary>
    public class InspectionTypesView : ScreenBase<InspectionTypesViewModel>
    {
        private CmNavBarTextTitleText navBar;
        private EditText etFilter;
        private VirtualizedRepeater lvTypes;

        public InspectionTypesView(Context context)
            : base(context, Resource.Layout.inspection_types_view)
        {
        }

        public override void OnLoadLayoutParts()
        {
            base.OnLoadLayoutParts();
            this.SetLayoutPart(ref navBar, Resource.Id.navBar);
            this.SetLayoutPart(ref etFilter, Resource.Id.etFilter);
            this.SetLayoutPart(ref lvTypes, Resource.Id.lvTypes);
            // The right nav button is hidden, and the left one closes the screen.
            navBar.btnRightButton.Visibility = ViewStates.Gone;
        }

        public override void OnSubscribeControlEvents()
        {
            base.OnSubscribeControlEvents();
            navBar.btnLeftButton.Click += (s, e) => Close();
            etFilter.TextChanged += (s, e) =>
            {
                // TextChanged can fire before a view model is attached, and the null check drops
                // those edits.
                if (ViewModel != null)
                    ViewModel.Filter = etFilter.Text;
            };
        }

        public override void OnSetupStaticContent()
        {
            base.OnSetupStaticContent();
            if (ViewModel == null)
                return;
            SetText(etFilter, ViewModel.Filter);
            // The cast assumes that Types is an IList, and the same cast is repeated on each Types
            // change.
            lvTypes.ItemsSource = (IList)ViewModel.Types;
        }

        protected override void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnViewModelPropertyChanged(sender, e);
            if (e.PropertyName == nameof(InspectionTypesViewModel.Types))
                lvTypes.ItemsSource = (IList)ViewModel.Types;
        }
    }
}
