/*
 * Keeps the checklist screen in step with its InspectionViewModel. Taps on the nav bar, template
 * button, counter buttons and system rows go to the view model. Changes from its counters section
 * and bottom panel come back through OnViewModelPropertyChanged. That handler rebinds a list only
 * when FilteredItems or Systems is named, and always redraws the labels and counters through
 * UpdateViews. Nothing is bound until the view model has an inspection. Every handler reads the
 * fields found in OnLoadLayoutParts, so that lookup must run before any of them.
 */
using System.Collections;
using System.ComponentModel;
using Android.Content;
using Android.Views;
using Android.Widget;
using App3.Controls.NavBars;
using OrmTest;
using WellaVik.AndroidUI.Controls.Virtualized;
using WellaVik.AndroidUI.Views.Base;
using WellaVik.AndroidUI.Views.FastTransitionRefactoring;

namespace WellaVik.AndroidUI.Views.Inspection.Checklist
{
    /// <summary>
    /// The checklist of an inspection (the Jobs tab shows the edited one's): the selected template,
    /// the counters by priority (each a filter to toggle), the items passing the filter and the
    /// systems, whose types a tap opens; Search opens all types.
    /// </summary>
    public class InspectionView : ScreenBase<InspectionViewModel>
    {
        /// <summary>
        /// Its left button is hidden, and its right button opens the search.
        /// </summary>
        private CmNavBarTextTitleText navBar;
        private Button btnTemplate;
        private TextView lblTemplateLoading;
        private LinearLayout llCounters;
        private Button btnRed;
        private Button btnYellow;
        private Button btnGreen;
        private VirtualizedRepeater lvItems;
        private VirtualizedRepeater lvSystems;
        private TextView lblLegend;

        public InspectionView(Context context)
            : base(context, Resource.Layout.inspection_view)
        {
        }

        public override void OnLoadLayoutParts()
        {
            base.OnLoadLayoutParts();
            // Each field is matched to its view by resource id; UpdateViews and the click handlers
            // dereference these fields, so a missing id shows up there as a null.
            this.SetLayoutPart(ref navBar, Resource.Id.navBar);
            this.SetLayoutPart(ref btnTemplate, Resource.Id.btnTemplate);
            this.SetLayoutPart(ref lblTemplateLoading, Resource.Id.lblTemplateLoading);
            this.SetLayoutPart(ref llCounters, Resource.Id.llCounters);
            this.SetLayoutPart(ref btnRed, Resource.Id.btnRed);
            this.SetLayoutPart(ref btnYellow, Resource.Id.btnYellow);
            this.SetLayoutPart(ref btnGreen, Resource.Id.btnGreen);
            this.SetLayoutPart(ref lvItems, Resource.Id.lvItems);
            this.SetLayoutPart(ref lvSystems, Resource.Id.lvSystems);
            this.SetLayoutPart(ref lblLegend, Resource.Id.lblLegend);
            // Only the right nav-bar button stays visible on this screen.
            navBar.btnLeftButton.Visibility = ViewStates.Gone;
        }

        public override void OnSubscribeControlEvents()
        {
            base.OnSubscribeControlEvents();
            navBar.btnRightButton.Click += (s, e) => ViewModel.ShowSearch();
            btnTemplate.Click += (s, e) => ViewModel.ChooseInspectionFormTemplate();
            // The tap only flips the filter flag. The button's selected look changes when the
            // section's PropertyChanged reaches UpdateViews, not here.
            btnRed.Click += (s, e) => ViewModel.CountersSection.ShowRed = !ViewModel.CountersSection.ShowRed;
            btnYellow.Click += (s, e) => ViewModel.CountersSection.ShowYellow = !ViewModel.CountersSection.ShowYellow;
            btnGreen.Click += (s, e) => ViewModel.CountersSection.ShowGreen = !ViewModel.CountersSection.ShowGreen;
            // Rows come from Systems, so each tapped item is cast to InspectionSystemModel.
            lvSystems.OnItemTapped((item, index) => ViewModel.ShowSystem((InspectionSystemModel)item));
        }

