using WellaVik.Business.Logic.Offers;
using WellaVik.DataContract.WebApi.Offers.Dto;

namespace WellaVik.Business.Inspections.QueryStack.Services.Offers;

/// <summary>
/// The offers stored by the last refresh from the server, in the server's order.
/// </summary>
public class OfferService : IOfferService
{
    public IList<OfferDto> GetOffers()
    {
        return OffersLogic.GetAll().OrderBy(x => x.Id).Select(x => x.ToDto()).ToList();
    }
}
