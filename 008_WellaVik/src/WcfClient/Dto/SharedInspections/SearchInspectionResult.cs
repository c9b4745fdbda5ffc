using System.Runtime.Serialization;

namespace WellaVik.WcfClient.Dto.SharedInspections
{
    [DataContract]
    public class SearchInspectionResult
    {
    }
}
