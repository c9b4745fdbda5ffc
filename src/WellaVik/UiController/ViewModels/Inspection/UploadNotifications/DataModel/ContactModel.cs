/*
 * Wraps a ConsumerContact for list display, deriving a numbered caption and a one-line summary of
 * its email and phone. Saving goes through ContactsLogic and is gated on the base IsDirty flag,
 * which only OnSaved clears.
 */
using WellaVik.Common.Constants;
using OrmTest;
using WellaVik.Business.Logic;

namespace WellaVik.UiController.ViewModels.Inspection.UploadNotifications.DataModel
{
    public class ContactModel : PersonModelBase<ConsumerContact>
    {
        #region Constructors

        public ContactModel(ConsumerContact dataContract): base(dataContract)
        {
        }

        #endregion

        #region Public Properties

        public string Caption
        {
            get
            {
                // The caption number comes from OrderIndex, the position given to the contact when
                // it was created.
                return string.Format(CmMessages.UploadNotifications.NewContactFormat, DataContract.OrderIndex);
            }
        }

        public string ContactDetails
        { 
            get
            {
                if (string.IsNullOrWhiteSpace(DataContract.Email)) {
                    return DataContract.Phone;
                }

                if (string.IsNullOrWhiteSpace(DataContract.Phone)) {
                    return DataContract.Email;
                }

                return string.Format("{0}, {1}", DataContract.Email, DataContract.Phone);
            }
        }
            
        public int ContactId
        {
            get
            {
                return DataContract.Id;
            }
        }

        public string Email
        {
            get
            {
                return DataContract.Email;
            }
        }

        public int InspectionId 
        {
            get
            {
                return DataContract.InspectionId;
            }
        }

        #endregion
            
        #region Public Methods

        internal virtual void OnSaveAsync()
        {
            if (!IsDirty) {
                return;
            }

            // IsDirty is not cleared here; clearing it is left to OnSaved.
            ContactsLogic.Save(DataContract);
        }

        internal virtual void OnSaved()
        {
            IsDirty = false;
        }

        #endregion
    }

}
