/*
 * Searches customers asynchronously by a query string, with a VehicleInfoSearchProperty value
 * passed alongside to select the search property.
 */
using WellaVik.Business.Inspections.QueryStack.Services.VehicleInfo.Enums;
using WellaVik.DataContract.WebApi.CustomerSearch.Dto;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace WellaVik.Business.Inspections.QueryStack.Services.CustomerSearch;

public interface ICustomerSearchService
{
    Task<List<CustomerDto>> Search(string query, VehicleInfoSearchProperty searchProperty);
}
