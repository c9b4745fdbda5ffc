/*
 * Shows a screen of GoPro camera settings: a virtualized list bound to the view model's Items and
 * a loading overlay tied to its IsLoading flag. Layout parts are looked up after the base layout
 * loads and released on destroy, and touch handlers are attached to the nav bar buttons. Starting
 * values are pushed in OnSetupStaticContent and later changes arrive through view model property
 * notifications, so both paths set the same two bindings. A nav bar button press preloads the
 * previous screen, and its release closes this one.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using App3.Controls.NavBars;
using WellaVik.Android.Common;
using WellaVik.AndroidUI.Controls;
using WellaVik.AndroidUI.Controls.Virtualized;
using WellaVik.AndroidUI.Views.FastTransitionRefactoring;
using WellaVik.Common.Ioc;
using WellaVik.UiController.ViewModels.Main;
using WellaVik.UiController.ViewModels.Main.Settings.GoPro;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace WellaVik.AndroidUI.Views.ToolsAndSetings.Settings.GoPro
{
    public class GoProCamSettingsView : ScreenBase<GoProCamSettingsViewModel>
    {

        private CmNavBarTextTitleText navBar;
        private VirtualizedRepeater lvItems;
        private RelativeLayout rlRoot;
        /// <summary>
        /// Not looked up from the layout; it is passed by ref to LoadingPanel.Show and reads as
        /// hidden while still null.
        /// </summary>
        private LoadingPanel vwLoadingPanel;
        public GoProCamSettingsView(Context context)
            : base(context, Resource.Layout.GoProCamSettingsView)
        {
        }

        public bool IsLoadingPanelShown
        {
            get
            {
                // A panel that was never created counts as hidden, so reading this before the
                // first Show returns false instead of dereferencing null.
                return vwLoadingPanel == null ? false : vwLoadingPanel.IsVisible;
            }

            set
            {
                if (value)
                    LoadingPanel.Show(this, ref vwLoadingPanel);
                else
                    LoadingPanel.Hide(vwLoadingPanel, false);
            }
        }

        public override void OnLoadLayoutParts()
        {
            base.OnLoadLayoutParts();
            this.SetLayoutPart(ref navBar, Resource.Id.navBar);
            this.SetLayoutPart(ref navBar, Resource.Id.navBar);
            this.SetLayoutPart(ref lvItems, Resource.Id.lvItems);
            this.SetLayoutPart(ref rlRoot, Resource.Id.rlRoot);
        }

        public override void OnDestroyLayoutParts()
        {
            base.OnDestroyLayoutParts();
            this.DestroyLayoutPart(ref navBar);
            this.DestroyLayoutPart(ref navBar);
            this.DestroyLayoutPart(ref lvItems);
            this.DestroyLayoutPart(ref rlRoot);
        }

        public override void OnSubscribeControlEvents()
        {
            base.OnSubscribeControlEvents();
            this.navBar.btnLeftButton.Touch += btnBack_Touch;
            this.navBar.btnRightButton.Touch += btnBack_Touch;
        }
        private void btnBack_Touch(object sender, View.TouchEventArgs e)
        {
            // Down starts preloading the previous screen so it is ready on release, Up closes this
            // screen, and Cancel drops the preload started for that button.
            if (e.Event.Action == MotionEventActions.Down)
            {
                ((HostActivity)Context).ScreenStack.PreloadPreviousScreen(this, (Button)sender, null, ShowScreenFlags.GoBack);
            }
            else if (e.Event.Action == MotionEventActions.Up)
            {
                ((HostActivity)Context).ScreenStack.CloseCurrentScreen(this);
            }
            else if (e.Event.Action == MotionEventActions.Cancel)
            {
                IocHelper.Get<ScreenManager>().CancelPreload((Button)sender);
            }
        }
        protected override void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnViewModelPropertyChanged(sender, e);

            if (e.PropertyName == "Items")
            {
                // A replaced Items collection is rebound here, cast to the non-generic IList the
                // repeater takes.
                this.lvItems.ItemsSource = (IList)ViewModel.Items;
            }
            else if (e.PropertyName == "IsLoading")
            {
                this.IsLoadingPanelShown = ViewModel.IsLoading;
            }
        }
        public override void OnSetupStaticContent()
        {
            base.OnSetupStaticContent();
            // Without a view model there is nothing to bind, so the list and overlay are left
            // untouched.
            if (ViewModel == null)
                return;
            this.lvItems.ItemsSource = (IList)ViewModel.Items;
            IsLoadingPanelShown = ViewModel.IsLoading;
        }
    }
}
