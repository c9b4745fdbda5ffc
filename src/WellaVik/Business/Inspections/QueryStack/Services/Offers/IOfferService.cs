/*
 * Returns the offer list synchronously as OfferDto items and takes no filter.
 */
using WellaVik.DataContract.WebApi.Offers.Dto;
using System.Collections.Generic;

namespace WellaVik.Business.Inspections.QueryStack.Services.Offers;

public interface IOfferService
{
    IList<OfferDto> GetOffers();
}
