/*
 * Returns repair types, each with its details and comments, plus the inherited result fields.
 */
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace RepairLibrary.DataContract.API.Mobile.New
{
    [DataContract]
    public class RepairTypeListResult : MobileApiResult
    {
        [DataMember]
        public List<RepairType> RepairTypeList { get; set; }
    }
}
