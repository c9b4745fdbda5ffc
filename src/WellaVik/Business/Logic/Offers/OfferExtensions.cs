/*
 * Maps the offer entity to its dto and copies dto values back onto an existing entity, reporting
 * whether any field changed.
 */
using WellaVik.Business.DataAccess.Entities.Offers;
using WellaVik.DataContract.WebApi.Offers.Dto;

namespace WellaVik.Business.Logic.Offers;

/// <summary>
/// Extension Methods for Offer Entity
/// </summary>
public static class OfferExtensions
{
    /// <summary>
    /// ToDto
    /// </summary>
    /// <returns>Returns Offer Dto</returns>
    public static OfferDto? ToDto(this Offer? model)
    {
        // A null entity maps to a null dto instead of throwing.
        if (model == null)
        {
            return null;
        }

        return new OfferDto
        {
            Title = model.Title,
            Description = model.Description,
            Price = model.Price,
        };
    }

    /// <summary>
    /// Apply properties from Dto
    /// </summary>
    /// <returns>true if any updates were applied</returns>
    public static bool ApplyFromDto(this Offer model, OfferDto dto)
    {
        if (model == null)
        {
            throw new ArgumentNullException(nameof(model));
        }

        if (dto == null)
        {
            throw new ArgumentNullException(nameof(dto));
        }

        // isUpdated starts false and turns true on any differing field. For example, matching
        // Title and Description with a changed Price returns true, and only Price is written.
        bool isUpdated = default;

        if (model.Title != dto.Title)
        {
            model.Title = dto.Title;
            isUpdated = true;
        }

        if (model.Description != dto.Description)
        {
            model.Description = dto.Description;
            isUpdated = true;
        }

        if (model.Price != dto.Price)
        {
            model.Price = dto.Price;
            isUpdated = true;
        }

        return isUpdated;
    }
}
