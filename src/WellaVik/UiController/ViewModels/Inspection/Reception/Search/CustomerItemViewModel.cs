using System.Collections.Generic;
using System.Linq;
using WellaVik.Common.Constants;
using WellaVik.DataContract.WebApi.CustomerSearch.Dto;
using WellaVik.UI.UiController.Helpers;
using WellaVik.UiController.Models.Base;

namespace WellaVik.UiController.ViewModels.Inspection.Reception.Search;

/// <summary>
/// Presents one customer search hit in a selection list, with formatted name, mobile number and the
/// plates of all the customer's vehicles. For example, vehicles with plates "A1" and "B2" give
/// Plates "A1, B2". Each plate passes through GetBlancableString, and the text is then put into the
/// popup format.
/// </summary>
public class CustomerItemViewModel : DataModelBase<CustomerDto>
{
    public CustomerItemViewModel(CustomerDto dataContract) : base(dataContract) { }

    public string CustomerFullName => PropertyFormattingHelper.GetFullNameString(DataContract.FirstName, DataContract.LastName);

    internal string Mobile => PropertyFormattingHelper.GetBlancableString(DataContract.Mobile);

    public string MobileCaption => string.Format(CmMessages.SelectCustomerPopup.MobileFormat, Mobile);

    internal List<string> PlatesList => DataContract.Vehicles.Select(x => PropertyFormattingHelper.GetBlancableString(x.Plates)).ToList();

    internal string Plates => string.Join(", ", PlatesList);

    public string PlatesCaption => string.Format(CmMessages.SelectCustomerPopup.PlatesFormat, Plates);
}
