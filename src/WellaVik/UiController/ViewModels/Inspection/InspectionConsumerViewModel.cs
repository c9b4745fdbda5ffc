/*
 * Edits the customer contact details of one inspection and sends them as a
 * ChangeInspectionCustomerCommand over the message bus. OnShow loads the customer through the
 * query service unless edits are pending, and keeps change notifications suppressed while it does.
 * OnSaveScreenState and OnRestoreSavedState round-trip the five fields and the dirty flag. Each
 * field setter marks the model dirty, and IsDirty in turn drives IsDoneButtonEnabled and whether
 * Save sends anything.
 */
namespace WellaVik.UiController.ViewModels.Inspection
{
    using System.Runtime.Serialization;
    using WellaVik.Business.Inspections.CommandStack.Messages.Commands.Inspections;
    using WellaVik.Business.Inspections.CommandStack.Model.ValueObjects;
    using WellaVik.Business.Inspections.QueryStack.Services.Inspections;
    using WellaVik.Common.Helpers;
    using WellaVik.Common.Interfaces;
    using WellaVik.Infrastructure.Messaging;
    using WellaVik.UiController.Interfaces;
    using WellaVik.UiController.Models.Base;

    public class InspectionConsumerViewModel : ViewModelBase, IHaveIsDirty
    {
        private ConstructorArg _Arg;
        /// <summary>
        /// Set by any field setter, cleared after a load or a save, and restored from screen state;
        /// Save does nothing while it is false.
        /// </summary>
        private bool _IsDirty;
        private ICustomerQueryService _CustomerQueryService;
        private IMessageBus _Bus;

        private string _FirstName;
        private string _LastName;
        private string _Email;
        private string _Phone;
        private string _Landline;

        public InspectionConsumerViewModel(IView screen, ConstructorArg arg,
             IBackgroundThreadRunner backgroundThreadRunner, IMessageBus bus, ICustomerQueryService customerQueryService)
            : base(screen, backgroundThreadRunner)
        {
            Contract.Requires.NotNull(arg, "arg");
            Contract.Requires.NotNull(bus, "bus");
            Contract.Requires.NotNull(customerQueryService, "customerQueryService");
            _Arg = arg;
            _Bus = bus;
            _CustomerQueryService = customerQueryService;
        }

        [DataContract]
        public class ConstructorArg
        {
            [DataMember]
            public int InspectionId { get; set; }

            [DataMember]
            public bool IsReadonly { get; set; }
        }

        #region Bindable Properties
        /// <summary>
        /// Also notifies IsDoneButtonEnabled, because that property is computed from IsDirty.
        /// </summary>
        public bool IsDirty
        {
            get { return _IsDirty; }
            private set
            {
                if (_IsDirty == value)
                    return;
                _IsDirty = value;
                OnPropertyChanged("IsDirty");
                OnPropertyChanged("IsDoneButtonEnabled");
            }
        }

        public bool IsReadonly
        {
            get { return _Arg.IsReadonly; }
        }

        public bool IsDoneButtonEnabled
        {
            // A read-only screen keeps Done enabled so the user can leave; an editable one enables
            // it once any field has changed.
            get { return this.IsReadonly || this.IsDirty; }
        }

        public string FirstName
        {
            get { return _FirstName; }
            set
            {
                // Null and empty count as equal here, so going from null to "" raises no
                // notification and leaves IsDirty alone, while "" to "Ann" does both.
                if (string.IsNullOrEmpty(_FirstName) && string.IsNullOrEmpty(value))
                    return;
                if (_FirstName == value)
                    return;

                _FirstName = value;
                OnPropertyChanged("FirstName");
                // The matching Is...Set flag is derived from this value, so it is notified along
                // with it.
                OnPropertyChanged("IsFirstNameSet");
                IsDirty = true;
            }
        }

        public string LastName
        {
            get { return _LastName; }
            set
            {
                if (string.IsNullOrEmpty(_LastName) && string.IsNullOrEmpty(value))
                    return;
                if (_LastName == value)
                    return;

                _LastName = value;
                OnPropertyChanged("LastName");
                OnPropertyChanged("IsLastNameSet");
                // Clearing a value, such as "Smith" to "", still marks the model dirty, since only
                // the both-empty case returns early.
                IsDirty = true;
            }
        }

        public string Email
        {
            get { return _Email; }
            set
            {
                if (string.IsNullOrEmpty(_Email) && string.IsNullOrEmpty(value))
                    return;
                if (_Email == value)
                    return;

                _Email = value;
                OnPropertyChanged("Email");
                OnPropertyChanged("IsEmailSet");
                IsDirty = true;
            }
        }

