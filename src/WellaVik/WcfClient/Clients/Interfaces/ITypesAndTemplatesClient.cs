/*
 * Contract for a client whose single parameterless Get returns templates and types data.
 */
#region

using WellaVik.WcfClient.Dto.TypesAndTemplates;

#endregion

namespace WellaVik.WcfClient.Clients.Interfaces
{
    public interface ITypesAndTemplatesClient
    {
        TemplatesAndTypesResultDataContract Get();
    }
}
