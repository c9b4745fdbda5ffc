/*
 * Manages the media cleanup frequency list and a clear-now button. A tap on a row sets
 * SelectedFrequency, the button calls ClearData, and a loading panel follows the view model's
 * IsProcessing flag. CleaningCompleted is attached and detached in the paired model event hooks
 * and shows a short toast each time it is raised.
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
using WellaVik.UiController.ViewModels.Base;
using WellaVik.UiController.ViewModels.Main.Settings;

namespace WellaVik.AndroidUI.Views.ToolsAndSetings.Settings
{
    /// <summary>
    /// How often media files are cleared (a tap selects), and clearing them now.
    /// </summary>
    public class StorageSettingsView : ScreenBase<StorageSettingsViewModel>
    {
        private CmNavBarTextTitleText navBar;
        private VirtualizedRepeater lvItems;
        private Button btnClearData;
        /// <summary>
        /// Kept between calls so ShowProcessing can hide the panel that an earlier Show stored
        /// here.
        /// </summary>
        private LoadingPanel vwLoadingPanel;

        public StorageSettingsView(Context context)
            : base(context, Resource.Layout.storage_settings_view)
        {
        }

        public override void OnLoadLayoutParts()
        {
            base.OnLoadLayoutParts();
            SetLayoutPart(ref navBar, Resource.Id.navBar);
            SetLayoutPart(ref lvItems, Resource.Id.lvItems);
            SetLayoutPart(ref btnClearData, Resource.Id.btnClearData);
        }

        public override void OnSubscribeControlEvents()
        {
            base.OnSubscribeControlEvents();
            navBar.btnLeftButton.Click += (s, e) => Close();
            btnClearData.Click += (s, e) => ViewModel.ClearData();
            lvItems.ItemTouchEvent += (s, e) =>
            {
                if (e.OriginalEventArgs.Event.Action == MotionEventActions.Up)
                    ViewModel.SelectedFrequency = (ValuableSelectableItemModel<int>)((ItemTemplateBase<SelectableItemModel>)e.SenderItemView).Model;
            };
        }

        public override void OnSetupStaticContent()
        {
            base.OnSetupStaticContent();
            if (ViewModel == null)
                return;
            lvItems.ItemsSource = (IList)ViewModel.Items;
            // Applies IsProcessing once at setup; later changes arrive through
            // OnViewModelPropertyChanged.
            ShowProcessing();
        }

        public override void OnSubscribeModelEvents()
        {
            base.OnSubscribeModelEvents();
            if (ViewModel != null)
                ViewModel.CleaningCompleted += ViewModel_CleaningCompleted;
        }

        public override void OnUnsubscribeModelEvents()
        {
            base.OnUnsubscribeModelEvents();
            if (ViewModel != null)
                ViewModel.CleaningCompleted -= ViewModel_CleaningCompleted;
        }

        protected override void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnViewModelPropertyChanged(sender, e);
            if (e.PropertyName == nameof(StorageSettingsViewModel.IsProcessing))
                ShowProcessing();
        }

        private void ShowProcessing()
        {
            if (ViewModel.IsProcessing)
                LoadingPanel.Show(this, ref vwLoadingPanel);
            else
                LoadingPanel.Hide(vwLoadingPanel, false);
        }

        private void ViewModel_CleaningCompleted(object sender, EventArgs e)
        {
            // The text is fixed and the toast uses the screen's Context; one toast appears per
            // CleaningCompleted event.
            Toast.MakeText(Context, "Media files cleared", ToastLength.Short).Show();
        }
    }
}
