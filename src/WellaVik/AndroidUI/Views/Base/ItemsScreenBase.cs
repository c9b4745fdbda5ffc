/*
 * Provides two base classes for list screens, each binding a VirtualizedRepeater to the view model
 * and redrawing when the view model raises a property change. The one-parameter ItemsScreenBase
 * gets its rows from the abstract Items and leaves taps, buttons and other state to overrides:
 * UpdateViews runs after setup and after every change. The three-parameter ItemsScreenBase takes
 * the rows from an ItemsViewModelBase and shows or hides a loading panel as IsLoading changes. The
 * framework calls the overrides in this order: layout parts are loaded, control events are
 * subscribed, then static content is set up. ItemTapExtensions turns raw row touches into tap
 * callbacks.
 */
using System;
using System.Collections;
using System.ComponentModel;
using Android.Content;
using Android.Views;
using Android.Widget;
using App3.Controls.ContentControls;
using App3.Controls.NavBars;
using WellaVik.AndroidUI.Controls;
using WellaVik.AndroidUI.Controls.Virtualized;
using WellaVik.AndroidUI.Views.FastTransitionRefactoring;
using WellaVik.UiController.Models.Base;
using WellaVik.UiController.ViewModels.Base;

namespace WellaVik.AndroidUI.Views.Base
{
    /// <summary>
    /// A screen listing its view model's items: a nav bar (Back, the title, an optional right
    /// button), a subtitle, an optional action button, a wait text and the rows. Subclasses say what
    /// a tapped row and the buttons do and show the view model's state in UpdateViews.
    /// </summary>
    public abstract class ItemsScreenBase<TViewModel> : ScreenBase<TViewModel> where TViewModel : class
    {
        /// <summary>
        /// These parts are found in OnLoadLayoutParts and used by every later step, so none of them
        /// can be touched before the layout is loaded.
        /// </summary>
        protected CmNavBarTextTitleText navBar;
        protected TextView lblSubtitle;
        protected TextView lblPleaseWait;
        protected Button btnAction;
        protected VirtualizedRepeater lvItems;

        protected ItemsScreenBase(Context context)
            : base(context, Resource.Layout.items_screen)
        {
        }

        protected abstract string Title { get; }

        protected abstract IList Items { get; }

        protected virtual void OnItemTapped(object item, int index)
        {
        }

        protected virtual void OnRightButton()
        {
        }

        protected virtual void OnAction()
        {
        }

        /// <summary>
        /// Shows the view model's state (all but the rows); called on setup and on every change.
        /// </summary>
        protected virtual void UpdateViews()
        {
        }

        public override void OnLoadLayoutParts()
        {
            base.OnLoadLayoutParts();
            this.SetLayoutPart(ref navBar, Resource.Id.navBar);
            this.SetLayoutPart(ref lblSubtitle, Resource.Id.lblSubtitle);
            this.SetLayoutPart(ref lblPleaseWait, Resource.Id.lblPleaseWait);
            this.SetLayoutPart(ref btnAction, Resource.Id.btnAction);
            this.SetLayoutPart(ref lvItems, Resource.Id.lvItems);
            // The title is read once, when the layout loads, so a Title that changes later is not
            // shown.
            navBar.FindViewById<TextView>(Resource.Id.lblTitle).Text = Title;
            // The right button stays hidden until a subclass calls SetRightButton with a non-empty
            // caption.
            navBar.btnRightButton.Visibility = ViewStates.Gone;
        }

        public override void OnSubscribeControlEvents()
        {
            base.OnSubscribeControlEvents();
            navBar.btnLeftButton.Click += (s, e) => Close();
            navBar.btnRightButton.Click += (s, e) => OnRightButton();
            btnAction.Click += (s, e) => OnAction();
            // Every tap goes through ItemTapExtensions, so OnItemTapped gets the row's DataContext
            // and index rather than the row view.
            lvItems.OnItemTapped(OnItemTapped);
        }

        public override void OnSetupStaticContent()
        {
            base.OnSetupStaticContent();
            // Without a view model the list gets no source and UpdateViews is not called, so
            // overrides of UpdateViews can assume ViewModel is set when called from here.
            if (ViewModel == null)
                return;
            lvItems.ItemsSource = Items;
            UpdateViews();
        }

        protected override void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnViewModelPropertyChanged(sender, e);
            // The source is set again only when the Items list itself is replaced. Every property
            // change, this one included, still ends in UpdateViews.
            if (e.PropertyName == "Items")
                lvItems.ItemsSource = Items;
            UpdateViews();
        }

