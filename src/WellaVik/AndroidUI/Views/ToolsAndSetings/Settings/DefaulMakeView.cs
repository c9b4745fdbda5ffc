/*
 * Lets the user pick a default vehicle make from a filterable list. Typing in the filter field
 * sets ViewModel.Filter. When the view model then reports a FilteredItems change,
 * OnViewModelPropertyChanged rebinds the repeater to the new collection. A finished touch on a row
 * sets SelectedMake from that row's model.
 */
using System.Collections;
using System.ComponentModel;
using Android.Content;
using Android.Views;
using Android.Widget;
using App3.Controls.ContentControls;
using App3.Controls.NavBars;
using WellaVik.AndroidUI.Controls.Virtualized;
using WellaVik.AndroidUI.Views.FastTransitionRefactoring;
using WellaVik.UiController.ViewModels.Base;
using WellaVik.UiController.ViewModels.Main.Settings;

namespace WellaVik.AndroidUI.Views.ToolsAndSetings.Settings
{
    /// <summary>
    /// The default vehicle make: the makes the filter lets through; a tap selects one.
    /// </summary>
    public class DefaulMakeView : ScreenBase<DefaulMakeViewModel>
    {
        private CmNavBarTextTitleText navBar;
        private EditText etFilter;
        private VirtualizedRepeater lvItems;

        public DefaulMakeView(Context context)
            : base(context, Resource.Layout.default_make_view)
        {
        }

        public override void OnLoadLayoutParts()
        {
            base.OnLoadLayoutParts();
            SetLayoutPart(ref navBar, Resource.Id.navBar);
            SetLayoutPart(ref etFilter, Resource.Id.etFilter);
            SetLayoutPart(ref lvItems, Resource.Id.lvItems);
        }

        public override void OnSubscribeControlEvents()
        {
            base.OnSubscribeControlEvents();
            navBar.btnLeftButton.Click += (s, e) => Close();
            // Every keystroke, deletions included, sends the whole current text as the filter.
            etFilter.TextChanged += (s, e) => ViewModel.Filter = etFilter.Text;
            lvItems.ItemTouchEvent += (s, e) =>
            {
                // Acts only on the Up action, so one tap sets the selection once rather than on
                // each down or move event. The cast throws if a row template is not an
                // ItemTemplateBase<SelectableItemModel>.
                if (e.OriginalEventArgs.Event.Action == MotionEventActions.Up)
                    ViewModel.SelectedMake = ((ItemTemplateBase<SelectableItemModel>)e.SenderItemView).Model;
            };
        }

        public override void OnSetupStaticContent()
        {
            base.OnSetupStaticContent();
            if (ViewModel == null)
                return;
            etFilter.Text = ViewModel.Filter;
            lvItems.ItemsSource = (IList)ViewModel.FilteredItems;
        }

        protected override void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnViewModelPropertyChanged(sender, e);
            if (e.PropertyName == nameof(DefaulMakeViewModel.FilteredItems))
                lvItems.ItemsSource = (IList)ViewModel.FilteredItems;
        }
    }
}
