/*
 * Wraps one InspectionTypeDetailed as a row in an inspection type search list. The row counts as
 * selected when its data contract holds an InspectionItem. The row decides which follow-up screens
 * apply from the priority (the item's priority, or DefaultPriority when there is none) and from
 * app-wide flags. Several values are cached lazily. When the item or its priority changes, the row
 * raises change notifications for every dependent property it lists. The attachment counts read as
 * zero while no item is attached.
 */
namespace WellaVik.UiController.ViewModels.Inspection.Types
{
    using System;

    using global::WellaVik.Common.Interfaces;
    using global::OrmTest;

    using WellaVik.Business;
    using WellaVik.Business.Inspections.QueryStack.Estimates.Dto;
    using WellaVik.Business.Logic;
    using WellaVik.Business.Logic.Inspections.Estimates;
    using WellaVik.Common.Drawings;
    using WellaVik.Common.Helpers;
    using WellaVik.UiController.Helpers;
    using WellaVik.UiController.Models.Base;

    public class InspectionTypeModel : DataModelBase<InspectionTypeDetailed>
    {
        private InspectionTypeRowEditState _EditState;
        /// <summary>
        /// These caches stay null until their first read. Once _HasPartsInfo or _PartsQuantity has
        /// been set, it no longer follows the data contract.
        /// </summary>
        private bool? _HasPartsInfo;
        private int? _PartsQuantity;
        private bool? _HasJobsKeyword;

        public InspectionTypeModel(InspectionTypeDetailed dataContract, int index, InspectionTypeSearchViewModelBase parentModel)
            : base(dataContract)
        {
            this.Index = index;
            this.ParentModel = parentModel;
        }

        public InspectionTypeSearchViewModelBase ParentModel { get; private set; }

        /// <summary>
        /// With the parts supplier feature on and no item, the row falls back to DefaultPriority,
        /// so a row that has not been added yet can still show the parts screen.
        /// </summary>
        public bool IsPartsInfoScreenApplicable
        {
            get
            {
                if (!AppStateLogic.Instance.IsPartsSupplierFeatureEnabled)
                {
                    return false;
                }

                var priority = this.Priority ?? this.DefaultPriority;
                return priority.CanHaveParts();
            }
        }

        /// <summary>
        /// EnableItemJobs makes this screen and the job selection screen mutually exclusive. When
        /// the flag is on, only job selection can apply, and when it is off, only estimates can.
        /// Both screens also require AllowEditEstimates.
        /// </summary>
        public bool IsEstimateScreenApplicable
        {
            get
            {
                if (AppStateLogic.Instance.EnableItemJobs)
                {
                    return false;
                }

                var priority = this.Priority ?? this.DefaultPriority;
                return priority.CanHaveEstimates() && AppStateLogic.Instance.AllowEditEstimates;
            }
        }

        public bool IsJobSelectionScreenApplicable
        {
            get
            {
                if (!AppStateLogic.Instance.EnableItemJobs)
                {
                    return false;
                }

                var priority = this.Priority ?? this.DefaultPriority;
                return priority.CanHaveJobs() && AppStateLogic.Instance.AllowEditEstimates;
            }
        }

        public bool HasJobsKeyword
        {
            get
            {
                // The keyword lookup on Name runs once. Later changes to Name are not reflected.
                if (!this._HasJobsKeyword.HasValue)
                {
                    this._HasJobsKeyword = JobKeywordLogic.HasKeyword(this.DataContract.Name);
                }

                return this._HasJobsKeyword.Value;
            }
        }

        public bool IsSelected
        {
            get { return this.DataContract.InspectionItem != null; }
        }

        public bool ItemCreationInProcess { get; internal set; }

