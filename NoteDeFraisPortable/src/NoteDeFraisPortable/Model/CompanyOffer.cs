/*
 * Models a company's offer period: company, start and end dates, current and future offer type,
 * licence count and coupon links. It can be built from offer type details or from explicit dates.
 * A history subclass adds a start and end time for each recorded version.
 */
using System;
using System.Runtime.Serialization;
using Bratera.Service.Common;
using Bratera.Service.Offer;
using NoteDeFraisPortable.WebService;
using NoteDeFraisPortable.WebService.Api.Interfaces;

namespace NoteDeFraisPortable.Model
{
  [DataContract(Namespace = Constantes.XmlNamespaceName)]
  public class CompanyOffer : IWithId, IPersistentObject, IWithOfferReminders, IWithLastChangedBy, IOfferPublicApi
  {
    public CompanyOffer()
    {
      // The other constructors chain through this(), so every constructed offer gets a new Guid
      // and a UTC creation time.
      Id = Guid.NewGuid();
      CreationDate = DateTime.UtcNow;
    }

    public CompanyOffer(Guid companyId, DateTime startDate, OfferTypeDetails offerDetails, Guid? couponId, int licencesCount, TimeSpan? overrideDuration = null, OfferType? futureOfferType = null) : this()
    {
      Company_Id = companyId;
      StartDate = startDate;

      // EndDate precedence is: an explicit override duration, then the details' OfferDays,
      // otherwise null for an open-ended offer. For example, OfferDays 30 gives the start date
      // plus 30 days.
      if (overrideDuration.HasValue)
        EndDate = startDate.Add(overrideDuration.Value);
      else if (offerDetails.OfferDays != null)
        EndDate = startDate.AddDays((double)offerDetails.OfferDays);
      else
        EndDate = null;

      OfferType = offerDetails.Id;
      // Without a futureOfferType, the offer is expected to stay on the same type.
      FutureOfferType = futureOfferType ?? offerDetails.Id;
      Coupon_Id = couponId;
      LicencesCount = licencesCount;
    }

    public CompanyOffer(Guid companyId, DateTime startDate, DateTime? endDate, OfferType offerType, Guid? couponId, int licencesCount) : this()
    {
      Company_Id = companyId;
      StartDate = startDate;
      EndDate = endDate;
      OfferType = offerType;
      FutureOfferType = offerType;
      Coupon_Id = couponId;
      LicencesCount = licencesCount;
    }

    [DataMember]
    public Guid Id { get; set; }

    [DataMember]
    public DateTime? CreationDate { get; set; }

    [DataMember]
    public Guid Company_Id { get; set; }

    [DataMember]
    public DateTime StartDate { get; set; }

    [DataMember]
    public DateTime? EndDate { get; set; }

    [DataMember]
    public OfferType OfferType { get; set; }

    [DataMember]
    public OfferType FutureOfferType { get; set; }

    [DataMember]
    public string OfferRemindersStr { get; set; }

    [DataMember]
    public int LicencesCount { get; set; }

    [DataMember(IsRequired = false)]
    public Guid? Coupon_Id { get; set; }

    [DataMember(IsRequired = false)]
    public Guid? Tracking_Coupon_Id { get; set; }

    [DataMember]
    public DateTime? CouponStartDate { get; set; }

    public double? GetOfferDurationInDays()
    {
      // Returns null for an open-ended offer, otherwise the fractional day count. For example, 36
      // hours gives 1.5.
      return EndDate == null ? (double?)null : ((double)(EndDate - StartDate).Value.TotalDays);
    }

    /// <summary>
    /// AlwaysFree and Free always count as free. ImplementationOffer counts as free unless
    /// excludeImplemOffer is true.
    /// </summary>
    public bool IsFree(bool excludeImplemOffer = false) => (OfferType == OfferType.AlwaysFree || (!excludeImplemOffer && OfferType == OfferType.ImplementationOffer)) || OfferType == OfferType.Free;
  }

  [DataContract(Namespace = Constantes.XmlNamespaceName)]
  public class CompanyOfferHistory : CompanyOffer, IWithStartTimeAndEndTime
  {
    [DataMember]
    public DateTime StartTime { get; set; }

    [DataMember]
    public DateTime EndTime { get; set; }
  }
}
