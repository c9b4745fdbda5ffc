/*
 * Per-shop settings sent to the mobile app. The first members are the shop's id and name. After
 * them come many feature switches, signature texts, required-field flags and a few numeric or
 * string values. Nearly all members are bools. DataContractSerializer does not run constructors,
 * so a bool missing from an incoming message stays false, and a feature is off unless it is sent
 * as true. No Order is set on any member, so the serializer writes the members in alphabetical
 * order rather than declaration order.
 */
using System.Runtime.Serialization;

namespace RepairLibrary.DataContract.API.Mobile.New
{
    [DataContract]
    public class RepairShopInfo
    {
        [DataMember]
        public int RepairShopId { get; set; }
        [DataMember]
        public string RepairShopName { get; set; }
        /// <summary>
        /// Paired with the GalleryUrl string below; the two are separate members.
        /// </summary>
        [DataMember]
        public bool EnableLiveGallery { get; set; }
        [DataMember]
        public string GalleryUrl { get; set; }
        [DataMember]
        public bool UseManufacturerApprovedTemplateFeature { get; set; }
        [DataMember]
        public bool UseKbaField { get; set; }
        [DataMember]
        public bool AddOnlyMode { get; set; }
        [DataMember]
        public bool ShowConsumerInformationToTechnicians { get; set; }
        [DataMember]
        public bool ShowAccountOverdueMessage { get; set; }
        /// <summary>
        /// This first signature switch is followed by its own text and checkbox strings.
        /// </summary>
        [DataMember]
        public bool EnableElectronicSignature { get; set; }
        [DataMember]
        public string ElectronicSignatureText { get; set; }
        [DataMember]
        public string ElectronicSignatureCheckbox { get; set; }
        [DataMember]
        public bool IsBidirectionalIntegrationEnabled { get; set; }
        /// <summary>
        /// The RO number flags (input allowed, automatic creation) are independent bools. Nothing
        /// in this type makes one depend on the other.
        /// </summary>
        [DataMember]
        public bool IsRoNumberInputAllowed { get; set; }
        [DataMember]
        public bool IsPartsSupplierFeatureEnabled { get; set; }
        [DataMember]
        public bool IsCMIntegratedWithRepairShopManagementSystem { get; set; }
        [DataMember]
        public bool AutomaticallyCreateRoNumbers { get; set; }
        [DataMember]
        public bool IsInactive { get; set; }
        [DataMember]
        public string CountryAdditionalSupportEmail { get; set; }
        [DataMember]
        public bool AutomaticallyInCharge { get; set; }
        [DataMember]
        public bool EnablePhoneCalls { get; set; }
        [DataMember]
        public bool EnableLiveStreamFeature { get; set; }
        [DataMember]
        public bool EnableTechnicianSignature { get; set; }
        /// <summary>
        /// A plain int, so it reads 0 when it is omitted from a message.
        /// </summary>
        [DataMember]
        public int RepairOrderHistoryAgeDays { get; set; }
        [DataMember]
        public bool EnableRepairOrderHistoryServerSearch { get; set; }
        /// <summary>
        /// The delivery signature has its own enable flag and its own text and checkbox pair, apart
        /// from the ElectronicSignature trio above.
        /// </summary>
        [DataMember]
        public bool EnableElectronicDeliverySignature { get; set; }
        [DataMember]
        public string ElectronicDeliverySignatureText { get; set; }
        [DataMember]
        public string ElectronicDeliverySignatureCheckbox { get; set; }
        [DataMember]
        public bool HideAddInspectionItemFeature { get; set; }
        [DataMember]
        public bool EnableItemJobs { get; set; }
        [DataMember]
        public bool IsAppointmentsIntegrationEnabled { get; set; }
        [DataMember]
        public bool IsWarrantyHistoryEnabled { get; set; }
        [DataMember]
        public bool IsOffersEnabled { get; set; }
        [DataMember]
        public bool IsOrderHistoryEnabled { get; set; }
        [DataMember]
        public bool VehicleReceptionIntegrationEnabled { get; set; }
        /// <summary>
        /// The reception and delivery signature requirement flags are separate members from the
        /// enable switches above.
        /// </summary>
        [DataMember]
        public bool IsReceptonSignatureRequired { get; set; }
        [DataMember]
        public bool IsDeliverySignatureRequired { get; set; }
        /// <summary>
        /// From here through IsDeliveryHourRequired, each flag marks one input field as mandatory,
        /// and each is set independently.
        /// </summary>
        [DataMember]
        public bool IsNameRequired { get; set; }
        [DataMember]
        public bool IsLastNameRequired { get; set; }
        [DataMember]
        public bool IsEmailRequired { get; set; }
        [DataMember]
        public bool IsMobileRequired { get; set; }
        [DataMember]
        public bool IsPlatesRequired { get; set; }
        [DataMember]
        public bool IsBrandRequired { get; set; }
        [DataMember]
        public bool IsModelRequired { get; set; }
        [DataMember]
        public bool IsYearRequired { get; set; }
        [DataMember]
        public bool IsMileageRequired { get; set; }
        [DataMember]
        public bool IsVINRequired { get; set; }
        [DataMember]
        public bool IsTowerRequired { get; set; }
        [DataMember]
        public bool IsOrderTypeRequired { get; set; }
        [DataMember]
        public bool IsDeliveryDayRequired { get; set; }
        [DataMember]
        public bool IsDeliveryHourRequired { get; set; }
        /// <summary>
        /// A team member signature switch, distinct from EnableTechnicianSignature.
        /// </summary>
        [DataMember]
        public bool IsTeamMemberSignatureEnabled { get; set; }
    }
}
