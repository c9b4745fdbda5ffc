/*
 * Creates TViewModel instances from DTOs, either one at a time with an index or as a collection
 * from a list.
 */
using System.Collections.Generic;

namespace WellaVik.UiController.Interfaces
{
    public interface IViewModelFactory<TViewModel, TDto>
        where TViewModel : IViewModel
    {
        #region Methods

        TViewModel Create(TDto dto, int index);

        IList<TViewModel> CreateItemsCollection(IList<TDto> dtoList);

        #endregion
    }
}
