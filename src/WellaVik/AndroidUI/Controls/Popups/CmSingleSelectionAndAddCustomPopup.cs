/*
 * Shows a list chooser over the screen, backed by a SingleSelectionAndAddCustomViewModel. Each
 * keystroke in the filter box is pushed into the view model, and the list, the empty-list text and
 * the add button are redrawn from it. Tapping an item, or the add button, stores the chosen
 * SelectableItemModel, sets Result to Success and hides the popup. Hiding raises PopupClosed
 * carrying that item. Because the popup is built as not modal, a tap outside the panel cancels it.
 */
using System;
using Android.Content;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using WellaVik.AndroidUI.Controls.Virtualized;
using WellaVik.UiController.ViewModels.Base;
using WellaVik.UiController.ViewModels.Other;

namespace WellaVik.AndroidUI.Controls.Popups
{
    /// <summary>
    /// Picks one item of the view model's list, narrowed by the typed filter, or adds the typed text
    /// as a custom item; the closed event carries the picked SelectableItemModel.
    /// </summary>
    public class CmSingleSelectionAndAddCustomPopup : CmPopupBase
    {
        private readonly SingleSelectionAndAddCustomViewModel _ViewModel;
        private EditText etFilter;
        private Button btnAdd;
        private VirtualizedRepeater vrItems;
        private TextView tvNoItemsInfo;
        private SelectableItemModel _SelectedItem;

        public CmSingleSelectionAndAddCustomPopup(Context context, IAttributeSet attrs, string title, string hint, SingleSelectionAndAddCustomViewModel viewModel, InputTypes inputType)
            : base(context, attrs, false, Resource.Layout.cm_single_selection_and_add_custom_popup, title)
        {
            _ViewModel = viewModel;
            etFilter = FindViewById<EditText>(Resource.Id.etFilter);
            btnAdd = FindViewById<Button>(Resource.Id.btnAdd);
            vrItems = FindViewById<VirtualizedRepeater>(Resource.Id.vr_items);
            tvNoItemsInfo = FindViewById<TextView>(Resource.Id.no_items_info_tv);

            etFilter.Hint = hint;
            etFilter.InputType = inputType;
            etFilter.TextChanged += (s, e) =>
            {
                _ViewModel.Filter = etFilter.Text;
                ShowItems();
            };

            // The add button closes with the view model's SelectedItem rather than with anything
            // read from the list here.
            btnAdd.Click += (s, e) => Close(_ViewModel.SelectedItem);
            vrItems.ItemTouchEvent += (s, e) =>
            {
                // Only the Up event of a touch picks an item; down and move events pass without
                // closing. The item view's Index maps back into ItemsSource.
                if (e.OriginalEventArgs.Event.Action == MotionEventActions.Up)
                {
                    Close((SelectableItemModel)vrItems.ItemsSource[e.SenderItemView.Index]);
                }
            };

            // Draws the unfiltered state once, before any text is typed.
            ShowItems();
        }

        public static void Show(ViewGroup parentRoot, ref CmSingleSelectionAndAddCustomPopup targetField, string title, string hint, SingleSelectionAndAddCustomViewModel viewModel, EventHandler<PopupClosedEventArgs> onPopupClosed, InputTypes inputType)
        {
            // The title, hint, view model, input type and handler are used only when the instance
            // is created. Later calls reuse the first instance with all of them unchanged.
            if (targetField == null)
            {
                targetField = new CmSingleSelectionAndAddCustomPopup(parentRoot.Context, null, title, hint, viewModel, inputType);
                targetField.PopupClosed = onPopupClosed;
            }

            // A call while the popup is already shown does nothing.
            if (targetField.IsVisible)
            {
                return;
            }

            targetField.Show(parentRoot);
        }

        protected override PopupClosedEventArgs CreatePopupClosedEventArgs()
        {
            var args = base.CreatePopupClosedEventArgs();
            // A cancel does not clear this field, so after an earlier pick a cancelled close still
            // carries that item; Result tells the two cases apart.
            args.SelectedItem = _SelectedItem;
            return args;
        }

        private void ShowItems()
        {
            vrItems.ItemsSource = _ViewModel.FilteredItems;
            tvNoItemsInfo.Text = _ViewModel.NoItemsInfo;
            // The empty-list text shows only while the view model reports no items for the current
            // filter.
            tvNoItemsInfo.Visibility = _ViewModel.HasItems ? ViewStates.Gone : ViewStates.Visible;
            btnAdd.Visibility = _ViewModel.IsAddVisble ? ViewStates.Visible : ViewStates.Gone;
            btnAdd.Enabled = _ViewModel.IsAddEnabled;
        }

        private void Close(SelectableItemModel selectedItem)
        {
            _SelectedItem = selectedItem;
            Result = PopupResult.Success;
            // Result is set before hiding because Hide raises PopupClosed, whose args are built
            // from the current Result and the stored item.
            Hide(false);
        }
    }
}
