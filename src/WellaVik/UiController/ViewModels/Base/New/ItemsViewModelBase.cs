/*
 * Loads a list screen's data: LoadDataImplement awaits the subclass's GetDtoList and builds Items
 * through CreateItemsCollection, which maps each data object with its position and passes each new
 * item to OnSubscribeItemModel. Items, IsBusy and IsRefreshing raise change notifications through
 * SetProperty only when the value differs.
 */
using WellaVik.UiController.Interfaces;

namespace WellaVik.UiController.ViewModels.Base.New
{
    /// <summary>
    /// Newer list screen base: loads data objects as a Task and turns each into an item view model.
    /// </summary>
    public abstract class ItemsViewModelBase<TItemViewModel, TDto> : NewViewModelBase
        where TItemViewModel : IViewModel
    {
        #region Fields

        private IList<TItemViewModel> _Items;
        private bool _IsBusy;
        private bool _IsRefreshing;

        #endregion

        #region Constructors

        /// <summary>
        /// The base gets false for constructor logging and no view or background runner.
        /// </summary>
        protected ItemsViewModelBase()
            : base(false, null, null)
        {
        }

        #endregion

        #region Properties

        public IList<TItemViewModel> Items
        {
            get { return _Items; }
            protected set { SetProperty(ref _Items, value); }
        }

        public bool IsBusy
        {
            get { return _IsBusy; }
            set { SetProperty(ref _IsBusy, value); }
        }

        public bool IsRefreshing
        {
            get { return _IsRefreshing; }
            set { SetProperty(ref _IsRefreshing, value); }
        }

        #endregion

        #region Protected methods

        protected override async Task LoadDataImplement()
        {
            var dtoList = await GetDtoList();
            // A null list from GetDtoList becomes an empty one, so a finished load leaves Items
            // empty rather than null.
            Items = CreateItemsCollection(dtoList ?? new List<TDto>());
        }

        protected abstract Task<IList<TDto>> GetDtoList();

        protected virtual IList<TItemViewModel> CreateItemsCollection(IList<TDto> dtoList)
        {
            // Select passes each position, so the third data object is created with index 2.
            var result = dtoList.Select(CreateItemViewModelImplement).ToList();
            result.ForEach(OnSubscribeItemModel);
            return result;
        }

        protected abstract TItemViewModel CreateItemViewModelImplement(TDto dto, int index);

        /// <summary>
        /// Gives a new item the view of this screen, so the item can show dialogs or close it.
        /// </summary>
        protected virtual void OnSubscribeItemModel(TItemViewModel item)
        {
            item.View = View;
        }

        protected override void HandleDataRefreshedEvent()
        {
            // IsRefreshing is cleared before the base starts the reload.
            IsRefreshing = false;
            base.HandleDataRefreshedEvent();
        }

        #endregion
    }
}
