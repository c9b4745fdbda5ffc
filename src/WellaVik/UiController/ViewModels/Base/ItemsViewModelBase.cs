/*
 * Loads a list of data contracts from the subclass's GetItems when the view is shown, and wraps
 * each one in an item model that the view can bind to. When AsyncLoad is true, fetching runs on a
 * background thread and the results are applied on the UI thread, with IsLoading true in between.
 * Otherwise fetching and assignment happen synchronously inside OnShow.
 */
using WellaVik.DataContract;
using WellaVik.UiController.Models.Base;
using System;
using System.Collections.Generic;
using System.Linq;

namespace WellaVik.UiController.ViewModels.Base
{
    public abstract class ItemsViewModelBase<TDataContract, TItemModel> : ViewModelBase
        where TItemModel : ModelBase
        where TDataContract : class
    {
        private IList<TItemModel> _Items;
        private bool _IsLoading;

        /// <summary>
        /// Set to true only after Items has been assigned, on both the sync and async paths, and
        /// never reset here.
        /// </summary>
        protected bool _IsLoaded;

        protected ItemsViewModelBase() : base(null, null)
        {
        }

        public override void OnShow()
        {
            base.OnShow();
            LoadDataOnShow();
        }

        protected virtual void LoadDataOnShow()
        {
            LoadDataImplement();
        }

        protected abstract IList<TDataContract> GetItems();

        public IList<TItemModel> Items
        {
            get { return _Items; }
            protected set
            {
                // This is a reference comparison, so assigning the same list instance again raises
                // no notification.
                if (_Items == value)
                    return;

                _Items = value;
                // The subclass hook runs before the Items change notification is raised.
                OnItemsChanged();
                OnPropertyChanged("Items");
            }
        }

        protected virtual void OnItemsChanged()
        {
        }

        public bool IsLoading
        {
            get { return _IsLoading; }
            protected set
            {
                if (_IsLoading == value)
                    return;

                _IsLoading = value;
                OnPropertyChanged("IsLoading");
            }
        }
        protected virtual bool AsyncLoad
        {
            get { return false; }
        }

        protected virtual void LoadDataImplement()
        {
            if (AsyncLoad)
            {
                IsLoading = true;
                RunOnBackgroundThread(() =>
                {
                    var items = GetItems();
                    // Items, IsLoading and _IsLoaded change only inside this callback, so bound
                    // properties update on the UI thread after the fetch completes.
                    RunOnUiThread(() =>
                    {
                        Items = CreateItemsCollection(items);
                        IsLoading = false;
                        _IsLoaded = true;
                    }, "LoadDataImplement");
                }, "LoadDataImplement");
                return;
            }
            var items1 = GetItems();
            Items = CreateItemsCollection(items1);
            _IsLoaded = true;
        }

        protected virtual TItemModel CreateItemModel(TDataContract dataContract)
        {
            // The default factory needs TItemModel to have a public constructor that takes one
            // TDataContract argument, or it fails at runtime.
            return (TItemModel) Activator.CreateInstance(typeof (TItemModel), new object[] { dataContract });
        }

        protected virtual IList<TItemModel> CreateItemsCollection(IList<TDataContract> items)
        {
            // A null result from GetItems becomes an empty list, so Items is never null after a
            // load.
            if (items == null) return new List<TItemModel>();
            return items.Select(x => CreateItemModel(x)).ToList();
        }

        public virtual void RemoveItem(TItemModel item)
        {
            // The list is changed in place, so the Items setter would see the same instance and
            // skip notifying; the change is therefore raised explicitly.
            Items.Remove(item);
            OnPropertyChanged("Items");
        }
    }
}
