/*
 * Edits three default priorities (full inspection, single item and unselected items), each shown
 * as a row captioned with its current priority. Tapping a row calls Pick, which opens a select
 * popup listing the four priorities with the current one marked. Choosing one writes it through
 * the row's setter and updates the row caption. The popup is kept in _PriorityPopup so that back
 * can close it before the screen, and each Pick discards the previous popup first.
 */
using System;
using System.ComponentModel;
using System.Linq;
using Android.Content;
using App3.Controls.NavBars;
using OrmTest;
using WellaVik.Android.Common.Controls.RowButtons;
using WellaVik.AndroidUI.Controls.Popups;
using WellaVik.AndroidUI.Views.Inspection;
using WellaVik.AndroidUI.Views.FastTransitionRefactoring;
using WellaVik.UiController.ViewModels.Base;
using WellaVik.UiController.ViewModels.Main.Settings;

namespace WellaVik.AndroidUI.Views.ToolsAndSetings.Settings
{
    /// <summary>
    /// The default priorities; a row's tap offers the priorities to pick from.
    /// </summary>
    public class PrioritySettingsView : ScreenBase<PrioritySettingsViewModel>
    {
        /// <summary>
        /// Fixed order of the popup entries; a priority left out here cannot be picked on this
        /// screen.
        /// </summary>
        private static readonly InspectionItemPriority[] _Priorities =
        {
            InspectionItemPriority.Red, InspectionItemPriority.Yellow, InspectionItemPriority.Green, InspectionItemPriority.Other
        };

        private CmNavBarTextTitleText navBar;
        private CmRowButtonCounterTitleNecessityArrow btnFullInspection;
        private CmRowButtonCounterTitleNecessityArrow btnSingleItem;
        private CmRowButtonCounterTitleNecessityArrow btnUnselectedItems;
        private CmSelectItemPopup _PriorityPopup;

        public PrioritySettingsView(Context context)
            : base(context, Resource.Layout.priority_settings_view)
        {
        }

        public override void OnLoadLayoutParts()
        {
            base.OnLoadLayoutParts();
            SetLayoutPart(ref navBar, Resource.Id.navBar);
            SetLayoutPart(ref btnFullInspection, Resource.Id.btnFullInspection);
            SetLayoutPart(ref btnSingleItem, Resource.Id.btnSingleItem);
            SetLayoutPart(ref btnUnselectedItems, Resource.Id.btnUnselectedItems);
        }

        public override void OnSubscribeControlEvents()
        {
            base.OnSubscribeControlEvents();
            navBar.btnLeftButton.Click += (s, e) => Close();
            // The current value is read at click time, and the setter lambda writes the chosen
            // value back to the matching view model property.
            btnFullInspection.Click += (s, e) => Pick(btnFullInspection, ViewModel.DefaultPriorityForFullInspection, x => ViewModel.DefaultPriorityForFullInspection = x);
            btnSingleItem.Click += (s, e) => Pick(btnSingleItem, ViewModel.DefaultPriorityForSingleItem, x => ViewModel.DefaultPriorityForSingleItem = x);
            btnUnselectedItems.Click += (s, e) => Pick(btnUnselectedItems, ViewModel.DefaultPriorityForUnselectedItems, x => ViewModel.DefaultPriorityForUnselectedItems = x);
        }

        public override void OnSetupStaticContent()
        {
            base.OnSetupStaticContent();
            if (ViewModel == null)
                return;
            btnFullInspection.SelectedCaption = InspectionItemTemplate.Caption(ViewModel.DefaultPriorityForFullInspection);
            btnSingleItem.SelectedCaption = InspectionItemTemplate.Caption(ViewModel.DefaultPriorityForSingleItem);
            btnUnselectedItems.SelectedCaption = InspectionItemTemplate.Caption(ViewModel.DefaultPriorityForUnselectedItems);
        }

        /// <summary>
        /// Back closes an open priority list first.
        /// </summary>
        public override void OnBackPressed(CancelEventArgs e)
        {
            // Consumes the back press while a popup is open. Cancelling the popup and setting
            // e.Cancel keeps the base handler from closing the screen, so a second back is needed
            // to leave.
            if (_PriorityPopup != null && _PriorityPopup.IsShown)
            {
                _PriorityPopup.Cancel(false);
                e.Cancel = true;
                return;
            }

            base.OnBackPressed(e);
        }

        private void Pick(CmRowButtonCounterTitleNecessityArrow row, InspectionItemPriority current, Action<InspectionItemPriority> set)
        {
            // Builds fresh items on every open; with current Yellow, only the Yellow entry gets
            // IsSelected true.
            var items = _Priorities.Select(x => new ValuableSelectableItemModel<InspectionItemPriority>(InspectionItemTemplate.Caption(x), x) { IsSelected = x == current }).ToList();
            // Removes any earlier popup from its parent and clears the field, so Show starts from
            // null and stores the new popup through ref.
            _PriorityPopup?.RemoveFromSuperview();
            _PriorityPopup = null;
            CmSelectItemPopup.Show(this, ref _PriorityPopup, row.Caption, items, onPopupClosed: (s, e) =>
            {
                // Only an item of the expected type changes anything; otherwise the setting and
                // the row caption stay as they were.
                if (e.SelectedItem is ValuableSelectableItemModel<InspectionItemPriority> picked)
                {
                    set(picked.Value);
                    row.SelectedCaption = picked.Caption;
                }
            });
        }
    }
}
