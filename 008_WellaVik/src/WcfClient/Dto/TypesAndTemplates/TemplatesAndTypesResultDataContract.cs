using System.Runtime.Serialization;

namespace WellaVik.WcfClient.Dto.TypesAndTemplates
{
    [DataContract]
    public class TemplatesAndTypesResultDataContract
    {
    }
}
