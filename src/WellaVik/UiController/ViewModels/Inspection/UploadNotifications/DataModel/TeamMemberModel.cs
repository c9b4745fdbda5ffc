/*
 * Exposes a TeamMember through read-only pass-through properties for upload notification
 * selection. It treats an id of 0 as the "none" entry. OnSaveAsync saves the member only when the
 * selection made it dirty, and OnSaved clears the dirty flag.
 */
namespace WellaVik.UiController.ViewModels.Inspection.UploadNotifications.DataModel
{
    using global::WellaVik.Business;
    using global::WellaVik.Business.Logic;
    using global::OrmTest;

    public class TeamMemberModel : PersonModelBase<TeamMember>
    {
        public TeamMemberModel(TeamMember dataContract)
            : base(dataContract)
        {
        }

        public int Id
        {
            get
            {
                return this.DataContract.Id;
            }
        }

        public string FullName
        {
            get
            {
                return this.DataContract.FullName;
            }
        }

        public string JobTitle
        {
            get
            {
                return this.DataContract.JobTitle;
            }
        }

        public string Initials
        {
            get
            {
                return this.DataContract.Initials;
            }
        }

        public bool CanReceiveUploadNotifications
        {
            get
            {
                return this.DataContract.CanReceiveUploadNotifications;
            }
        }

        public bool IsNone
        {
            get
            {
                // An id of 0 marks the placeholder entry rather than a stored member.
                return this.Id == 0;
            }
        }

        /// <summary>
        /// Despite its name, this calls Save synchronously and returns nothing. A model that is not
        /// dirty is skipped.
        /// </summary>
        internal virtual void OnSaveAsync()
        {
            if (!this.IsDirty)
            {
                return;
            }

            TeamMemberLogic.Save(this.DataContract);
        }

        /// <summary>
        /// The dirty flag is cleared only here, so a model stays dirty after OnSaveAsync until this
        /// is called.
        /// </summary>
        internal virtual void OnSaved()
        {
            this.IsDirty = false;
        }
    }
}
