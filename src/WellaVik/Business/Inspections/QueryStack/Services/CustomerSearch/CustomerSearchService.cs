/*
 * Searches customers through the web service by one field. The search property decides whether the
 * query is sent as the VIN, the plates or the mobile number, and the other two are sent as empty
 * strings. Any exception is logged as a warning and returned as null. So a null result can mean a
 * failure or a missing response.
 */
using WellaVik.Business.Inspections.QueryStack.Services.VehicleInfo.Enums;
using WellaVik.Common.Helpers;
using WellaVik.DataContract.WebApi.CustomerSearch.Dto;
using WellaVik.WcfClient.WebApi.CustomerSearch;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace WellaVik.Business.Inspections.QueryStack.Services.CustomerSearch
{
    public class CustomerSearchService : ICustomerSearchService
    {
        private readonly ICustomerSearchWebService _webService;

        public CustomerSearchService(ICustomerSearchWebService webService)
        {
            if (webService == null) throw new ArgumentNullException("webService");
            _webService = webService;
        }

        public async Task<List<CustomerDto>> Search(string query, VehicleInfoSearchProperty searchProperty)
        {
            try
            {
                // The call is awaited inside the try, so faults from the asynchronous service call
                // are also caught here.
                return await SearchImplement(query, searchProperty);
            }
            catch (Exception ex)
            {
                LogHelper.WarnException(ex);
                return null;
            }
        }

        private async Task<List<CustomerDto>> SearchImplement(string query, VehicleInfoSearchProperty searchProperty)
        {
            string vin = "", plates = "", mobile = "";
            // A property outside these three cases leaves all three fields empty.
            switch (searchProperty)
            {
                case VehicleInfoSearchProperty.Vin:
                    vin = query;
                    break;
                case VehicleInfoSearchProperty.Plates:
                    plates = query;
                    break;
                case VehicleInfoSearchProperty.Mobile:
                    mobile = query;
                    break;
            }

            var result = await _webService.Search(vin, plates, mobile);

            // A null response from the service becomes a null list instead of throwing.
            return result?.Customers;
        }
    }
}
