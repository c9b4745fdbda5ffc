/*
 * A list row's view model that holds one data object and raises change notices for it and for the
 * row's Caption and Details each time a new object is assigned; subclasses override the captions
 * or the refresh hooks to show more.
 */
using WellaVik.UiController.Interfaces;

namespace WellaVik.UiController.ViewModels.Base.New
{
    /// <summary>
    /// List row over one data object; a new Dto refreshes the row's properties.
    /// </summary>
    public abstract class ItemViewModelBase<TDto> : NewViewModelBase, IDefaultItemModel, IHaveDto<TDto>
    {
        #region Fields

        private TDto _Dto;

        #endregion

        #region Constructors

        protected ItemViewModelBase(TDto dto, bool logConstructor = false)
            : base(logConstructor, null, null)
        {
            // Setting through the property runs the virtual OnDtoChanged from this base
            // constructor, so an override runs before the derived constructor's body has set its
            // own fields.
            Dto = dto;
        }

        #endregion

        #region Properties

        public TDto Dto
        {
            get { return _Dto; }
            set
            {
                _Dto = value;
                // The field is stored first so that OnDtoChanged overrides and refreshed
                // properties read the new object through Dto.
                OnDtoChanged(value);
                OnPropertyChanged(nameof(Dto));
            }
        }

        public virtual string Caption => null;

        public virtual string Details => null;

        #endregion

        #region Protected methods

        protected virtual void OnDtoChanged(TDto dto)
        {
            RefreshProperties();
        }

        /// <summary>
        /// Overrides that add row properties should call this base so Caption and Details are still
        /// refreshed.
        /// </summary>
        protected virtual void RefreshProperties()
        {
            OnPropertyChanged(nameof(Caption));
            OnPropertyChanged(nameof(Details));
        }

        #endregion
    }
}
