/*
 * Extends the items base with a single SelectedItem and keeps each item's IsSelected flag in step
 * with it.
 */
using WellaVik.Common.Interfaces;
using WellaVik.UiController.Models.Base;

namespace WellaVik.UiController.ViewModels.Base
{
    public abstract class SingleSelectionItemsViewModelBase<TDataContract, TItemModel> : ItemsViewModelBase<TDataContract, TItemModel>
        where TItemModel : ModelBase, ISelectable where TDataContract : class
    {
        private TItemModel _SelectedItem;

        public TItemModel SelectedItem
        {
            get
            {
                return _SelectedItem;
            }
            set
            {
                if (_SelectedItem == value)
                    return;

                // The previous item is cleared before the new one is marked, so setting the
                // property to null only deselects.
                if (_SelectedItem != null)
                {
                    _SelectedItem.IsSelected = false;
                }

                _SelectedItem = value;

                if (_SelectedItem != null)
                {
                    _SelectedItem.IsSelected = true;
                }
                OnPropertyChanged("SelectedItem");
                // Runs after the property notification, when both items' flags are already
                // updated.
                OnSelectionChanged();
            }
        }

        protected virtual void OnSelectionChanged()
        {
        }
    }
}
