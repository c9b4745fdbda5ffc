/*
 * Fetches a manufacturer-approved template from the server for an inspection and records the
 * result locally. Before the network call it makes sure a details row exists, is saved and is
 * linked to the inspection. If the server returns a template, it is applied inside a database
 * operation and the inspection is flagged as having the template selected. The server response is
 * then stored on the details row. Details rows are read and written through one shared static
 * repository.
 */
using WellaVik.Common.Constants;
using WellaVik.WcfClient;
using OrmTest;
using RepairLibrary.DataContract.API.Mobile.New;

namespace OrmTest;

public static class ManufacturerApprovedTemplateLogic
{
    static SqliteRepository<ManufacturerApprovedTemplateDetails> _ManufacturerApprovedTemplateDetailsRepository = new SqliteRepository<ManufacturerApprovedTemplateDetails>();

    public static ManufacturerApprovedTemplateDetails? GetById(int id)
    {
        return _ManufacturerApprovedTemplateDetailsRepository.GetById(id);
    }
    public static ManufacturerApprovedTemplateResult? GetManufacturerApprovedTemplateFromServer(Inspection inspection, ManufacturerApprovedTemplateInfo data)
    {

        ManufacturerApprovedTemplateDetails? manufacturerApprovedTemplateDetails = null;
        if (inspection.ManufacturerApprovedTemplateId == null)
        {
            manufacturerApprovedTemplateDetails = new ManufacturerApprovedTemplateDetails { ForKba = inspection.Kba, ForVin = inspection.Vin };
        }
        else
        {
            // Without a stored template id a fresh details row is created for the inspection's Kba
            // and Vin; otherwise the stored row is reused, or a fresh one is made if that id is gone.
            manufacturerApprovedTemplateDetails = GetById((int)inspection.ManufacturerApprovedTemplateId)
                ?? new ManufacturerApprovedTemplateDetails { ForKba = inspection.Kba, ForVin = inspection.Vin };
        }
        // The details row is saved before its Id is copied onto the inspection, so this link is
        // persisted even when the server call below returns null.
        Save(manufacturerApprovedTemplateDetails);
        inspection.ManufacturerApprovedTemplateId = manufacturerApprovedTemplateDetails.Id;
        InspectionLogic.Save(inspection);


        var client = new CM4LibraryMobileClient();
        var res = client.GetManufacturerApprovedTemplate(data);
        // A null response ends here, leaving the details row and the inspection link saved but
        // without received data.
        if (res == null)
            return null;
        if (res.Template != null)
            DbContext.RunDbOperation(() =>
            {
                ApplyManufacturerApprovedTemplate(manufacturerApprovedTemplateDetails, res.Template);
                // The inspection is re-read by Id inside the database operation before the flag is
                // set, and the lambda reassigns the captured parameter with that fresh copy.
                inspection = InspectionLogic.GetById(inspection.Id);
                inspection.IsManufacturerApprovedTemplateSelected = true;
                InspectionLogic.Save(inspection);
            });
        // The response is stored whether or not it carried a template, and the details row is
        // saved a second time to keep it.
        manufacturerApprovedTemplateDetails.LastReceivedVechicleData = res;
        Save(manufacturerApprovedTemplateDetails);
        return res;
    }
    public static void Save(ManufacturerApprovedTemplateDetails manufacturerApprovedTemplateDetails)
    {
        _ManufacturerApprovedTemplateDetailsRepository.Save(manufacturerApprovedTemplateDetails);
    }

    static void ApplyManufacturerApprovedTemplate(ManufacturerApprovedTemplateDetails manufacturerApprovedTemplateDetails, ManufacturerApprovedTemplate serverManufacturerApprovedTemplate)
    {
        // The template is the stored one of that server id, else it is stored with the systems
        // the server sent, so the details link a saved template.
        var newInspectionFormTemplate = InspectionFormTemplateLogic.GetByServerId(serverManufacturerApprovedTemplate.InspectionFormTemplateId)
            ?? InspectionFormTemplateLogic.CreateOrChange(serverManufacturerApprovedTemplate.InspectionFormTemplateId,
                CmMessages.ManufacturerApprovedTemplate.DefaultText, null, true,
                (serverManufacturerApprovedTemplate.InspectionFormSystemList ?? new List<InspectionFormSystem>()).Select(x => (x.InspectionFormSystemName,
                    (x.RepairTypeList ?? new List<RepairType>()).Select(t => (t.RepairId, t.RepairName, t.Details)))));
        manufacturerApprovedTemplateDetails.InspectionFormTemplateId = newInspectionFormTemplate.Id;
        Save(manufacturerApprovedTemplateDetails);
    }

    /// <summary>
    /// Removes only the details row by id; nothing shown here clears an inspection's reference to
    /// it.
    /// </summary>
    internal static void DeleteById(int manufacturerApprovedTemplateDetailsId)
    {
        DbContext.Delete<ManufacturerApprovedTemplateDetails>(manufacturerApprovedTemplateDetailsId);
    }
}