        /// <summary>
        /// The value is read from the data contract on first access. The setter changes only the
        /// cache and raises no notification.
        /// </summary>
        public bool HasPartsInfo
        {
            get
            {
                if (!this._HasPartsInfo.HasValue)
                {
                    this._HasPartsInfo = this.DataContract.HasPartsInfo;
                }

                return this._HasPartsInfo.Value;
            }
            set
            {
                if (this._HasPartsInfo == value)
                {
                    return;
                }

                this._HasPartsInfo = value;
            }
        }

        public bool NeedAnimation { get; set; }

        public InspectionItemPriority? Priority
        {
            get
            {
                // Returns null when no item exists, which makes callers fall back to
                // DefaultPriority.
                if (this.InspectionItem == null)
                {
                    return null;
                }

                return this.DataContract.InspectionItem.Priority;
            }

            // The new priority is stored on the inspection item and dependent values are
            // refreshed. A null value or a missing item is ignored.
            internal set
            {
                if (this.InspectionItem == null)
                {
                    return;
                }

                if (!value.HasValue)
                {
                    return;
                }

                if (this.InspectionItem.Priority == value)
                {
                    return;
                }

                this.InspectionItem.Priority = value.Value;

                // A priority that cannot have jobs resets the job count to zero, and the job
                // bindings are notified.
                if (!value.Value.CanHaveJobs())
                {
                    this.DataContract.JobsCount = 0;
                    this.OnPropertyChanged("JobsCount");
                    this.OnPropertyChanged("HasJobs");
                }

                this.OnPropertyChanged("Priority");
                this.OnPropertyChanged("IsPartsInfoScreenApplicable");
                this.OnPropertyChanged("IsJobSelectionScreenApplicable");
            }
        }

        /// <summary>
        /// A recorded audio duration takes precedence and is shown with one decimal and an "s"
        /// suffix, so 12.34 gives "12.3s". Otherwise the contract's own Details is returned.
        /// </summary>
        public string Details
        {
            get
            {
                if (this.DataContract == null)
                {
                    return null;
                }

                if (this.DataContract.AudioDurationSeconds != null)
                {
                    return string.Format("{0:0.0}s", this.DataContract.AudioDurationSeconds.Value);
                }

                return this.DataContract.Details;
            }
        }

        public InspectionItemPriority DefaultPriority { get; internal set; }

        public string Caption
        {
            get
            {
                // A missing name shows as an empty caption rather than null.
                return this.DataContract.Name ?? string.Empty;
            }
        }

        public InspectionTypeRowEditState EditState
        {
            get
            {
                return this._EditState;
            }

            set
            {
                if (this._EditState == value)
                {
                    return;
                }

                this._EditState = value;
                this.OnPropertyChanged("EditState");
            }
        }

        public bool CanDelete
        {
            get
            {
                // Only an item that is still pending can be deleted. A row with no item cannot be
                // deleted either.
                return this.InspectionItem != null && this.InspectionItem.Status == InspectionItemStatus.Pending;
            }
        }

        public bool IsReadonly
        {
            get
            {
                // Read-only applies only in add-only mode, to an item created by a known server
                // user (a non-zero id) who is not the current user. For example, a creator of 5
                // with a current user of 7 gives true. A creator of 0 always gives false.
                return AppStateLogic.Instance.IsAddOnlyModeEnabled
                && this.DataContract.InspectionItem != null
                && this.DataContract.InspectionItem.CreatedServerUserId != 0
                && UserLogic.CurrentUser.ServerUserId != this.DataContract.InspectionItem.CreatedServerUserId;
            }
        }

