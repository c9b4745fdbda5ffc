/*
 * Filter input that pairs a VIN and a KBA string with a list of selected schedule criteria.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using RepairLibrary.DataContract.API.Mobile.New;

namespace WellaVik.DataContract.Api.Mobile
{
    /// <summary>
    /// The contract namespace ends in Mobile rather than Mobile.New, so its elements are written
    /// under a different XML namespace from the .New contracts in this document.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/RepairLibrary.DataContract.API.Mobile")]
    public class ManufacturerApprovedFilterData
    {
        #region Public Properties

        [DataMember]
        public string VIN { get; set; }

        [DataMember]
        public string KBA { get; set; }

        [DataMember]
        public List<ScheduleSelectionCriterion> SelectedItemList { get; set; }

        #endregion

    }
}
