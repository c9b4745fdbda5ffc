/*
 * Backs a form for adding or editing one consumer contact's email and phone for an inspection. It
 * is built from a ConstructorArg whose optional ContactId picks between editing an existing
 * contact and creating a new one. OnShow loads an existing contact straight into the backing
 * fields, so no change notifications fire and IsDirty stays false. The Email and Phone setters
 * mark the form dirty and refresh CanSave. Save writes through ContactsLogic only when the form is
 * dirty and valid, then clears IsDirty.
 */
using System;
using System.Collections.Generic;

using WellaVik.Business.Logic;
using WellaVik.UiController.Models.Base;

using OrmTest;
using System.Runtime.Serialization;

namespace WellaVik.UiController.ViewModels.Inspection.UploadNotifications
{
    public class AddContactViewModel : ViewModelBase
    {
        /// <summary>
        /// Serializable construction input: a null ContactId means a new contact, and
        /// RelatedInspectionId must have a value by the time Save runs.
        /// </summary>
        [DataContract]
        public class ConstructorArg
        {
            #region Public Properties

            [DataMember]
            public int? ContactId { get; set; }

            [DataMember]
            public int? RelatedInspectionId { get; set; }

            #endregion
        }

        #region Private Fields

        private string _Email;

        private string _Phone;

        private ConstructorArg _Arg;

        private bool _IsLoading;

        private bool _IsDirty;

        #endregion

        #region Constructors

        /// <summary>
        /// A null arg is rejected up front, because every later step reads _Arg without checking
        /// it.
        /// </summary>
        public AddContactViewModel(ConstructorArg arg) : base(null, null)
        {
            if (arg == null) {
                throw new ArgumentNullException("arg");
            }

            _Arg = arg;
        }

        #endregion

        #region Public Properties

        public bool IsLoading
        { 
            get
            {
                return _IsLoading;
            }
            private set
            {
                if (_IsLoading == value) {
                    return;
                }

                _IsLoading = value;
                OnPropertyChanged("IsLoading");
            }
        }
            
        public bool IsDirty
        { 
            get
            {
                return _IsDirty;
            }
            private set
            {
                if (_IsDirty == value) {
                    return;
                }

                _IsDirty = value;
                OnPropertyChanged("IsDirty");
            }
        }

        public string Email
        { 
            get
            {
                return _Email;
            }
            set
            {
                if (_Email == value) {
                    return;
                }

                _Email = value;
                OnPropertyChanged("Email");
                // CanSave is computed from Email and Phone, so it is re-announced whenever either
                // one changes.
                OnPropertyChanged("CanSave");

                IsDirty = true;
            }
        }

        public string Phone
        { 
            get
            {
                return _Phone;
            }
            set
            {
                if (_Phone == value) {
                    return;
                }

                _Phone = value;
                OnPropertyChanged("Phone");
                OnPropertyChanged("CanSave");

                IsDirty = true;
            }
        }

        public bool CanSave
        {
            get
            {
                // Email is checked with IsNullOrWhiteSpace but Phone with IsNullOrEmpty, so Email
                // "  " with Phone "" gives false, while Phone " " alone gives true.
                return !string.IsNullOrWhiteSpace(Email) || !string.IsNullOrEmpty(Phone);
            }
        }

        #endregion

        #region Public Methods

        public override void OnShow()
        {
            base.OnShow();

            LoadDataImplement();
        }

        public void Save()
        {
            // An unchanged form returns quietly, even if it is invalid.
            if (!IsDirty) {
                return;
            }

            if (!CanSave) {
                throw new InvalidOperationException("Contact is in invalid state, so it can't be saved");
            }
                
            // Reading .Value throws InvalidOperationException when RelatedInspectionId is null.
            SaveImplement(_Arg.RelatedInspectionId.Value , _Arg.ContactId, Email, Phone);
            IsDirty = false;
        }

        #endregion

        #region Private Methods

        private void SaveImplement(int inspectionId, int? contactId, string email, string phone)
        {
            // A new contact is placed after the inspection's existing custom contacts: with 2 of
            // them, OrderIndex becomes 3.
            ConsumerContact contact = contactId.HasValue ? ContactsLogic.GetById(_Arg.ContactId.Value) : new ConsumerContact { InspectionId = inspectionId, OrderIndex = ContactsLogic.GetCustomContactsCountForInspection(_Arg.RelatedInspectionId.GetValueOrDefault()) + 1};
            contact.Email = email;
            contact.Phone = phone;

            ContactsLogic.Save(contact);
        }

        private void LoadDataImplement()
        {
            // With no ContactId, or no contact found, the fields keep their current values.
            var contact = _Arg.ContactId.HasValue ? ContactsLogic.GetById(_Arg.ContactId.Value) : null;

            if (contact != null) {
                _Email = contact.Email;
                _Phone = contact.Phone;
            }
        }

        #endregion
    }
}
