/*
 * Async customer search; vin, plates and mobile all default to null, so a caller can omit any of
 * them.
 */
using System.Threading.Tasks;
using WellaVik.DataContract.WebApi.CustomerSearch.Dto;

namespace WellaVik.WcfClient.WebApi.CustomerSearch {
    public interface ICustomerSearchWebService {
        Task<SearchCustomerResponse> Search(string vin = null, string plates = null, string mobile = null);
    }
}
