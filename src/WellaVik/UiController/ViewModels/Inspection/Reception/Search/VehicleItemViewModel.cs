using WellaVik.Common.Constants;
using WellaVik.DataContract.WebApi.CustomerSearch.Dto;
using WellaVik.UI.UiController.Helpers;
using WellaVik.UiController.Models.Base;

namespace WellaVik.UiController.ViewModels.Inspection.Reception.Search;

/// <summary>
/// Presents one vehicle from a customer in a selection list. It formats make, model and year into a
/// caption. Plate and VIN each pass through GetBlancableString before being put into the popup
/// format strings.
/// </summary>
public class VehicleItemViewModel : DataModelBase<VehicleDto>
{
    public VehicleItemViewModel(VehicleDto dataContract) : base(dataContract) { }
        
    public string VehicleInfoCaption => PropertyFormattingHelper.GetVehicleCaption(DataContract.Make, DataContract.Model, DataContract.Year);

    internal string Plates => PropertyFormattingHelper.GetBlancableString(DataContract.Plates);

    public string PlatesCaption => string.Format(CmMessages.SelectVehiclePopup.PlatesFormat, Plates);
        
    internal string Vin => PropertyFormattingHelper.GetBlancableString(DataContract.Vin);

    public string VinCaption => string.Format(CmMessages.SelectVehiclePopup.VinFormat, Vin);
}
