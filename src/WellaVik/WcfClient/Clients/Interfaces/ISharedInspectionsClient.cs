/*
 * Contract for a client with three request/result calls: searching inspections, fetching the data
 * of an inspection, and getting a repair order by VIN.
 */
#region Usings

using WellaVik.WcfClient.Dto.SharedInspections;
using RepairLibrary.DataContract.API.Mobile.New;

#endregion

namespace WellaVik.WcfClient.Clients.Interfaces
{
    public interface ISharedInspectionsClient
    {
        /// <summary>
        /// Each call takes its own Info object and returns the matching Result type.
        /// </summary>
        SearchInspectionResult SearchInspection(SearchInspectionInfo searchInspectionInfo);

        InspectionDataResult GetInspectionData(InspectionDataInfo inspectionDataInfo);

        GetRepairOrderByVinResult GetRepairOrderByVin(GetRepairOrderByVinInfo vinInfo);
    }
}
