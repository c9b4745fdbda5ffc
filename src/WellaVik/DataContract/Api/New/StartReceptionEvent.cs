/*
 * Response carrying one reception start event, made up of an integer ID and a date.
 */
using System;
using System.Runtime.Serialization;
using RepairLibrary.DataContract.API.Mobile.New;

namespace WellaVik.DataContract.Api.New
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/RepairLibrary.DataContract.API.Mobile.New")]
    public class GetStartReceptionEventResult : MobileApiResult
    {
        [DataMember]
        public StartReceptionEvent StartReceptionEvent { get; set; }
    }

    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/RepairLibrary.DataContract.API.Mobile.New")]
    public class StartReceptionEvent
    {
        [DataMember]
        public int StartReceptionEventId { get; set; }

        /// <summary>
        /// Non-nullable DateTime, so a result without a date arrives as DateTime.MinValue rather
        /// than null.
        /// </summary>
        [DataMember]
        public DateTime StartReceptionDate { get; set; }
    }
}