        public string Phone
        {
            get { return _Phone; }
            set
            {
                if (string.IsNullOrEmpty(_Phone) && string.IsNullOrEmpty(value))
                    return;
                if (_Phone == value)
                    return;

                _Phone = value;
                OnPropertyChanged("Phone");
                OnPropertyChanged("IsPhoneSet");
                IsDirty = true;
            }
        }

        public string Landline
        {
            get { return _Landline; }
            set
            {
                if (string.IsNullOrEmpty(_Landline) && string.IsNullOrEmpty(value))
                    return;
                if (_Landline == value)
                    return;

                _Landline = value;
                OnPropertyChanged("Landline");
                OnPropertyChanged("IsLandlineSet");
                IsDirty = true;
            }
        }

        /// <summary>
        /// Each flag is computed from the current value, with null and "" both counting as not set.
        /// </summary>
        public bool IsFirstNameSet { get { return !string.IsNullOrEmpty(this.FirstName); } }
        public bool IsLastNameSet { get { return !string.IsNullOrEmpty(this.LastName); } }
        public bool IsEmailSet { get { return !string.IsNullOrEmpty(this.Email); } }
        public bool IsPhoneSet { get { return !string.IsNullOrEmpty(this.Phone); } }
        public bool IsLandlineSet { get { return !string.IsNullOrEmpty(this.Landline); } }
        #endregion

        public override void OnShow()
        {
            base.OnShow();
            try
            {
                // The load calls the setters, which would raise a notification per field;
                // suppression keeps them quiet, and the finally block re-enables them even if the
                // query throws.
                base.SupressPropertyChangedNotifications = true;
                // Unsaved edits, such as ones restored from saved state, are kept rather than reloaded.
                if (!this.IsDirty)
                    LoadDataImplement();
            }
            finally
            {
                base.SupressPropertyChangedNotifications = false;
            }
        }

        /// <summary>
        /// Serializable snapshot of the editable fields plus IsDirty, written by OnSaveScreenState
        /// and read back by OnRestoreSavedState.
        /// </summary>
        [DataContract]
        private class ScreenState
        {
            [DataMember]
            public string FirstName { get; set; }
            [DataMember]
            public string LastName { get; set; }
            [DataMember]
            public string Email { get; set; }
            [DataMember]
            public string Phone { get; set; }
            [DataMember]
            public string Landline { get; set; }
            [DataMember]
            public bool IsDirty { get; set; }
        }

        public override void OnSaveScreenState(IModelStateInterop stateInterop)
        {
            base.OnSaveScreenState(stateInterop);

            var screenState = new ScreenState
            {
                FirstName = this.FirstName,
                LastName = this.LastName,
                Email = this.Email,
                Phone = this.Phone,
                Landline = this.Landline,
                IsDirty = this.IsDirty
            };
            stateInterop.SaveState(screenState);
        }

        public override void OnRestoreSavedState(IModelStateInterop stateInterop)
        {
            base.OnRestoreSavedState(stateInterop);
            // If no state comes back (null), the fields are left as they are.
            var screenState = stateInterop.ReadSavedState<ScreenState>();
            if (screenState != null)
            {
                // These setters mark the model dirty whenever a restored value differs, so IsDirty
                // is assigned last to overwrite that with the saved flag.
                this.FirstName = screenState.FirstName;
                this.LastName = screenState.LastName;
                this.Email = screenState.Email;
                this.Phone = screenState.Phone;
                this.Landline = screenState.Landline;
                this.IsDirty = screenState.IsDirty;
            }
        }

        public void Save()
        {
            // Nothing is sent for an unchanged or read-only screen, and Result keeps its previous
            // value.
            if (!IsDirty || IsReadonly)
                return;

            // The customer passed in is whatever Customer.CreateOrGetNull builds from the five
            // current field values.
            _Bus.Run(new ChangeInspectionCustomerCommand(this._Arg.InspectionId,
                   Customer.CreateOrGetNull(this.FirstName, this.LastName, this.Email, this.Phone, this.Landline)));

            // Cleared after sending, so a repeated Save sends nothing until another field changes.
            this.IsDirty = false;
            this.Result = new DefaultViewModelResult { HasChanges = true };
        }

        private void LoadDataImplement()
        {
            // A missing customer or missing values fall back to "", which the setters treat the
            // same as null; the customer's Mobile fills Phone.
            var customer = _CustomerQueryService.GetForInspection(_Arg.InspectionId);
            this.FirstName = customer?.FirstName ?? "";
            this.LastName = customer?.LastName ?? "";
            this.Email = customer?.Email ?? "";
            this.Phone = customer?.Mobile ?? "";
            this.Landline = customer?.Landline ?? "";
            // The setters above may have set IsDirty; resetting it makes freshly loaded data count
            // as unchanged.
            this.IsDirty = false;
        }
    }
}
