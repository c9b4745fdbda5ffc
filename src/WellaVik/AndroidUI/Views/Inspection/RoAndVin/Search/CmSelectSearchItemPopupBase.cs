/*
 * Base for popups that list search results and report the one tapped. The constructor fills a
 * virtualized repeater with a copy of the items. The first touch released over a row closes the
 * popup as a success and stores that row's index. When the closed event args are built, the index
 * is turned back into the item. Subclasses supply only the title and a typed Show that passes
 * their constructor.
 */
using System;
using System.Collections;
using Android.Content;
using Android.Views;
using WellaVik.AndroidUI.Controls.Popups;
using WellaVik.AndroidUI.Controls.Virtualized;

namespace WellaVik.AndroidUI.Views.Inspection.RoAndVin.Search
{
    /// <summary>
    /// Picks one of the items a customer or vehicle search found; the closed event carries the
    /// picked item.
    /// </summary>
    public abstract class CmSelectSearchItemPopupBase<TItem> : CmPopupBase
        where TItem : class
    {
        private readonly IList<TItem> _Items;

        protected CmSelectSearchItemPopupBase(Context context, string title, IList<TItem> items)
            : base(context, null, false, Resource.Layout.cm_select_item_popup, title)
        {
            // A null list becomes an empty one, so neither the repeater nor the index lookup sees
            // null.
            _Items = items ?? new List<TItem>();
            // The no-items hint is hidden even when the list is empty.
            FindViewById(Resource.Id.no_items_info_container).Visibility = ViewStates.Gone;

            var vrItems = FindViewById<VirtualizedRepeater>(Resource.Id.vr_items);
            vrItems.ItemsSource = _Items.ToList();
            vrItems.ItemTouchEvent += (s, e) =>
            {
                // Only the finger lifting selects a row; down and move events over it are ignored.
                if (e.OriginalEventArgs.Event.Action == MotionEventActions.Up)
                {
                    Result = PopupResult.Success;
                    SelectedItemIndex = e.SenderItemView.Index;
                    Hide(false);
                }
            };
        }

        protected static void Show<TPopup>(ViewGroup parentRoot, ref TPopup targetField, Func<TPopup> create, EventHandler<PopupClosedEventArgs> onPopupClosed)
            where TPopup : CmSelectSearchItemPopupBase<TItem>
        {
            // ??= creates the popup only when the field is empty, and the ref writes it back so
            // the caller keeps it. The handler is reassigned on every call, replacing the previous
            // one.
            targetField ??= create();
            targetField.PopupClosed = onPopupClosed;
            targetField.Show(parentRoot);
        }

        protected override PopupClosedEventArgs CreatePopupClosedEventArgs()
        {
            var args = base.CreatePopupClosedEventArgs();
            // With no index set the item is null; index 2 gives the third item of the list given
            // to the constructor.
            args.SelectedItem = SelectedItemIndex.HasValue ? _Items[SelectedItemIndex.Value] : null;
            return args;
        }
    }
}
