/*
 * Inspection operations, and the interfaces through which the client serves as a
 * types-and-templates, job and shared-inspections client. Every method here goes through Call, so
 * each request is serialized and posted under its operation name.
 */
#region

using RepairLibrary.DataContract.API.Mobile.New;
using WellaVik.DataContract.Api.New;
using WellaVik.WcfClient.Clients.Interfaces;
using WellaVik.WcfClient.Dto.Estimates;
using WellaVik.WcfClient.Dto.SharedInspections;
using WellaVik.WcfClient.Dto.TypesAndTemplates;

#endregion

namespace OrmTest
{
    /// <summary>
    /// Inspection operations of the main mobile API: types and templates, job catalogue, shared
    /// inspections, pause reasons and phases.
    /// </summary>
    public partial class CM4LibraryMobileClient : ITypesAndTemplatesClient, IEstimateJobClient, ISharedInspectionsClient
    {
        /// <summary>
        /// An explicit interface member, reachable only through an ITypesAndTemplatesClient
        /// reference. Its operation name is given as a string, since the method name Get differs
        /// from it.
        /// </summary>
        TemplatesAndTypesResultDataContract ITypesAndTemplatesClient.Get()
        {
            return Call<TemplatesAndTypesResultDataContract>("GetTypesAndTemplates", null);
        }

        public GetItemJobHierarchyResult GetItemJobHierarchy(GetItemJobHierarchyInfo request)
        {
            return Call<GetItemJobHierarchyResult>(nameof(GetItemJobHierarchy), request);
        }

        /// <summary>
        /// Takes a plain MobileApiRequest rather than its own info type. It is serialized like any
        /// other request.
        /// </summary>
        public GetItemJobKeywordsResult GetItemJobKeywords(MobileApiRequest request)
        {
            return Call<GetItemJobKeywordsResult>(nameof(GetItemJobKeywords), request);
        }

        public SearchInspectionResult SearchInspection(SearchInspectionInfo searchInspectionInfo)
        {
            return Call<SearchInspectionResult>(nameof(SearchInspection), searchInspectionInfo);
        }

        public InspectionDataResult GetInspectionData(InspectionDataInfo inspectionDataInfo)
        {
            return Call<InspectionDataResult>(nameof(GetInspectionData), inspectionDataInfo);
        }

        /// <summary>
        /// Takes no request, so nothing is serialized and Call passes null content.
        /// </summary>
        public GetPauseReasonListResult GetPauseReasonList()
        {
            return Call<GetPauseReasonListResult>(nameof(GetPauseReasonList), null);
        }

        public GetPhaseListResult GetPhaseList()
        {
            return Call<GetPhaseListResult>(nameof(GetPhaseList), null);
        }
    }
}
