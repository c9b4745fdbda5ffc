using System.Runtime.Serialization;

namespace WellaVik.WcfClient.Dto.Estimates
{
    [DataContract]
    public class GetItemJobKeywordsResult
    {
    }
}
