/*
 * Shows a popup that lists items for the user to pick from, and reports the pick when the popup
 * closes. The constructor shows either the item list or a no-items message. For editable lists it
 * attaches a tap handler that either toggles selection in place or records the tapped index and
 * hides the popup. The static Show keeps one popup per caller-held field and afterwards just
 * reshows it.
 */
using System;
using System.Collections;
using System.Linq;
using App3.Controls.ContentControls;
using WellaVik.AndroidUI.Controls.Virtualized;
using WellaVik.UiController.ViewModels.Base;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using static Android.Views.ViewGroup;
using WellaVik.Common.Interfaces;
using Debug = System.Diagnostics.Debug;

namespace WellaVik.AndroidUI.Controls.Popups
{
    /// <summary>
    /// Carries the outcome of a closed popup; here a single-select tap sets SelectedItemIndex, and
    /// SelectedItem is filled from it when the args are built.
    /// </summary>
    public class PopupClosedEventArgs : EventArgs
    {
        public PopupResult Result { get; set; }
        public int? SelectedItemIndex { get; set; }
        public object SelectedItem { get; set; }
    }

	public class CmSelectItemPopup : CmPopupBase
	{
        private CustomScrollView svItemsContainer;
        private VirtualizedRepeater vrItems;
		private View llNoItemsInfoContainer;
		private TextView tvNoItemsInfo;

		public CmSelectItemPopup(Context context, IAttributeSet attr, bool isModal, string title, IList items, string noItemsInfo = null, bool readOnly = false) : 
            base(context, attr, isModal, Resource.Layout.cm_select_item_popup, title)
		{
			svItemsContainer = FindViewById<CustomScrollView>(Resource.Id.select_item_popup_scroll_view);
			llNoItemsInfoContainer = FindViewById<View>(Resource.Id.no_items_info_container);
            llPopup.OutlineProvider = new CmViewOutlineProvider { CornerRadius = 9 };
			
            // The outline alone only shapes the shadow; clipping makes content drawn inside
            // llPopup follow the rounded corners too.
            llPopup.ClipToOutline = true;
			
            // A null or empty list shows the noItemsInfo text in place of the scrollable list.
            if (items == null || items.Count == 0)
            {
                svItemsContainer.Visibility = ViewStates.Gone;
                llNoItemsInfoContainer.Visibility = ViewStates.Visible;
                tvNoItemsInfo = FindViewById<TextView>(Resource.Id.no_items_info_tv);
                tvNoItemsInfo.Text = noItemsInfo;
            }
            else
            {
                svItemsContainer.Visibility = ViewStates.Visible;
                llNoItemsInfoContainer.Visibility = ViewStates.Gone;
                vrItems = FindViewById<VirtualizedRepeater>(Resource.Id.vr_items);
                vrItems.ItemsSource = items;
                vrItems.readOnly = readOnly;

                // Read-only lists get no touch handler, so taps change nothing.
                if (!readOnly)
                {
                    vrItems.ItemTouchEvent += (sender, args) =>
                    {
                        // Acting only on Up counts one tap once, instead of also reacting to down
                        // and move events.
                        if (args.OriginalEventArgs.Event.Action == MotionEventActions.Up)
                        {
                            var itemView = (ItemTemplateBase<SelectableItemModel>)args.SenderItemView;
                            var view = (View)args.SenderItemView;

                            // IsMultiselect is read at tap time, so setting it after construction,
                            // as Show does, still takes effect.
                            if (IsMultiselect)
                            {
                                // Toggles IsSelected on the caller's own item object and rebinds
                                // the row so it redraws; the popup stays open, and items must
                                // implement ISelectable.
                                var i = itemView.Index;
                                var model = (ISelectable)items[i];
                                model.IsSelected = !model.IsSelected;
                                itemView.OnSetDataModel(model);
                            }
                            else
                            {
                                // Records the tapped index and closes at once.
                                Result = PopupResult.Success;
                                SelectedItemIndex = itemView.Index;
                                Hide(false);
                            }
                        }
                    };
                }
            }
		}

        protected SelectableItemModel SelectedItem { get; set; }

        public bool IsMultiselect { get; set; }

        public IList ItemsSource
        {
            get
            {
                return vrItems.ItemsSource;
            }

            set
            {
                vrItems.ItemsSource = value;
            }
        }

        /// <summary>
        /// Builds a non-modal popup into targetField only when it is null; later calls reuse it,
        /// ignoring new title, items, handler and flags, and do nothing while it is visible.
        /// </summary>
        public static void Show(ViewGroup parentRoot, ref CmSelectItemPopup targetField, string title, IList items, string noItemsInfo = null, EventHandler<PopupClosedEventArgs> onPopupClosed = null, bool isMultiselect = false, bool readOnly = false)
        {
            if (targetField == null)
            {
                targetField = new CmSelectItemPopup(parentRoot.Context, null, false, title, items, noItemsInfo, readOnly);
                if (onPopupClosed != null) targetField.PopupClosed = onPopupClosed;
                targetField.IsMultiselect = isMultiselect;
            }
            if (targetField.IsVisible) return;
            targetField.Show(parentRoot);
        }

        protected override PopupClosedEventArgs CreatePopupClosedEventArgs()
        {
            var args = base.CreatePopupClosedEventArgs();

            // The index counts only SelectableItemModel entries, so index 2 in a list of three
            // such items gives the third, and an index past their end gives null.
            if (SelectedItemIndex.HasValue && ItemsSource != null)
            {
                args.SelectedItem = ItemsSource.OfType<SelectableItemModel>().ElementAtOrDefault(SelectedItemIndex.Value);
            }

            return args;
        }
	}
}
