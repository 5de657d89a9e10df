using System;
using Bratera.Foundations.Globalization;

namespace Bratera.Common.Taxes
{
  /// <summary>
  /// Shared rate data and the temporary reduced-rate windows used by KnownVatProvider.
  /// </summary>
  public static class VatConstants
  {
    /// <summary>
    /// Country codes treated as European VAT countries. The list includes GB and MC.
    /// </summary>
    public static readonly string[] EuropeanVATAvailableCountries =
      {
        CountryCode.AT, CountryCode.BE,
        CountryCode.BG, CountryCode.CY,
        CountryCode.CZ, CountryCode.DE,
        CountryCode.DK, CountryCode.EE,
        CountryCode.GR, CountryCode.ES,
        CountryCode.FI, CountryCode.MC,
        CountryCode.FR, CountryCode.GB,
        CountryCode.HR, CountryCode.HU,
        CountryCode.IE, CountryCode.IT,
        CountryCode.LT, CountryCode.LU,
        CountryCode.LV, CountryCode.MT,
        CountryCode.NL, CountryCode.PL,
        CountryCode.PT, CountryCode.RO,
        CountryCode.SE, CountryCode.SI,
        CountryCode.SK,
      };

    /// <summary>
    /// Canadian provincial rates; KnownVatProvider joins them with the other Canadian lists and
    /// constants.
    /// </summary>
    public static readonly decimal[] CanadianTVPRatesList = { 6, 7, 8 };

    public static readonly decimal[] CanadianVatRatesList = { 5, 11, 12, 13, 14.975M, 15 };
    
    public const decimal CanadianTPSRate = 5;
    
    public const decimal CanadianTVHRate = 15;
    
    public const decimal CanadianTVQRate = 9.975M;

    public static class CovidExceptionDates
    {
      //For DE => The VAT rate of 19 percent is reduced to 16 percent, the reduced rate of seven percent to five percent.
      public static readonly DateTime StartCovidExceptionDateTimeForDE = new(2020, 7, 1, 0, 0, 0, DateTimeKind.Utc);
      /// <summary>
      /// End bounds are exclusive, so the DE window covers 2020-07-01 up to the last instant of
      /// 2020-12-31.
      /// </summary>
      public static readonly DateTime EndCovidExceptionDateTimeForDE = new(2021, 1, 1, 0, 0, 0, DateTimeKind.Utc);

      //For IE => published on 11 August by Revenue Commissioners. From 1 September 2020 the VAT rate on hospitality services and catering supplies will return to 13.5% and restaurants, cafes and canteens will revert to applying a standard VAT rate of 23%.
      public static readonly DateTime StartCovidExceptionDateTimeForIE = new(2020, 9, 1, 0, 0, 0, DateTimeKind.Utc);
      /// <summary>
      /// Exclusive end: a bill stamped at midnight on 2021-02-28 is already outside the window.
      /// </summary>
      public static readonly DateTime EndCovidExceptionDateTimeForIE = new(2021, 2, 28, 0, 0, 0, DateTimeKind.Utc);

      //For NO => lower VAT rate on food, from 12 percent to 6 percent.
      public static readonly DateTime StartCovidExceptionDateTimeForNO = new(2020, 4, 1, 0, 0, 0, DateTimeKind.Utc);
      /// <summary>
      /// Exclusive end: the NO window stops before 2021-06-30 00:00.
      /// </summary>
      public static readonly DateTime EndCovidExceptionDateTimeForNO = new(2021, 6, 30, 0, 0, 0, DateTimeKind.Utc);

      //For GB => Temporary VAT rates for some services and goods
      public static readonly DateTime StartCovidExceptionDateTimeForGB = new(2021, 10, 1, 0, 0, 0, DateTimeKind.Utc);
      public static readonly DateTime EndCovidExceptionDateTimeForGB = new(2022, 3, 1, 0, 0, 0, DateTimeKind.Utc);

      /// <summary>
      /// True when the date falls in the country's window, start inclusive and end exclusive. A
      /// null date, a blank code or a country without a window gives false. The code is upper-cased
      /// before matching, so "de" matches too.
      /// </summary>
      public static bool IsCovidException(DateTime? dateTime, string countryCode)
      {
        if (dateTime is null || string.IsNullOrWhiteSpace(countryCode))
        {
          return false;
        }

        // The comparisons ignore DateTimeKind, so a local or unspecified bill date is compared by
        // its clock value as if it were UTC.
        return countryCode.ToUpperInvariant() switch
        {
          CountryCode.DE => dateTime >= StartCovidExceptionDateTimeForDE
                              && dateTime < EndCovidExceptionDateTimeForDE,
          CountryCode.IE => dateTime >= StartCovidExceptionDateTimeForIE
                              && dateTime < EndCovidExceptionDateTimeForIE,
          CountryCode.NO => dateTime >= StartCovidExceptionDateTimeForNO
                              && dateTime < EndCovidExceptionDateTimeForNO,
          CountryCode.GB => dateTime >= StartCovidExceptionDateTimeForGB
                              && dateTime < EndCovidExceptionDateTimeForGB,
          _ => false
        };
      }
    }
  }
}
