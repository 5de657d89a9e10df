/*
 * Declares an offer's public API shape: an id, a start date with a nullable end date, and current
 * and future offer types.
 */
using NoteDeFraisPortable.Model;
using System;

namespace NoteDeFraisPortable.WebService.Api.Interfaces
{
    public interface IOfferPublicApi
    {
        Guid Id { get; set; }
        DateTime StartDate { get; set; }
        DateTime? EndDate { get; set; }
        OfferType OfferType { get; set; }
        OfferType FutureOfferType { get; set; }

    }
}
