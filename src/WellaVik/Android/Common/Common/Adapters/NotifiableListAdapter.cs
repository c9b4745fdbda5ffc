/*
 * Adapts an IList to an Android list view, building each row through a caller-supplied delegate.
 * If the list raises collection-change events, the adapter calls NotifyDataSetChanged on every
 * change. The count also reserves extra positions before and after the items. GetView shifts the
 * position past the leading ones and hands the delegate a default item for any slot outside the
 * list. When SetDataContextToItemsControls is on, the built view's DataContext is set to that
 * item.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using Android.Views;
using Android.Widget;
using WellaVik.Common.Interfaces;

namespace WellaVik.Android.Common.Common.Adapters
{
    public class NotifiableListAdapter<TItem> : BaseAdapter, IFilterable, INotifiableListAdapter
    {
        private Func<TItem, View, ViewGroup, int, View> _ItemViewFunc;

        public IList<TItem> Items { get; private set; }
        public bool SetDataContextToItemsControls { get; set; }

        public int AdditionalItemsCountBefore { get; set; }
        public int AdditionalItemsCountAfter { get; set; }
    
        public void Refresh()
        {
            NotifyDataSetChanged();
        }

        public NotifiableListAdapter(IList<TItem> items, Func<TItem, View, ViewGroup, int, View> itemViewFunc)
        {
      
           
            // A null list becomes an empty one, so Count and GetView need no null checks.
            Items = items ?? new List<TItem>();

            _ItemViewFunc = itemViewFunc;

            var notifyCollectionChanged = Items as INotifyCollectionChanged;

            if (notifyCollectionChanged != null)
            {
                // The handler stays attached to the list for as long as the list lives, because
                // nothing here detaches it.
                notifyCollectionChanged.CollectionChanged += Items_CollectionChanged;
            }

            SetDataContextToItemsControls = true;
        }

        void Items_CollectionChanged(object sender, NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
        {
            Refresh();
        }

        #region IBaseAdapter

        public override int Count
        {
            // With 1 extra before, 3 items and 2 after, the view sees 6 rows.
            get { return AdditionalItemsCountBefore + Items.Count + AdditionalItemsCountAfter; }
        }

        public override Java.Lang.Object GetItem(int position)
        {
            return null;
        }

        public override long GetItemId(int position)
        {
            return 0;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            TItem item = default(TItem);

            // With AdditionalItemsCountBefore at 1, view position 0 becomes -1, which is outside
            // the list, so the item stays default.
            position -= AdditionalItemsCountBefore;

            if (position >= 0 && position < Items.Count)
            {
                item = Items[position];
            }

            // The delegate gets the shifted position, which is negative for leading slots and
            // Items.Count or more for trailing slots.
            var itemView = _ItemViewFunc.Invoke(item, convertView, parent, position);

            if (SetDataContextToItemsControls && itemView is IDataContextProvider)
            {
                ((IDataContextProvider)itemView).DataContext = item;
            }

            return itemView;
        }
        #endregion


        public Filter Filter
        {
            get { return null; }
        }
    }
}