        public InspectionItem InspectionItem
        {
            get
            {
                return this.DataContract.InspectionItem;
            }

            // Notifications are raised only when the reference actually changes.
            internal set
            {
                if (this.DataContract.InspectionItem == value)
                {
                    return;
                }

                this.DataContract.InspectionItem = value;

                this.OnPropertyChanged("InspectionItem");
                this.OnPropertyChanged("CanDelete");
                this.OnPropertyChanged("Priority");

                // When the item is removed, its counts are zeroed in the contract, so an item
                // attached later starts from zero instead of showing the old totals.
                if (value == null)
                {
                    this.DataContract.PhotosCount = 0;
                    this.DataContract.VideosCount = 0;
                    this.DataContract.CommentsCount = 0;
                    this.DataContract.JobsCount = 0;
                    this.DataContract.PartsQuantity = 0;
                }

                this.OnPropertyChanged("Details");
                this.OnPropertyChanged("PhotosCount");
                this.OnPropertyChanged("VideosCount");
                this.OnPropertyChanged("CommentsCount");
                this.OnPropertyChanged("HasAttachments");
                this.OnPropertyChanged("JobsCount");
                this.OnPropertyChanged("HasJobs");
                this.OnPropertyChanged("IsSelected");
            }
        }

        /// <summary>
        /// The photo, video and comment counts all read as zero while no item is attached, whatever
        /// the contract holds.
        /// </summary>
        public int PhotosCount
        {
            get
            {
                if (this.InspectionItem != null)
                {
                    return this.DataContract.PhotosCount;
                }

                return 0;
            }
        }

        public int VideosCount
        {
            get
            {
                if (this.InspectionItem != null)
                {
                    return this.DataContract.VideosCount;
                }

                return 0;
            }
        }

        public int CommentsCount
        {
            get
            {
                if (this.InspectionItem != null)
                {
                    return this.DataContract.CommentsCount;
                }

                return 0;
            }
        }

        public int PartsQuantity
        {
            get
            {
                // The quantity is computed once, as zero when there is no item. The setter only
                // replaces the cache and raises no notification.
                if (this._PartsQuantity == null)
                {
                    this._PartsQuantity = this.InspectionItem == null ? 0 : this.DataContract.PartsQuantity;
                }

                return this._PartsQuantity.Value;
            }

            set
            {
                if (this._PartsQuantity == value)
                {
                    return;
                }

                this._PartsQuantity = value;
            }
        }

        public bool HasAttachments
        {
            get
            {
                // Only photos, videos and comments count as attachments. Jobs and parts are not
                // included.
                return this.PhotosCount > 0 || this.VideosCount > 0 || this.CommentsCount > 0;
            }
        }

        /// <summary>
        /// Subclasses can override this, as AudioRenameTypeModel does to force true.
        /// </summary>
        public virtual bool HasAudio
        {
            get
            {
                return this.DataContract.AudioDurationSeconds != null;
            }
        }

        public virtual bool HasJobs
        {
            get
            {
                return this.DataContract.JobsCount > 0;
            }
        }

        public virtual int JobsCount
        {
            get
            {
                return this.DataContract.JobsCount;
            }
        }

        public int Index { get; private set; }

        public int? InspectionItemId
        {
            get
            {
                return this.DataContract.InspectionItem?.Id;
            }
        }

        /// <summary>
        /// Returns false when there is no current priority. Otherwise the helper compares the
        /// current priority with the new one and takes whether parts info exists into account.
        /// </summary>
        public bool ShouldDeletePartsInfoAfterPriorityChange(InspectionItemPriority newPriority)
        {
            if (!this.Priority.HasValue)
            {
                return false;
            }

            return InspectionItemHelper.ShouldDeletePartsInfoAfterPriorityChange(this.Priority.Value, newPriority, this.HasPartsInfo);
        }

        /// <summary>
        /// This mirrors the parts check but passes HasJobs, which is based on the contract's job
        /// count.
        /// </summary>
        public bool ShouldDeleteJobsAfterPriorityChange(InspectionItemPriority newPriority)
        {
            if (!this.Priority.HasValue)
            {
                return false;
            }

            return InspectionItemHelper.ShouldDeleteJobsAfterPriorityChange(this.Priority.Value, newPriority, this.HasJobs);
        }

        /// <summary>
        /// The parent list resolves the group for this row.
        /// </summary>
        public GroupDto GetSingleGroup()
        {
            return this.ParentModel.GetSingleGroup(this);
        }
    }
}
