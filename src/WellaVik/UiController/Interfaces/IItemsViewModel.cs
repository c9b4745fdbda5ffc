/*
 * Declares two list view models, each tracking a selected item. One is untyped with a read-only
 * item list. The other is generic, with a typed IList, and is also enumerable.
 */
using System.Collections;
using System.Collections.Generic;

namespace WellaVik.UiController.Interfaces
{
    public interface IItemsViewModel : IViewModel
    {
        #region Properties

        IReadOnlyList<object> Items { get; }

        object SelectedItem { get; set; }

        #endregion
    }

    public interface IItemsViewModel<TItemViewModel> : IViewModel, IEnumerable<TItemViewModel>
    {
        #region Properties

        IList<TItemViewModel> Items { get; }

        TItemViewModel SelectedItem { get; set; }

        #endregion
    }
}
