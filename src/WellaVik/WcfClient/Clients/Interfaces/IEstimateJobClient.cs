/*
 * Contract for a client that fetches an item job hierarchy from a typed request, and item job
 * keywords from a generic mobile API request.
 */
#region

using WellaVik.WcfClient.Dto.Estimates;
using RepairLibrary.DataContract.API.Mobile.New;

#endregion

namespace WellaVik.WcfClient.Clients.Interfaces
{
    public interface IEstimateJobClient
    {
        GetItemJobHierarchyResult GetItemJobHierarchy(GetItemJobHierarchyInfo request);

        GetItemJobKeywordsResult GetItemJobKeywords(MobileApiRequest request);
    }
}
