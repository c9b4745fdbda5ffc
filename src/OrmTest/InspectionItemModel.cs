/*
 * Wraps a ShortInspectionItemInfo data contract as a bindable list item and exposes its fields as
 * read-only properties. Only the bottom-separator flag can change after construction, and it
 * raises property-change notification when it does. Whether an item can be deleted or edited is
 * derived from its status and from who created it.
 */
using WellaVik.Common;
using WellaVik.DataContract;
using WellaVik.UiController.Models.Base;

namespace OrmTest
{
    public class InspectionItemModel : DataModelBase<ShortInspectionItemInfo>
    {
        public InspectionItemModel(ShortInspectionItemInfo dataContract, bool isOnHistory) : base(dataContract)
        {
            // The backing field is set directly, so no change notification fires during
            // construction; the separator starts visible.
            _IsBottomSeparatorVisible = true;
            IsOnHistory = isOnHistory;
        }

        public bool CanBeDeleted
        {
            get
            {
                // Only Inactive items are deletable; every other status returns false.
                return DataContract.Status == InspectionItemStatus.Inactive;
            }
        }

        public bool HasAttachments
        {
            get
            {
                return DataContract.HasAttachments;
            }
        }

        public bool HasAudio
        {
            get
            {
                return (DataContract.HasAudio);
            }
        }

        public bool HasJobs
        {
            get
            {
                return DataContract.HasJobs;
            }
        }

        public bool IsOnHistory { get; private set; }

        public virtual bool IsReadonly
        {
            get
            {
                // Read-only is possible only in add-only mode, and items whose creator id is 0 are
                // never read-only.
                if (AppStateLogic.Instance.IsAddOnlyModeEnabled && DataContract.CreatedServerUserId != 0)
                {
                    // If there is no current user, null differs from the creator id, so the item
                    // is read-only. Example: creator 5 and current user 7 gives true, while
                    // current user 5 gives false.
                    return UserLogic.CurrentUser?.ServerUserId != DataContract.CreatedServerUserId;
                }
                return false;
            }
        }

        private bool _IsBottomSeparatorVisible;
        public bool IsBottomSeparatorVisible
        {
            get
            {
                return _IsBottomSeparatorVisible;
            }
            set
            {
                // An unchanged value returns early, so bindings are not notified needlessly.
                if (_IsBottomSeparatorVisible == value)
                    return;

                _IsBottomSeparatorVisible = value;
                OnPropertyChanged("IsBottomSeparatorVisible");
            }
        }

        public InspectionItemPriority Priority
        {
            get
            {
                return DataContract.Priority;
            }
        }

        public string Caption
        {
            get
            {
                return DataContract.TypeName;
            }
        }

        public int InspectionItemId
        {
            get
            {
                return DataContract.InspectionItemId;
            }
        }

    }
}
