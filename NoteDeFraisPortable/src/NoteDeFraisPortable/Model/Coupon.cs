/*
 * Defines coupons and their validity checks, a history variant, an input wrapper and
 * ExtendedCoupon. ExtendedCoupon copies a coupon and derives how many coupon months a company has
 * left from its offers. The file also defines OfferEvent, which records a change on an element
 * with its old and new values serialized as JSON, and reads them back as typed values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using NoteDeFraisPortable.Helpers;

namespace NoteDeFraisPortable.Model
{
  [DataContract(Namespace = Constantes.XmlNamespaceName)]
  public class Coupon : IWithId, IPersistentObject, IWithLastChangedBy
  {
    [DataMember]
    public Guid Id { get; set; }

    [DataMember]
    public string Description { get; set; }

    [DataMember]
    public CouponType CouponType { get; set; }

    #region Discount

    [DataMember]
    public int? CouponDurationInDays { get; set; }

    [DataMember]
    public int? DiscountValue { get; set; }

    #endregion Discount

    [DataMember]
    public string CouponCode { get; set; }

    [DataMember]
    public bool IsActive { get; set; }

    [DataMember]
    public DateTime DateCreation { get; set; }

    [DataMember]
    public DateTime? RedeemEndDate { get; set; }

    [DataMember]
    public string UtmCompaign { get; set; }

    [DataMember]
    public string UtmContent { get; set; }

    [DataMember]
    public string UtmMedium { get; set; }

    [DataMember]
    public string UtmSource { get; set; }

    [DataMember]
    public string UtmTerm { get; set; }

    [DataMember]
    public Guid? Partner_Id { get; set; }

    public bool IsCouponValid()
    {
      // The coupon is valid when it is active and either has no redeem end date or the current UTC
      // time is strictly before that date.
      return IsActive && (!RedeemEndDate.HasValue || DateTime.Compare(DateTime.UtcNow, RedeemEndDate.Value) == -1);
    }

    public bool IsCouponDiscountValid()
    {
      return IsCouponValid() && IsCouponDiscount();
    }

    public bool IsCouponDiscount()
    {
      // The check is case-insensitive, and CouponCode must be non-null here. A discount coupon
      // whose code contains "tracking" does not count as a discount.
      return CouponType == CouponType.Discount && !CouponCode.ToLowerInvariant().Contains("tracking");
    }

    public bool IsCouponExtensionExpired()
    {
      // An expired extension is active, has a redeem end date, and the current time is strictly
      // after it. At exactly that instant the coupon is neither valid nor expired.
      return CouponType.Equals(CouponType.Extension) && IsActive && RedeemEndDate.HasValue && DateTime.Compare(DateTime.UtcNow, RedeemEndDate.Value) == 1;
    }
  }

  [DataContract(Namespace = Constantes.XmlNamespaceName)]
  public class CouponHistory : Coupon, IWithStartTimeAndEndTime
  {
    [DataMember]
    public DateTime StartTime { get; set; }

    [DataMember]
    public DateTime EndTime { get; set; }
  }

  [DataContract(Namespace = Constantes.XmlNamespaceName)]
  public class CouponInput
  {
    public CouponInput(string couponCode)
    {
      CouponCode = couponCode;
    }

    [DataMember]
    public string CouponCode { get; set; }
  }

  [DataContract(Namespace = Constantes.XmlNamespaceName)]
  public class ExtendedCoupon : Coupon
  {
    public ExtendedCoupon() { }

    /// <summary>
    /// Only the listed fields are copied; the UTM fields and Partner_Id are left unset. Passing
    /// utcNow fixes the clock used for the month computation.
    /// </summary>
    public ExtendedCoupon(Coupon coupon, List<CompanyOffer> allCompanyOffers, DateTime? utcNow = null) : this()
    {
      Id = coupon.Id;
      Description = coupon.Description;
      CouponType = coupon.CouponType;
      CouponDurationInDays = coupon.CouponDurationInDays;
      DiscountValue = coupon.DiscountValue;
      CouponCode = coupon.CouponCode;
      IsActive = coupon.IsActive;
      DateCreation = coupon.DateCreation;
      RedeemEndDate = coupon.RedeemEndDate;
      RemainingCouponMonths = ComputeRemainingCouponMonths(allCompanyOffers, utcNow ?? DateTime.UtcNow);
    }

    [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
    public double? RemainingCouponMonths { get; set; }

    [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
    public bool IsCouponValidForCompany => RemainingCouponMonths?.CompareTo(0) > 0;

    /// <summary>
    /// The coupon window starts at the earliest matching offer's start and runs
    /// CouponDurationInDays days. Remaining days are counted from the later of now and the last
    /// matching offer's end, then converted to 30-day months.
    /// </summary>
    private double? ComputeRemainingCouponMonths(List<CompanyOffer> allCompanyOffers, DateTime utcNow)
    {
      // With no offers the result is null, so IsCouponValidForCompany is false.
      if (allCompanyOffers == null || !allCompanyOffers.Any()) return null;

      // A coupon with no duration is treated as 12 months.
      if (!CouponDurationInDays.HasValue) return 12; // 1 an en mois

      // Detect if coupon is active on one company free with this offer with an outdated deactivation date
      var hasCouponOutDatedActiveDate =
          allCompanyOffers.Count == 1 &&
          allCompanyOffers.Any(offer => offer.IsFree() && offer.Coupon_Id.HasValue && offer.Coupon_Id.Value == Id) &&
          RedeemEndDate != null &&
          (DateTime.Compare(RedeemEndDate.Value, utcNow) < 0);
      // A single free offer using this coupon whose redeem end date has passed leaves nothing to
      // use.
      if (hasCouponOutDatedActiveDate) return 0;

      // Only offers linked to this coupon, of type Free, SilverYearly, GoldDefault or GoldYearly,
      // and with an end date count. They are ordered by start so the first and last offers bound
      // the usage.
      var companyCouponOffers = allCompanyOffers
          .Where(offer =>
              offer.Coupon_Id.HasValue && (offer.OfferType == OfferType.Free || offer.OfferType == OfferType.SilverYearly || offer.OfferType == OfferType.GoldDefault || offer.OfferType == OfferType.GoldYearly) && offer.Coupon_Id.Value == Id &&
              offer.EndDate.HasValue
          ).OrderBy(offer => offer.StartDate).ToArray();
      // When no offer has consumed the coupon, the full duration is returned rounded up. For
      // example, 45 days gives 1.5, returned as 2.
      if (companyCouponOffers == null || !companyCouponOffers.Any()) return Math.Ceiling(CouponDurationInDays.Value / (double)30);

      var firstOffer = companyCouponOffers.FirstOrDefault();
      var lastOffer = companyCouponOffers.LastOrDefault();

      // Check if coupon start date is in the future
      if (companyCouponOffers.LastOrDefault().CouponStartDate > utcNow)
        return Math.Ceiling(CouponDurationInDays.Value / (double)30);

      // Reaching here means the last offer's coupon start date is not in the future; a null
      // CouponStartDate also passes.
      var couponActivationStartDate = firstOffer.StartDate;
      // This is the end of the period the coupon can cover, counted from when it was first
      // applied.
      var couponActivationEndDate = couponActivationStartDate.AddDays(CouponDurationInDays.Value);

      // User has not reached the limit of consuming his coupon in full
      if (couponActivationEndDate > lastOffer.EndDate)
      {

        // Once the last offer has ended, counting starts from now, so time that passed without an
        // offer is lost.
        var endComputeDate = lastOffer.EndDate <= utcNow ? utcNow : lastOffer.EndDate;

        // Despite its name, remainingMonths holds days.
        var remainingMonths = (couponActivationEndDate.Subtract((DateTime)endComputeDate).TotalDays);

        if (remainingMonths <= 0) return 0;

        var remainingDecimalMonth = remainingMonths / (double)30;
        // For example, 75 remaining days gives 2.5, which is returned as 3.
        var value = ((DateTime)endComputeDate < lastOffer.EndDate) ? Math.Truncate(remainingDecimalMonth) : Math.Ceiling(remainingDecimalMonth);
        return value;
      }

      // The last offer already reaches or passes the coupon window's end, so the coupon is used
      // up.
      return 0;
    }
  }

  public class OfferEvent : IWithId, IPersistentObject
  {
    public OfferEvent()
    {
      Id = Guid.NewGuid();
    }

    /// <summary>
    /// Passing utcNow fixes the event date; otherwise the current UTC time is used.
    /// </summary>
    public OfferEvent(Guid elementId, ElementType elementType, OfferEventType eventType, Guid? userId, ElementType? userType, bool isNotified, string details, object oldValue, object newValue, DateTime? utcNow = null) : this()
    {
      Element_Id = elementId;
      ElementType = elementType;
      EventType = eventType;
      User_Id = userId;
      UserType = userType;
      IsNotified = isNotified;
      Details = details;
      // Null old and new values stay null; any other value is stored as a JSON string.
      OldValue = oldValue != null ? NoteDeFraisPortable.Helpers.SerializationHelpers.ToSerializedString(oldValue, Helpers.SerializationType.JSON, false) : null;
      NewValue = newValue != null ? NoteDeFraisPortable.Helpers.SerializationHelpers.ToSerializedString(newValue, Helpers.SerializationType.JSON, false) : null;
      EventDate = utcNow ?? DateTime.UtcNow;
    }

    [DataMember]
    public Guid Id { get; set; }

    [DataMember]
    public Guid Element_Id { get; set; }

    [DataMember]
    public ElementType ElementType { get; set; }

    [DataMember]
    public DateTime EventDate { get; set; }

    [DataMember]
    public OfferEventType EventType { get; set; }

    [DataMember]
    public Guid? User_Id { get; set; }

    [DataMember]
    public ElementType? UserType { get; set; }

    [DataMember]
    public bool IsNotified { get; set; }

    [DataMember]
    public string Details { get; set; }

    [DataMember]
    public string OldValue { get; set; }

    [DataMember]
    public string NewValue { get; set; }

    /// <summary>
    /// Only UpdatePrepaidUsers events yield a number. A blank value, another event type or a JSON
    /// null gives 0.
    /// </summary>
    public int GetNewValueAsInt()
    {
      if (string.IsNullOrWhiteSpace(NewValue))
        return 0;

      if (EventType == OfferEventType.UpdatePrepaidUsers)
      {
        var val = NewValue.FromSerializedString<int?>(Helpers.SerializationType.JSON);
        return val ?? 0;
      }

      return 0;
    }

    public int GetOldValueAsInt()
    {
      if (string.IsNullOrWhiteSpace(OldValue))
        return 0;

      if (EventType == OfferEventType.UpdatePrepaidUsers)
      {
        var val = OldValue.FromSerializedString<int?>(Helpers.SerializationType.JSON);
        return val ?? 0;
      }

      return 0;
    }

    /// <summary>
    /// A blank value gives default(T); otherwise the stored JSON is deserialized as T.
    /// </summary>
    public T GetNewValue<T>()
    {
      if (string.IsNullOrWhiteSpace(NewValue))
        return default(T);

      return NewValue.FromSerializedString<T>(Helpers.SerializationType.JSON);
    }

    public T GetOldValue<T>()
    {
      if (string.IsNullOrWhiteSpace(OldValue))
        return default(T);

      return OldValue.FromSerializedString<T>(Helpers.SerializationType.JSON);
    }
  }
}
