/*
 * One technical interval, holding a value kept as a string and the parameter strings listed with
 * it.
 */
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace RepairLibrary.DataContract.API.Mobile.New
{
    [DataContract]
    public class RepairTypeTechnicalInterval
    {
        [DataMember]
        public string Value { get; set; }

        [DataMember]
        public List<string> Parameters { get; set; }
    }
}
