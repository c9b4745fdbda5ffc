/*
 * Wraps an inspection history record for display, turning its raw fields into captions and flags
 * that a history list binds to. Text properties join contract fields and pass them through
 * formatting helpers, and the status flags decide whether an item offers resend, resume or opening
 * details. Nothing is cached: each getter reads the wrapped contract afresh. After the contract
 * changes, a caller must invoke OnItemUpdated to raise change notifications for the derived
 * properties.
 */
using System;
using System.Linq;
using WellaVik.UI.UiController.Helpers;
using WellaVik.UiController.Converters;
using WellaVik.UiController.Helpers;
using WellaVik.UiController.Models.Base;
using OrmTest;

namespace WellaVik.UiController.ViewModels.History
{
    public class HistoryItemModel : DataModelBase<InspectionHistoryItem>
    {
        public HistoryItemModel(InspectionHistoryItem dataContract)
            :base(dataContract)
        {
            
        }

        public string RoNumberCaption
        {
            get
            {
                return DescriptionHelper.GetHistoryDescription(RoNumber);
            }
        }

        public string VehicleInfo
        {
            get
            {
                // With both model and year missing, the joined value is a single space, since
                // String.Concat treats null as empty; that is what reaches the helper.
                var value = String.Concat(DataContract.VehicleModel, " ", DataContract.VehicleYear);

                return PropertyFormattingHelper.GetBlancableString(value);
            }
        }

        public string Plates
        {
            get
            {
                return PropertyFormattingHelper.GetBlancableString(DataContract.Plates);
            }
        }

        public string CustomerName
        {
            get
            {
                var value = String.Concat(DataContract.CustomerFirstName, " ", DataContract.CustomerLastName);

                return PropertyFormattingHelper.GetBlancableString(value);
            }
        }

        public string InChargeTeamMemberFullName
        {
            get
            {
                // The " - " separator is always included, so the value is never empty, even when
                // both the initials and the name are null.
                var value = String.Concat(DataContract.InChargeTeamMemberInitials, " - ", DataContract.InChargeTeamMemberFullName);

                return PropertyFormattingHelper.GetBlancableString(value);
            }
        }

        public string AssignedToTeamMemberFullName
        {
            get
            {
                var value = String.Concat(DataContract.AssignedToTeamMemberInitials, " - ", DataContract.AssignedToTeamMemberFullName);

                return PropertyFormattingHelper.GetBlancableString(value);
            }
        }

        public string Date
        {
            get
            {
                return FormatHelper.ConvertToShortDateTimeWithoutYear(DataContract.Date);
            }
        }

        public InspectionStatus Status
        {
            get
            {
                return DataContract.Status;
            }
        }

        public bool NeedResend
        {
            get
            {
                return Status == InspectionStatus.Sent;
            }
        }

        public bool NeedResume
        {
            get
            {
                return Status == InspectionStatus.Occupied;
            }
        }

        public bool NeedResendOrResume
        {
            get
            {
                // Status holds one value, so at most one of the two flags is true. OnItemUpdated
                // notifies only this combined flag, not its two parts.
                return NeedResend || NeedResume;
            }
        }

        public bool IsEmpty
        {
            get
            {
                // An item counts as empty only when every identifying field is blank and it is
                // still InMemory. Vin, Plates and RoNumber use IsNullOrEmpty, so a whitespace-only
                // value there makes the item non-empty, while the model and name checks ignore
                // whitespace.
                return String.IsNullOrEmpty(DataContract.Vin)
                    && String.IsNullOrWhiteSpace(DataContract.VehicleModel)
                    && String.IsNullOrWhiteSpace(DataContract.CustomerFirstName)
                    && String.IsNullOrWhiteSpace(DataContract.CustomerLastName)
                    && String.IsNullOrEmpty(DataContract.Plates)
                    && String.IsNullOrEmpty(RoNumber)
                    && Status == InspectionStatus.InMemory;
            }
        }

        public bool CanOpenOnHistoryDetails
        {
            get
            {
                // Details open for any status except InMemory and Empty; this check looks only at
                // Status and is independent of the content check in IsEmpty.
                return Status != InspectionStatus.InMemory
                    && Status != InspectionStatus.Empty;
            }
        }

        public int InspectionId
        {
            get
            {
                return DataContract.InspectionId;
            }
        }

        public string RoNumber
        {
            get
            {
                return DataContract.RoNumber;
            }
        }

        public string TowerNumberCaption
        {
            get
            {
                return PropertyFormattingHelper.GetFormattedTowerLabel(DataContract.TowerNumber);
            }
        }

        public string TowerColor { get { return DataContract.TowerColor; } }

        internal void OnItemUpdated()
        {
            // The notified names leave out InspectionId, both team member names, NeedResend and
            // NeedResume, so bindings to those don't refresh through this method.
            OnPropertyChanged("Status");
            OnPropertyChanged("RoNumberCaption");
            OnPropertyChanged("CustomerName");
            OnPropertyChanged("VehicleInfo");
            OnPropertyChanged("Date");
            OnPropertyChanged("NeedResendOrResume");
            OnPropertyChanged("IsEmpty");
            OnPropertyChanged("TowerNumberCaption");
            OnPropertyChanged("TowerColor");
            OnPropertyChanged("Plates");
        }
    }
}
