/*
 * Base row model for a person entry whose data contract carries the selection state. Changing
 * IsSelected writes through to the contract and marks the model dirty. The model also holds a
 * bottom separator visibility flag, and changes to these properties raise change notifications.
 */
namespace WellaVik.UiController.ViewModels.Inspection.UploadNotifications.DataModel
{
    using global::WellaVik.Common.Interfaces;
    using global::WellaVik.UiController.Interfaces;
    using global::WellaVik.UiController.Models.Base;

    public class PersonModelBase<TDataContract> : DataModelBase<TDataContract>, ISelectable, IHaveIsDirty
        where TDataContract : class, ISelectable
    {
        private bool _IsDirty;
        private bool _IsBottomSeparatorVisible;

        protected PersonModelBase(TDataContract dataContract)
            : base(dataContract)
        {
            // The separator is visible by default, and the owner can hide it, for example on the
            // last row.
            this._IsBottomSeparatorVisible = true;
        }

        public bool IsDirty
        {
            get
            {
                return this._IsDirty;
            }

            // Only subclasses can change the dirty state, for example to clear it after saving.
            protected set
            {
                if (this._IsDirty == value)
                {
                    return;
                }

                this._IsDirty = value;
                this.OnPropertyChanged("IsDirty");
            }
        }

        public bool IsBottomSeparatorVisible
        {
            get
            {
                return this._IsBottomSeparatorVisible;
            }

            set
            {
                if (this._IsBottomSeparatorVisible == value)
                {
                    return;
                }

                this._IsBottomSeparatorVisible = value;
                this.OnPropertyChanged("IsBottomSeparatorVisible");
            }
        }

        public bool IsSelected
        {
            get
            {
                return this.DataContract.IsSelected;
            }

            set
            {
                // Assigning the current value changes nothing and does not mark the model dirty.
                if (this.DataContract.IsSelected == value)
                {
                    return;
                }

                this.DataContract.IsSelected = value;
                // IsDirty is raised before IsSelected, so listeners to selection already see the
                // dirty state.
                this.IsDirty = true;
                this.OnPropertyChanged("IsSelected");
            }
        }
    }
}
