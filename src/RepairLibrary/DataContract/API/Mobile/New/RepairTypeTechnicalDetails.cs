/*
 * Technical details of a repair type, made of a list of parameter strings and a list of intervals,
 * each interval carrying its own value and parameters.
 */
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace RepairLibrary.DataContract.API.Mobile.New
{
    [DataContract]
    public class RepairTypeTechnicalDetails
    {
        [DataMember]
        public List<string> Parameters { get; set; }

        [DataMember]
        public List<RepairTypeTechnicalInterval> IntervalList { get; set; }
    }
}
