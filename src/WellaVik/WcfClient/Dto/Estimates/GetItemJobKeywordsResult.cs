/*
 * Response that adds a list of job keyword strings to the shared MobileApiResult base.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using RepairLibrary.DataContract.API.Mobile.New;

namespace WellaVik.WcfClient.Dto.Estimates
{
    [DataContract]
    public class GetItemJobKeywordsResult : MobileApiResult
    {
        [DataMember]
        public List<string> Keywords { get; set; }
    }
}
