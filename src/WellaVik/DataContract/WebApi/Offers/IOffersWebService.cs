/*
 * Fetches the offer list asynchronously and takes no parameters.
 */
using System.Threading.Tasks;
using WellaVik.DataContract.WebApi.Offers.Dto;

namespace WellaVik.DataContract.WebApi.Offers
{
    public interface IOffersWebService
    {
        Task<OfferListResult> GetOffers();
    }
}