        public override void OnSubscribeModelEvents()
        {
            base.OnSubscribeModelEvents();
            if (ViewModel == null)
                return;
            // Removing the handler before adding it keeps a repeated subscribe from attaching it
            // twice. The same handler serves both the counters section and the bottom panel.
            ViewModel.CountersSection.PropertyChanged -= OnViewModelPropertyChanged;
            ViewModel.CountersSection.PropertyChanged += OnViewModelPropertyChanged;
            ViewModel.BottomPanel.PropertyChanged -= OnViewModelPropertyChanged;
            ViewModel.BottomPanel.PropertyChanged += OnViewModelPropertyChanged;
        }

        public override void OnUnsubscribeModelEvents()
        {
            base.OnUnsubscribeModelEvents();
            if (ViewModel == null)
                return;
            ViewModel.CountersSection.PropertyChanged -= OnViewModelPropertyChanged;
            ViewModel.BottomPanel.PropertyChanged -= OnViewModelPropertyChanged;
        }

        public override void OnSetupStaticContent()
        {
            base.OnSetupStaticContent();
            // Without an inspection both lists stay unbound and the labels keep their layout
            // defaults.
            if (ViewModel == null || ViewModel.Inspection == null)
                return;
            // The repeaters take a non-generic IList, so these collections must implement it;
            // otherwise the cast throws.
            lvItems.ItemsSource = (IList)ViewModel.FilteredItems;
            lvSystems.ItemsSource = (IList)ViewModel.Systems;
            UpdateViews();
        }

        /// <summary>
        /// The model reads the selected template last on show, and tells no change of it then.
        /// </summary>
        public override void CallModelOnShow()
        {
            base.CallModelOnShow();
            // LayoutView is checked because the fields are null until the layout is loaded. On
            // show, the template name is read again even though no change was reported.
            if (LayoutView != null && ViewModel?.Inspection != null)
                UpdateViews();
        }

        protected override void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnViewModelPropertyChanged(sender, e);
            // Only these two names replace a list's source; every other property, from either
            // source, leaves the lists as they are.
            if (e.PropertyName == nameof(InspectionViewModel.FilteredItems))
                lvItems.ItemsSource = (IList)ViewModel.FilteredItems;
            else if (e.PropertyName == nameof(InspectionViewModel.Systems))
                lvSystems.ItemsSource = (IList)ViewModel.Systems;
            UpdateViews();
        }

        /// <summary>
        /// Reads everything from the counters section and the bottom panel, so a redraw needs no
        /// event payload. For example, an empty template name shows "Choose a template", and
        /// RedItemsCount 3 with ShowRed true gives a selected "Red 3".
        /// </summary>
        private void UpdateViews()
        {
            var counters = ViewModel.CountersSection;
            var panel = ViewModel.BottomPanel;
            btnTemplate.Text = string.IsNullOrEmpty(panel.SelectedInspectionFormTemplateName) ? "Choose a template" : panel.SelectedInspectionFormTemplateName;
            lblTemplateLoading.Visibility = panel.IsTemplateLoading ? ViewStates.Visible : ViewStates.Gone;
            // The legend shows when either legend flag is set, and hides only when both are false.
            lblLegend.Visibility = panel.ShowFullInspectionLegend || panel.ShowSingleItemLegend ? ViewStates.Visible : ViewStates.Gone;
            llCounters.Visibility = counters.ShowCounters ? ViewStates.Visible : ViewStates.Gone;
            btnRed.Text = "Red " + counters.RedItemsCount;
            btnRed.Selected = counters.ShowRed;
            btnYellow.Text = "Yellow " + counters.YellowItemsCount;
            btnYellow.Selected = counters.ShowYellow;
            btnGreen.Text = "Green " + counters.GreenItemsCount;
            btnGreen.Selected = counters.ShowGreen;
        }
    }
}