        protected void SetRightButton(string caption, bool enabled = true)
        {
            navBar.btnRightButton.Text = caption;
            navBar.btnRightButton.Enabled = enabled;
            // A null or empty caption hides the button. For example, SetRightButton("") removes
            // it, and SetRightButton("Save", false) shows it greyed out.
            navBar.btnRightButton.Visibility = string.IsNullOrEmpty(caption) ? ViewStates.Gone : ViewStates.Visible;
        }

        protected static void Show(View view, bool visible)
        {
            view.Visibility = visible ? ViewStates.Visible : ViewStates.Gone;
        }
    }

    public static class ItemTapExtensions
    {
        /// <summary>
        /// Calls the action with the model and index of each row of the list that is tapped (touch up).
        /// </summary>
        public static void OnItemTapped(this VirtualizedRepeater list, Action<object, int> action)
        {
            list.ItemTouchEvent += (s, e) =>
            {
                // Only the touch-up action counts, so a press and drag on a row calls the action
                // once, at release. Each row view must be a CustomControlBase, or the cast throws.
                if (e.OriginalEventArgs.Event.Action == MotionEventActions.Up)
                    action(((CustomControlBase)e.SenderItemView).DataContext, e.SenderItemView.Index);
            };
        }
    }

    /// <summary>
    /// A list screen of an ItemsViewModelBase: its items in lvItems (each in the row template of its
    /// type), the loading panel while they load, and the nav bar's back button where the layout has one.
    /// </summary>
    public abstract class ItemsScreenBase<TViewModel, TDataContract, TItemModel> : ScreenBase<TViewModel>
        where TViewModel : ItemsViewModelBase<TDataContract, TItemModel>
        where TDataContract : class
        where TItemModel : ModelBase
    {
        private CmNavBarTextTitleText navBar;
        private VirtualizedRepeater lvItems;
        private RelativeLayout rlRoot;
        private LoadingPanel vwLoadingPanel;

        protected ItemsScreenBase(Context context, int layoutId)
            : base(context, layoutId)
        {
        }

        public override void OnLoadLayoutParts()
        {
            base.OnLoadLayoutParts();
            // Layouts built for this class need an rlRoot, which ShowLoading uses as the parent of
            // the loading panel.
            this.SetLayoutPart(ref navBar, Resource.Id.navBar);
            this.SetLayoutPart(ref lvItems, Resource.Id.lvItems);
            this.SetLayoutPart(ref rlRoot, Resource.Id.rlRoot);
        }

        public override void OnDestroyLayoutParts()
        {
            base.OnDestroyLayoutParts();
            this.DestroyLayoutPart(ref navBar);
            this.DestroyLayoutPart(ref lvItems);
            this.DestroyLayoutPart(ref rlRoot);
        }

        public override void OnSubscribeControlEvents()
        {
            base.OnSubscribeControlEvents();
            // The nav bar may be missing from a given layout, and the back handler is attached
            // only where it exists.
            if (navBar != null)
                navBar.btnLeftButton.Click += BtnBack_Click;
        }

        public override void OnUnsubscribeControlEvents()
        {
            base.OnUnsubscribeControlEvents();
            if (navBar != null)
                navBar.btnLeftButton.Click -= BtnBack_Click;
        }

        public override void OnSetupStaticContent()
        {
            base.OnSetupStaticContent();
            if (ViewModel == null)
                return;
            // The view model's Items must also implement IList, or this cast throws.
            lvItems.ItemsSource = (IList)ViewModel.Items;
            // The loading state is applied right away, so a view model that is already loading
            // shows the panel at once.
            ShowLoading();
        }

        protected override void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnViewModelPropertyChanged(sender, e);
            // nameof yields the plain names "Items" and "IsLoading". Other properties change
            // nothing on this screen.
            if (e.PropertyName == nameof(ViewModel.Items))
                lvItems.ItemsSource = (IList)ViewModel.Items;
            else if (e.PropertyName == nameof(ViewModel.IsLoading))
                ShowLoading();
        }

        private void ShowLoading()
        {
            // Show receives the field by ref, so the panel it places in rlRoot is kept in
            // vwLoadingPanel, and a later Hide acts on that same panel.
            if (ViewModel.IsLoading)
                LoadingPanel.Show(rlRoot, ref vwLoadingPanel);
            else
                LoadingPanel.Hide(vwLoadingPanel);
        }

        private void BtnBack_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
