/*
 * Picks the VAT percentage rates a bill may carry from its country code and, for some countries,
 * its bill date, the current UTC time, the merchant city and an expense category. KnownVatProvider
 * resolves everything in one switch over the country string. Its guarded cases are tried top to
 * bottom, so a specific case must stay above its country's unguarded case. Specific cases include
 * a region's city, an older year, a COVID window from VatConstants, or a category. Each call
 * builds a new list, and a country with no case yields null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bratera.Foundations.DotNetExtensions;
using Bratera.Foundations.Globalization;

namespace Bratera.Common.Taxes
{
  #region Interfaces
  public interface IKnownVatProvider
  {
    /// <summary>
    /// Returns candidate rates in percent, so 20 means 20%, or null when the country is not
    /// covered; the implementation names the category parameter primitiveCategory.
    /// </summary>
    List<decimal> GetKnownVATRates(
      string country,
      DateTime? billDate,
      DateTime? utcNow,
      string merchantCity,
      string category,
      decimal[] allowedExtraRates);
  }
  #endregion

  /// <summary>
  /// Holds no fields, so a single instance can serve any number of calls.
  /// </summary>
  public class KnownVatProvider : IKnownVatProvider
  {

    
    /// <summary>
    /// The country string is compared ordinally and case-sensitively with the CountryCode
    /// constants, and a null country matches no case. utcNow is read only for TN, and
    /// allowedExtraRates only for mainland France. merchantCity matters for FR, PT and ES. Category
    /// strings matter for PT, CH, CZ, FI, IN, LT, PL, SN and RO. A null billDate fails every year
    /// guard, so dated countries give their latest list.
    /// </summary>
    public List<decimal> GetKnownVATRates(string country, DateTime? billDate, DateTime? utcNow, string merchantCity, string primitiveCategory,decimal[] allowedExtraRates)
    {
      switch (country)
      {
        // Corsica is tested before the pre-2014 guard, so a Corsican bill of any date, even 2012,
        // gets this list.
        case CountryCode.FR when !merchantCity.IsNullOrEmpty() && CitiesPerRegion.Corsica.Any(s => s.Equals(merchantCity, StringComparison.OrdinalIgnoreCase)):
          return new List<decimal> { 0.90M, 2.10M, 5.50M, 10, 13, 20 };
        // The property pattern is false for a null billDate, so an undated French bill gets the
        // current mainland list instead.
        case CountryCode.FR when billDate is { Year: < 2014 }:
          return new List<decimal> { 5.5M, 7, 8, 10, 19.6M };
        case CountryCode.FR:
          // The extra rates come first and are not deduplicated. Mainland France is the only case
          // that uses allowedExtraRates; a null one counts as none (ConcatList).
          return allowedExtraRates.ConcatList(new List<decimal> { 0.90M, 2.10M, 5.50M, 10, 13, 20 }).ToList();
        
        // Monaco shares France's pre-2014 list but then has its own shorter current list.
        case CountryCode.MC when billDate is { Year: < 2014 }:
          return new List<decimal> { 5.5M, 7, 8, 10, 19.6M };
        case CountryCode.MC:
          return new List<decimal> { 2.10M, 5.50M, 10, 20 };
        
        // The window is half-open, [2020-07-01, 2021-01-01): a bill dated 2020-12-31 matches and
        // one dated 2021-01-01 does not. Inside it, the usual 7 and 19 are offered alongside the
        // reduced 5 and 16.
        case CountryCode.DE when VatConstants.CovidExceptionDates.IsCovidException(billDate, country):
          return new List<decimal> { 5, 7, 16, 19 };
        case CountryCode.DE:
          return new List<decimal> { 7, 19 };
        // The IE window is [2020-09-01, 2021-02-28); inside it, 21 is added to the four usual
        // rates.
        case CountryCode.IE when VatConstants.CovidExceptionDates.IsCovidException(billDate, country):
          return new List<decimal> { 4.8M, 9, 13.5M, 21, 23 };
        case CountryCode.IE:
          return new List<decimal> { 4.8M, 9, 13.5M, 23 };
        // Only 2017 bills get this shorter list; undated bills and every other year take the full
        // list below.
        case CountryCode.US when billDate is { Year: 2017 }:
        {
          return new List<decimal>
          {
            4.0M,
            4.712M,
            6.5M,
            6.875M,
            7,
            8.6M,
            10
          };
        }
        case CountryCode.US:
        {
          return new List<decimal>
          {
            3.0M,
            4.0M,
            4.712M,
            5.0M,
            5.6M,
            6.0M,
            6.35M,
            6.5M,
            6.875M,
            7.0M,
            7.1M,
            7.2M,
            7.7M,
            8.0M,
            8.2M,
            8.4M,
            8.5M,
            8.6M,
            8.85M,
            8.88M,
            8.9M,
            9.5M,
            9.6M,
            10.0M,
            11.0M,
            12.00M,
            13.00M,
            18.00M,
            19.00M,
            20.00M,
            21.00M
          };
        }
        // These eleven codes share a single list.
        case CountryCode.GP:
        case CountryCode.MQ:
        case CountryCode.RE:
        case CountryCode.BL:
        case CountryCode.MF:
        case CountryCode.PF:
        case CountryCode.WF:
        case CountryCode.NC:
        case CountryCode.PM:
        case CountryCode.TF:
        case CountryCode.CP:
          return new List<decimal> { 1.05M, 1.75M, 2.10M, 8.5M };
        // Either date alone selects the old rates; with a null billDate, the current time decides,
        // so utcNow in 2017 gives 6, 12 and 18.
        case CountryCode.TN when billDate is { Year: < 2018 } || utcNow is { Year: < 2018 }:
          return new List<decimal> { 6, 12, 18 };
        //change in the new tax accounting system introduced in January 2018
        case CountryCode.TN:
          return new List<decimal> { 7, 13, 19 };
        // The city tests come before the category tests, so a Madeira or Azores bill ignores its
        // category.
        case CountryCode.PT when !merchantCity.IsNullOrEmpty() && CitiesPerRegion.Madeira.Any(s => s.Equals(merchantCity, StringComparison.OrdinalIgnoreCase)):
          return new List<decimal> { 5, 12, 22 };
        case CountryCode.PT when !merchantCity.IsNullOrEmpty() && CitiesPerRegion.Azores.Any(s => s.Equals(merchantCity, StringComparison.OrdinalIgnoreCase)):
          return new List<decimal> { 4, 9, 18 };
        // Membership uses exact, case-sensitive string equality; a null or unlisted category
        // reaches the general three-rate list.
        case CountryCode.PT when new List<string> { "fuel", "fueldiesel", "supplies", "restaurant", "bar", "parking" }.Contains(primitiveCategory):
          return new List<decimal> { 13 };
        case CountryCode.PT when new List<string> { "health", "equipment" }.Contains(primitiveCategory):
          return new List<decimal> { 6 };
        case CountryCode.PT:
          return new List<decimal> { 6, 13, 23 };
        // The three Canary cases depend on order. A 2018 bill satisfies both year guards and takes
        // the first; a 2019 bill takes the second. Later or undated bills take the third.
        case CountryCode.ES when !merchantCity.IsNullOrEmpty() && CitiesPerRegion.CanaryIslands.Any(s => s.Equals(merchantCity, StringComparison.OrdinalIgnoreCase)) && billDate is { Year: < 2019 }:
          return new List<decimal> { 3, 7, 9.5M, 13.5M, 20, 35 };
        case CountryCode.ES when !merchantCity.IsNullOrEmpty() && CitiesPerRegion.CanaryIslands.Any(s => s.Equals(merchantCity, StringComparison.OrdinalIgnoreCase)) && billDate is { Year: < 2020 }:
          return new List<decimal> { 3, 6.5M, 9.5M, 13.5M, 20, 35 };
        case CountryCode.ES when !merchantCity.IsNullOrEmpty() && CitiesPerRegion.CanaryIslands.Any(s => s.Equals(merchantCity, StringComparison.OrdinalIgnoreCase)):
          return new List<decimal> { 3, 7, 9.5M, 15, 20, 35 };
        case CountryCode.ES:
          return new List<decimal> { 4, 10, 21 };
        // The GB window is [2021-10-01, 2022-03-01).
        case CountryCode.GB when VatConstants.CovidExceptionDates.IsCovidException(billDate, country):
          return new List<decimal> { 5, 12.5M, 20 };
        case CountryCode.GB:
          // This list is in descending order; the method never sorts, so callers receive each list
          // as written.
          return new List<decimal> { 20, 17.5M, 15, 12.5M, 5, 2 };
        case CountryCode.IT:
          return new List<decimal> { 4, 5, 10, 22 };
        // Swiss cases are ordered by year. Before 2008 there is one rate, 2008 to 2017 splits on
        // lodging, and later years split again. An undated bill lands in the latest pair.
        case CountryCode.CH when billDate is { Year: < 2008 }:
          return new List<decimal> { 7.6M };
        // The == test is ordinal and case-sensitive, so "Lodging" gets the general list.
        case CountryCode.CH when billDate is { Year: < 2018 } && primitiveCategory == "lodging":
          return new List<decimal> { 3.8M };
        case CountryCode.CH when billDate is { Year: < 2018 }:
          return new List<decimal> { 2.5M, 3.8M, 8.0M };
        case CountryCode.CH:
        {
          switch (primitiveCategory)
          {
            case "lodging":
              return new List<decimal> { 3.7M };
            default:
              return new List<decimal> { 2.5M, 3.7M, 7.7M };
          }
        }
        case CountryCode.MA:
          return new List<decimal> { 7.0M, 10, 14, 20 };
        case CountryCode.NL when billDate is { Year: < 2019 }:
          return new List<decimal> { 6.0M, 21 };
        case CountryCode.NL:
          return new List<decimal> { 9.0M, 21 };
        case CountryCode.BE:
          return new List<decimal> { 6.0M, 12, 21 };
        case CountryCode.CA:
          // The list concatenates 3 provincial rates, 6 listed rates and 3 single constants,
          // giving 12 entries. Nothing removes duplicates, so 5 and 15 each appear twice.
          return VatConstants.CanadianTVPRatesList.Concat(VatConstants.CanadianVatRatesList)
           .Concat(new decimal[]{VatConstants.CanadianTPSRate, VatConstants.CanadianTVHRate, VatConstants.CanadianTVQRate}).ToList();
        case CountryCode.CZ:
          // A null or unknown category goes to default, as in the other category switches.
          switch (primitiveCategory)
          {
            case "food":
            case "restaurant":
              return new List<decimal> { 10, 15 };
            default:
              return new List<decimal> { 10, 15, 21 };
          }
        case CountryCode.FI:
          switch (primitiveCategory)
          {
            case "bus":
            case "train":
            case "metro":
            case "taxi":
              return new List<decimal> { 10 };
            case "food":
            case "restaurant":
              return new List<decimal> { 14, 24 };
            default:
              return new List<decimal> { 10, 14, 24 };
          }
        case CountryCode.SE:
          return new List<decimal> { 6, 12, 25 };
        case CountryCode.IN:
          switch (primitiveCategory)
          {
            case "bus":
            case "train":
            case "metro":
            case "taxi":
              return new List<decimal> { 5, 12 };
            case "phone":
              return new List<decimal> { 18 };
            case "food":
            case "restaurant":
              return new List<decimal> { 5, 12, 18 };
            default:
              return new List<decimal> { 5, 12, 18, 28 };
          }
        case CountryCode.LT:
          switch (primitiveCategory)
          {
            case "bus":
            case "train":
            case "metro":
            case "taxi":
              return new List<decimal> { 9 };
            case "hotel":
            case "lodging":
              return new List<decimal> { 9, 21 };
            case "fuel":
              return new List<decimal> { 21 };
            default:
              return new List<decimal> { 5, 9, 21 };
          }
        case CountryCode.PL:
          switch (primitiveCategory)
          {
            case "fuel":
              return new List<decimal> { 23 };
            case "hotel":
            case "lodging":
            case "restaurant":
            case "food":
              return new List<decimal> { 8, 23 };
            default:
              return new List<decimal> { 5, 8, 23 };
          }
        // Year guards run in order: a 2022 bill gives 7, a 2023 bill gives 8, and 2024 onward or
        // undated gives 9.
        case CountryCode.SG when billDate is { Year: < 2023 }:
          return new List<decimal> { 7 };
        case CountryCode.SG when billDate is { Year: < 2024 }:
          return new List<decimal> { 8 };
        case CountryCode.SG:
          return new List<decimal> { 9 };
        // Contains is false for a null category, which then gets the three-rate list.
        case CountryCode.SN when new[] { "lodging", "restaurant", "hotel" }.Contains(primitiveCategory):
          return new List<decimal> { 10, 18 };
        case CountryCode.SN:
          return new List<decimal> { 10, 17, 18 };
        case CountryCode.AU:
          return new List<decimal> { 10 };
        case CountryCode.RO:
          switch (primitiveCategory)
          {
            case "food":
            case "restaurant":
              return new List<decimal> { 9 };
            default:
            {
              // Only non-food categories look at the date: a 2016 bill gets 20 as its top rate,
              // while 2017 onward or undated gets 19.
              if (billDate is { Year: < 2017 })
              {
                return new List<decimal> { 5, 9, 20 };
              }

              return new List<decimal> { 5, 9, 19 };
            }
          }
        case CountryCode.AR:
          return new List<decimal> { 2.5M, 10.5M, 21, 27 };
        // Bills from 2023 onward, and undated ones, get the lower list below.
        case CountryCode.LU when billDate is { Year: < 2023 }:
          return new List<decimal> { 3, 8, 14, 17 };
        case CountryCode.LU:
          return new List<decimal> { 3, 7, 13, 16 };
        case CountryCode.AE:
          return new List<decimal> { 5 };
        case CountryCode.NZ:
          return new List<decimal> { 9, 15 };
        case CountryCode.BR:
          // 16.5 comes before the ascending rest and is returned unsorted.
          return new List<decimal> { 16.5M, 2, 7, 12, 17 };
        case CountryCode.JP:
          return new List<decimal> { 8, 10 };
        // The NO window is [2020-04-01, 2021-06-30); inside it, 6 replaces 12 while 11.1 stays
        // first.
        case CountryCode.NO when VatConstants.CovidExceptionDates.IsCovidException(billDate, country):
          return new List<decimal> { 11.1M, 6, 15, 25 };
        case CountryCode.NO:
          return new List<decimal> { 11.1M, 12, 15, 25 };
        case CountryCode.AT:
          return new List<decimal> { 10, 13, 20 };
        case CountryCode.BG:
          return new List<decimal> { 9, 20 };
        case CountryCode.CY:
          return new List<decimal> { 5, 9, 19 };
        case CountryCode.DK:
          return new List<decimal> { 25 };
        case CountryCode.EE:
          return new List<decimal> { 9, 20 };
        case CountryCode.GR:
          return new List<decimal> { 6, 13, 24 };
        case CountryCode.HR:
          return new List<decimal> { 5, 13, 25 };
        case CountryCode.LV:
          return new List<decimal> { 5, 12, 21 };
        case CountryCode.HU:
          return new List<decimal> { 5, 18, 27 };
        case CountryCode.MT:
          return new List<decimal> { 5, 7, 18 };
        case CountryCode.SI:
          return new List<decimal> { 5, 9.5M, 22 };
        case CountryCode.SK:
          return new List<decimal> { 10, 20 };
      }

      // This is reached for any code without a case, including null and empty, so callers must
      // handle null rather than an empty list.
      return null;
    }
  }
}
