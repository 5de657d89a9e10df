/*
 * Works with expense categories. It parses and builds the comma-separated primitive lists and the
 * JSON strings a category carries: VAT claim rates per year, VAT accounts by rate, reimbursement
 * rates, extra data and category id lists. It picks an icon from primitives by priority and scores
 * a category's location rules against a merchant's country, city and zip code. It maps old
 * categories to new ones by shared primitives or names, and builds default category rows. Only the
 * static readonly tables are shared. The VAT claim rate overload delegates to
 * GetVatClaimRateFromInvoiceDate, GetVatClaimRateDict and GetLastVatClaimRate, and
 * MatchOldToNewCategories calls GetClosestCategoryId and then GetSafeClosestCategoryId.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Bratera.Foundations.DotNetExtensions;
using Bratera.Foundations.Globalization;
using Bratera.Helpers;
using Bratera.Service.Common;
using NoteDeFraisPortable.Helpers;
using Newtonsoft.Json;

namespace NoteDeFraisPortable.Model
{
   public static class CategoriesHelper
   {
      #region Categories primitives standard const strings

      /// <summary>
      /// Primitive keys are lowercase and are compared by exact, case-sensitive equality in
      /// GetPrimitiveCategoriesFromCategories, GetCategoryIconName and the matching methods, so
      /// changing their casing changes which stored strings match.
      /// </summary>
      public const string FoodStr = "food";
      public const string CafeStr = "cafe";
      public const string RestaurantStr = "restaurant";
      public const string BarStr = "bar";
      public const string TrainStr = "train";
      public const string BusStr = "bus";
      public const string MetroStr = "metro";
      public const string TaxiStr = "taxi";
      public const string FlightStr = "flight";
      public const string TollStr = "toll";
      public const string CarStr = "car";
      public const string RentalCarStr = "rentalcar";
      public const string ParkingStr = "parking";
      public const string HotelStr = "hotel";
      public const string HealthStr = "health";
      public const string LodgingStr = "lodging";
      public const string PhoneStr = "phone";
      public const string EntertainmentStr = "entertainment";
      public const string MoviesStr = "movies";
      public const string BowlingStr = "bowling";
      public const string ConcertStr = "concert";
      public const string ServicesStr = "services";
      public const string EquipmentStr = "equipment";
      public const string SuppliesStr = "supplies";
      public const string MiscStr = "misc";
      public const string FuelStr = "fuel";
      public const string FuelDieselStr = "fueldiesel";
      public const string WaterStr = "water";
      public const string GasStr = "gas";
      public const string NetStr = "net";
      public const string PowerStr = "power";
      public const string RentStr = "rent";
      public const string MileageStr = "mileage";
      public const string BooksStr = "books";
      public const string ConferenceStr = "conference";
      public const string AdminStr = "admin";
      public const string PostStr = "post";
      public const string BoatStr = "boat";
      public const string FuelGplStr = "fuelgpl";
      public const string TravelBookingFeeStr = "travelbookingfee";
      public const string BankStr = "bank";
      public const string PerDiemStr = "perdiem";
      public const string FlatRateStr = "flatrate";
      public const string TimeStr = "time";
      public const string BikeStr = "bike";

      #endregion

      /// <summary>
      /// Used to split PrimitiveCategories strings; GetCategoryIconName and GetListFromString split
      /// on a literal ',' instead, so changing this constant would not reach them.
      /// </summary>
      public const char PrimitivesSeparator = ',';
      /// <summary>
      /// Supplies the list of allowed primitives: GetPrimitiveCategoriesFromCategories keeps only
      /// primitives found in it, and GetUnassignedPrimitiveCategories returns what is left of it
      /// after removing assigned ones.
      /// </summary>
      public static readonly Bratera.Common.Categories.ICategoriesProvider PrimitiveCategoriesProvider = new PrimitiveCategoriesProvider();

      /// <summary>
      /// Order is significant: GetCategoryIconName walks this array from the top and returns the
      /// icon of the first primitive the category contains, so "hotel,taxi" gets "taxi" because
      /// taxi is listed before hotel. Several keys share one icon, e.g. metro and bus both map to
      /// "train".
      /// </summary>
      public static readonly Tuple<string, string>[] IconPriorityList = new[]
      {
         new Tuple<string, string>(FlightStr, "flight"),
         new Tuple<string, string>(CarStr, "car"),
         new Tuple<string, string>(RentalCarStr, "car"),
         new Tuple<string, string>(ParkingStr, "parking"),
         new Tuple<string, string>(TollStr, "toll"),
         new Tuple<string, string>(TaxiStr, "taxi"),
         new Tuple<string, string>(TrainStr, "train"),
         new Tuple<string, string>(MetroStr, "train"),
         new Tuple<string, string>(BusStr, "train"),
         new Tuple<string, string>(HotelStr, "hotel"),
         new Tuple<string, string>("logding", "hotel"),
         new Tuple<string, string>(LodgingStr, "hotel"),
         new Tuple<string, string>(RestaurantStr, "restaurant"),
         new Tuple<string, string>(BarStr, "restaurant"),
         new Tuple<string, string>(FoodStr, "restaurant"),
         new Tuple<string, string>(CafeStr, "restaurant"),
         new Tuple<string, string>(EquipmentStr, "equipment"),
         new Tuple<string, string>(PhoneStr, "phone"),
         new Tuple<string, string>(EntertainmentStr, "entertainment"),
         new Tuple<string, string>(MoviesStr, "entertainment"),
         new Tuple<string, string>(BowlingStr, "entertainment"),
         new Tuple<string, string>(ConcertStr, "entertainment"),
         new Tuple<string, string>(ServicesStr, "services"),
         new Tuple<string, string>(SuppliesStr, "supplies"),
         new Tuple<string, string>(AdminStr, "admin"),
         new Tuple<string, string>(TravelBookingFeeStr, "admin"),
         new Tuple<string, string>(FuelStr, "fuel"),
         new Tuple<string, string>(FuelDieselStr, "fueldiesel"),
         new Tuple<string, string>(FuelGplStr, "fuel"),
         new Tuple<string, string>(WaterStr, "water"),
         new Tuple<string, string>(GasStr, "gas"),
         new Tuple<string, string>(NetStr, "net"),
         new Tuple<string, string>(PowerStr, "power"),
         new Tuple<string, string>(RentStr, "rent"),
         new Tuple<string, string>(MileageStr, "mileage"),
         new Tuple<string, string>(MiscStr, "misc"),
         new Tuple<string, string>(BooksStr, "books"),
         new Tuple<string, string>(ConferenceStr, "conference"),
         new Tuple<string, string>(PostStr, "post"),
         new Tuple<string, string>(PerDiemStr, "perdiem"),
         new Tuple<string, string>("gift", "gift"),
         new Tuple<string, string>(BoatStr, "boat"),
         new Tuple<string, string>("magazine", "magazine"),
         new Tuple<string, string>("drugstore", "drugstore"),
         new Tuple<string, string>("commodity", "commodity"),
         new Tuple<string, string>("insurance", "insurance"),
         new Tuple<string, string>("printing", "printing"),
         new Tuple<string, string>("stamp", "stamp"),
         new Tuple<string, string>("furniture", "furniture")
      };

      /// <summary>
      /// Set of the keys of IconPriorityList for constant-time membership tests; keys listed twice
      /// in the array would collapse to one entry here.
      /// </summary>
      public static readonly HashSet<string> IconKeys = new HashSet<string>(IconPriorityList.Select(t => t.Item1));

      public const string CategoriesFolder = "Categories";

      /// <summary>
      /// Lowercased train, bus and metro primitives; IsEligibleFmdPrimitives lowercases the
      /// category's primitives before comparing against this list, so the check ignores case on
      /// both sides.
      /// </summary>
      private static System.Collections.ObjectModel.ReadOnlyCollection<string> EligibleFmdPrimitives = new System.Collections.ObjectModel.ReadOnlyCollection<string>(
         new List<string> { { TrainStr }, { BusStr }, { MetroStr } }
                .Select(primitive => primitive.ToLowerInvariant())
         .ToList());

      /// <summary>
      /// Built with nameof, so renaming a FieldsState member renames its entry here at compile time
      /// instead of leaving a stale string.
      /// </summary>
      public static readonly List<string> AllFieldsStateNames = new List<string>
               {
                  nameof(FieldsState.AttachedFiles),
                  nameof(FieldsState.InvoiceCountry),
                  nameof(FieldsState.InvoiceDate),
                  nameof(FieldsState.InvoiceDescription),
                  nameof(FieldsState.InvoiceHasCoworkers),
                  nameof(FieldsState.InvoiceImage),
                  nameof(FieldsState.InvoiceMerchantAddress),
                  nameof(FieldsState.InvoiceMerchantName),
                  nameof(FieldsState.InvoicePaymentInstrument),
                  nameof(FieldsState.InvoiceTips),
                  nameof(FieldsState.InvoiceTitle),
                  nameof(FieldsState.InvoiceUnits),
                  nameof(FieldsState.InvoiceVAT),
                  nameof(FieldsState.MileageDepartureAndArrival),
                  nameof(FieldsState.MileageWorkHomeDistance),
                  nameof(FieldsState.InvoiceMerchantVatNumber)
               };

      /// <summary>
      /// A compact JSON fragment with no whitespace, wrapped in percent signs; serialized text
      /// containing "InvoiceUnits" with spaces or with other properties before FieldStateType would
      /// not contain it verbatim.
      /// </summary>
      public const string InvoiceUnitsFieldHiddenInCategoryFieldsStateStr = "%\"InvoiceUnits\":{\"FieldStateType\":2}%";

      /// <summary>
      /// Null or whitespace falls back to the misc icon; otherwise the name is appended to the
      /// prefix, e.g. "taxi" gives "Invoice/ic_invoice_cat_taxi".
      /// </summary>
      public static string GetIOSCategoryIconName(string iconName)
      {
         return string.IsNullOrWhiteSpace(iconName) ? "Invoice/ic_invoice_cat_misc" : "Invoice/ic_invoice_cat_" + iconName;
      }

      public static List<string> GetAllExtraDataKeys(IEnumerable<string> allExtraDataStrs)
      {
         return GetKeysFromExtraDataDic(allExtraDataStrs);
      }

      /// <summary>
      /// Each string is parsed as a JSON object of string to string, and all keys are merged. Blank
      /// strings are skipped and unparseable ones are dropped by the empty catch. Distinct keeps
      /// first-seen order, so ["{\"a\":\"1\"}", "bad", "{\"a\":\"2\",\"b\":\"3\"}"] yields
      /// ["a","b"].
      /// </summary>
      public static List<string> GetKeysFromExtraDataDic(IEnumerable<string> columnsDicts)
      {
         List<string> allExtraDataKeys = new List<string>();

         Dictionary<string, String> currentColumnsDict;
         foreach (string columnsDict in columnsDicts)
         {
            // Reset on every pass so that a string that fails to parse cannot re-add the keys of
            // the previous successful dictionary.
            currentColumnsDict = null;
            if (!string.IsNullOrWhiteSpace(columnsDict))
            {
               try
               {
                  currentColumnsDict = SerializationHelpers.FromSerializedString<Dictionary<string, string>>(columnsDict, SerializationType.Json);
               }
               catch
               {
               }
               if (currentColumnsDict != null)
                  allExtraDataKeys.AddRange(currentColumnsDict.Keys);
            }
         }
         return allExtraDataKeys.Distinct().ToList();
      }

      /// <summary>
      /// For every category with a non-empty PrimitiveCategories, each comma-separated piece
      /// becomes a PrimitiveCategory bound to that category if it is a known primitive. A primitive
      /// that appears in two categories, or twice in one, yields two entries. A null categories
      /// list throws.
      /// </summary>
      public static List<PrimitiveCategory> GetPrimitiveCategoriesFromCategories(string userLanguage, List<BaseCategoryInDb> categories)
      {
         List<PrimitiveCategory> primitives = new List<PrimitiveCategory>();
         IReadOnlyList<string> availablePrimitives = PrimitiveCategoriesProvider.GetAllCategories();
         foreach (var category in categories)
         {
            if (category.PrimitiveCategories != null && category.PrimitiveCategories != string.Empty)
            {
               var cat = category.PrimitiveCategories.Split(PrimitivesSeparator);
               for (int i = 0; i < cat.Length; i++)
               {
                  string primitive = cat[i];
                  // Exact ordinal equality with no trimming: "Taxi" or " taxi" (from "food, taxi")
                  // is silently dropped.
                  if (availablePrimitives.Any(p => p == primitive))
                  {
                     var primitiveCategory = new PrimitiveCategory(primitive, userLanguage, category);
                     primitives.Add(primitiveCategory);
                  }
               }
            }
         }

         return primitives;
      }

      public static List<PrimitiveCategory> GetUnassignedPrimitiveCategories(string userLanguage, List<string> assignedPrimitiveCategories)
      {
         List<PrimitiveCategory> unassignedPrimitives = new List<PrimitiveCategory>();

         // Except has set semantics, so the result is also free of duplicates from the provider
         // list; each leftover primitive is wrapped with a null category, marking it as
         // unassigned.
         List<string> otherPrimitives = PrimitiveCategoriesProvider.GetAllCategories().Except(assignedPrimitiveCategories).ToList();
         foreach (var primitive in otherPrimitives)
         {
            PrimitiveCategory primitiveCategory = new PrimitiveCategory(primitive, userLanguage, null);
            unassignedPrimitives.Add(primitiveCategory);
         }

         return unassignedPrimitives;
      }

      /// <summary>
      /// Returns the keys of the entries whose Category has the same Id as the given category,
      /// minus the given primitive. List.Remove drops only its first occurrence, and neither the
      /// category nor the input list is changed.
      /// </summary>
      public static List<string> RemovePrimitiveCategoryFromCategory(BaseCategoryInDb category, List<PrimitiveCategory> primitiveCategories, string primitive)
      {
         List<string> sortedCategoryPrimitives = primitiveCategories.Where(primitiveCategory => primitiveCategory.Category != null && primitiveCategory.Category.Id == category.Id).Select(i => i.Key).ToList();
         sortedCategoryPrimitives.Remove(primitive);
         return sortedCategoryPrimitives;
      }

      /// <summary>
      /// A non-empty explicit icon always wins. Otherwise the ref parameter acts as a cache: the
      /// primitive scan runs only while it is null, and the first hit is written back so later
      /// calls reuse it. Example: empty icon, primitives "bus,hotel", cache null; bus precedes
      /// hotel in IconPriorityList, so "train" is stored and returned. With no known primitive the
      /// cache stays null and null is returned.
      /// </summary>
      public static string GetCategoryIconName(string categoryIcon, string primitiveCategories, ref string _iconName)
      {
         if (!string.IsNullOrEmpty(categoryIcon))
            return categoryIcon;

         if (_iconName == null && !string.IsNullOrEmpty(primitiveCategories))
         {
            // Splitting keeps surrounding spaces and case, so only exact keys such as "bus" are
            // found by Contains.
            string[] categories = primitiveCategories.Split(',');
            foreach (var iconItem in IconPriorityList)
            {
               if (categories.Contains(iconItem.Item1))
               {
                  _iconName = iconItem.Item2;
                  return _iconName;
               }
            }
         }

         return _iconName;
      }

      public static string[] GetPrimitiveCategoriesFromCategoryInDB(Category category)
      {
         // Null category or null PrimitiveCategories gives a null array, not an empty one, so
         // callers must check before iterating.
         return category?.PrimitiveCategories?.Split(CategoriesHelper.PrimitivesSeparator);
      }

      public static decimal GetVatClaimRate(decimal? vatClaimRate)
      {
         // A missing rate means the full amount is claimed: null gives 100.
         return vatClaimRate ?? 100;
      }

      /// <summary>
      /// Blank input returns null. Otherwise a JSON object of string keys to nullable decimals is
      /// parsed and the entries whose value is null are dropped. Parse errors are not caught here
      /// and reach the caller, unlike the reimbursement helpers further down.
      /// </summary>
      public static Dictionary<string, decimal> GetVatClaimRateDict(string vatClaimRatesStr)
      {
         if (!string.IsNullOrWhiteSpace(vatClaimRatesStr))
         {
            Dictionary<string, decimal?> vatClaimRatesDict = vatClaimRatesStr.FromSerializedString<Dictionary<string, decimal?>>(SerializationType.Json);
            return vatClaimRatesDict.Where(v => v.Value.HasValue).ToDictionary(v => v.Key, v => v.Value.Value);
         }
         else
            return null;
      }

      public static string GetVatClaimRateStr(Dictionary<string, decimal> vatClaimRatesDict)
      {
         // Serialized without formatting, the same JSON shape that GetVatClaimRateDict reads back.
         return vatClaimRatesDict.ToSerializedString(SerializationType.Json, false);
      }

      public static string GetSpecialFieldsStr(SpecialFieldsForCategory specialFields)
      {
         return specialFields.ToSerializedString(SerializationType.Json, false);
      }

      public static string GetCodeFromRate(List<VatAccount> vatAccounts, string defaultAccount, decimal rate)
      {
         // First non-null account whose VatRate equals the rate exactly. The default account is
         // used when the list is null, nothing matches, or the matched Account is null.
         var vatAccount = vatAccounts?.FirstOrDefault(a => a != null && a.VatRate == rate);
         return vatAccount?.Account ?? defaultAccount;
      }

      public static string GetClaimRatePerRate(List<VatAccount> vatAccounts, string vatClaimRate, decimal rate, CultureInfo cultureInfo)
      {
         var vatAccount = vatAccounts?.FirstOrDefault(a => a != null && a.VatRate == rate);
         // Same lookup as GetCodeFromRate. The account's own claim rate is formatted with two
         // decimals in the given culture, e.g. 50 becomes "50.00" in the invariant culture and
         // "50,00" in French; otherwise the passed string is returned unchanged.
         return vatAccount?.VatClaimRate?.ToString("0.00", cultureInfo) ?? vatClaimRate;
      }

      /// <summary>
      /// Gathers every distinct VatRate across the accounts of all categories and returns them in
      /// ascending order, e.g. rates 20, 5.5, 20 and 10 give [5.5, 10, 20].
      /// </summary>
      public static List<decimal> GetExistingVatRates(List<ExtendedCategory> categories)
      {
         HashSet<decimal> vatKeysList = new HashSet<decimal>();
         foreach (ExtendedCategory category in categories)
         {
            foreach (VatAccount vatAccount in category.GetListOfAccountsByRate())
            {
               if (!vatKeysList.Contains(vatAccount.VatRate))
               {
                  vatKeysList.Add(vatAccount.VatRate);
               }
            }
         }

         List<decimal> vatRatesSorted = vatKeysList.OrderBy(key => key).ToList();
         return vatRatesSorted;
      }

      public static List<VatAccount> GetListOfAccountsByRate(string vatAccountsByRateStr)
      {
         // Blank input gives an empty list rather than null, so GetVatAccountByRateDic and
         // GetExistingVatRates can enumerate the result directly.
         if (!string.IsNullOrWhiteSpace(vatAccountsByRateStr))
         {
            return vatAccountsByRateStr.FromSerializedString<List<VatAccount>>(SerializationType.Json);
         }
         else
         {
            return new List<VatAccount>();
         }
      }

      public static Dictionary<decimal, string> GetVatAccountByRateDic(string vatAccountsByRateStr)
      {
         // ToDictionary throws ArgumentException if two accounts share the same VatRate.
         return GetListOfAccountsByRate(vatAccountsByRateStr).ToDictionary(vatAccount => vatAccount.VatRate, vatAccount => vatAccount.Account);
      }

      /// <summary>
      /// Returns 0 when either country code is blank. It also returns 0 when the invoice is neither
      /// recoverable nor in a purchase context and the two countries differ, unless both are France
      /// or Monaco. Otherwise per-year rates are used when given, else claimRate or 100. Example:
      /// accounting "FR", merchant "MC", not purchase, so the codes differ but both are France or
      /// Monaco and the check passes; accounting "FR", merchant "DE", not purchase, so 0.
      /// </summary>
      public static decimal GetVatClaimRate(string accountingCountryCode, string invoiceMerchantCountry, decimal? claimRate, string vatClaimRatesStr, DateTime? dateInvoice, bool isPurchaseContext, bool isRecoverable = false)
      {
         // The merchant country is first turned into a country code by SettingsHelpers; a blank
         // result here forces the 0 branch.
         var actualCountryCodeOfDestination = SettingsHelpers.GetCountryCodeFromInvoiceMerchantOverseasCountry(invoiceMerchantCountry);

         // && binds tighter than ||, so the last three lines form one combined condition that is
         // only one of the three reasons for returning 0.
         if (string.IsNullOrWhiteSpace(accountingCountryCode) || string.IsNullOrWhiteSpace(actualCountryCodeOfDestination) ||
             !isRecoverable && !isPurchaseContext && !actualCountryCodeOfDestination.Equals(accountingCountryCode, StringComparison.OrdinalIgnoreCase) &&
             (!CountryCodes.IsFranceOrMonaco(actualCountryCodeOfDestination) || !CountryCodes.IsFranceOrMonaco(accountingCountryCode)))
         {
            return 0;
         }
         else if (!string.IsNullOrEmpty(vatClaimRatesStr))
         {
            return GetVatClaimRateFromInvoiceDate(dateInvoice, vatClaimRatesStr, claimRate);
         }

         return GetVatClaimRate(claimRate);
      }

      /// <summary>
      /// Looks up the invoice year, as a string, in the per-year dictionary. With no date or no
      /// entry for that year, it takes the rate under the greatest key. When the dictionary is null
      /// or empty, claimRate or 100 is used.
      /// </summary>
      public static decimal GetVatClaimRateFromInvoiceDate(DateTime? invoiceDate, string vatClaimRatesStr, decimal? claimRate)
      {
         decimal vatClaimRate;
         Dictionary<string, decimal> vatClaimRatesDict = GetVatClaimRateDict(vatClaimRatesStr);
         if (invoiceDate.HasValue && !vatClaimRatesDict.IsNullOrEmpty() && vatClaimRatesDict.TryGetValue(invoiceDate.Value.Year.ToString(), out vatClaimRate))
         {
            return vatClaimRate;
         }
         decimal? lastVatClaimRate = GetLastVatClaimRate(vatClaimRatesDict);
         return lastVatClaimRate ?? GetVatClaimRate(claimRate);
      }

      /// <summary>
      /// Keys are sorted as strings and the value under the last one is returned. For four-digit
      /// year keys string order equals numeric order. A null or empty dictionary gives null, which
      /// lets the caller fall through to its own default.
      /// </summary>
      public static decimal? GetLastVatClaimRate(Dictionary<string, decimal> vatClaimRatePerYearDict)
      {
         if (vatClaimRatePerYearDict != null && vatClaimRatePerYearDict.Count > 0)
         {
            var keys = vatClaimRatePerYearDict.Keys.ToList();
            keys.Sort();
            if (keys.Count > 0)
               return vatClaimRatePerYearDict[keys[keys.Count - 1]];
         }
         return null;
      }

      public static bool IsCategoryMeal(ICategory category, string country)
      {
         // A category counts as a meal here only when IsMeal is true and the country is "FR",
         // ignoring case; any other or null country gives false.
         return category != null && category.IsMeal() && country != null && country.Equals("FR", StringComparison.OrdinalIgnoreCase);
      }

      /// <summary>
      /// Null covers both empty input and JSON that fails to parse, so callers cannot tell a
      /// missing value from a malformed one.
      /// </summary>
      public static List<decimal> GetReimbursementRatesList(string reimbursementRatesStr)
      {
         try
         {
            return !string.IsNullOrEmpty(reimbursementRatesStr) ? reimbursementRatesStr.FromSerializedString<List<decimal>>(SerializationType.Json) : null;
         }
         catch
         {
            return null;
         }
      }

      public static List<string> GetReimbursementRatesStrList(string reimbursementRatesStr)
      {
         try
         {
            // Same as GetReimbursementRatesList but keeps each element as a string; an array of
            // bare numbers may fail to parse into strings and then gives null.
            return !string.IsNullOrEmpty(reimbursementRatesStr) ? reimbursementRatesStr.FromSerializedString<List<string>>(SerializationType.Json) : null;
         }
         catch
         {
            return null;
         }
      }

      /// <summary>
      /// Reads the "DefaultCategoriesReimbursementRates" setting, a JSON object from category Guid
      /// to rate. Null is returned for null settings, a missing key, an empty value or unparseable
      /// JSON.
      /// </summary>
      public static Dictionary<Guid, decimal> GetUserDefaultCategoriesReimbursementRates(Dictionary<string, string> userConfigurationSettings)
      {
         try
         {
            string reimbursementRatesStr;
            if (userConfigurationSettings != null && userConfigurationSettings.TryGetValue("DefaultCategoriesReimbursementRates", out reimbursementRatesStr))
            {
               return !string.IsNullOrEmpty(reimbursementRatesStr) ? reimbursementRatesStr.FromSerializedString<Dictionary<Guid, decimal>>(SerializationType.Json) : null;
            }
            return null;
         }
         catch
         {
            return null;
         }
      }

      public static string ReimbursementRatesStr(Dictionary<Guid, decimal> defaultCategoriesReimbursementRates)
      {
         try
         {
            // Inverse of GetUserDefaultCategoriesReimbursementRates: null gives null, and
            // serialization errors are swallowed into null.
            return defaultCategoriesReimbursementRates != null ? defaultCategoriesReimbursementRates.ToSerializedString(SerializationType.Json, false) : null;
         }
         catch
         {
            return null;
         }
      }

      public static bool ReimbursmentRateHasNotChanged(Dictionary<Guid, decimal> defaultCategoriesReimbursementRates, Guid? key, decimal? newRate)
      {
         // True only when the dictionary, key and new rate are all present and the stored rate
         // equals the new one. A key absent from the dictionary counts as changed. Example: {id:
         // 80}, key id, newRate 80 gives true; newRate null gives false.
         if (defaultCategoriesReimbursementRates != null && key != null && newRate != null)
         {
            decimal reimbursementRate;
            if (defaultCategoriesReimbursementRates.TryGetValue(key.Value, out reimbursementRate))
            {
               return reimbursementRate == newRate;
            }
            else
               return false;
         }
         else
            return false;
      }

      //This is used to prevent deleting the attached reimbursementRate when the invoice linked to a category deleted
      public static bool IsInvoiceAttachedToTheSameCategory(IInvoiceBase invoiceToUpdate, Guid? newCategoryId)
      {
         // A null new id means the category is not being changed, so true is returned. Otherwise
         // Guid? equality is used, so an invoice with no category and a non-null new id gives
         // false.
         if (newCategoryId != null)
         {
            var oldCategory = invoiceToUpdate.Category_Id;
            var newCategory = newCategoryId;
            return oldCategory == newCategory;
         }
         return true;
      }

      public static Dictionary<string, string> GetUserConfigurationSettings(Guid categoryId, decimal selectedReimbursementRate)
      {
         // The dictionary holds only this one category's rate; the result does not merge with any
         // existing rates. Example output: {"DefaultCategoriesReimbursementRates":
         // "{\"<id>\":75}"}, readable by GetUserDefaultCategoriesReimbursementRates.
         Dictionary<Guid, decimal> reimbursementRates = new Dictionary<Guid, decimal>(); ;
         reimbursementRates[categoryId] = selectedReimbursementRate;
         string reimbursementRatesStr = CategoriesHelper.ReimbursementRatesStr(reimbursementRates);
         Dictionary<string, string> settings = new Dictionary<string, string>();
         settings["DefaultCategoriesReimbursementRates"] = reimbursementRatesStr;
         return settings;
      }

      public static List<string> GetListFromString(string listString)
      {
         // The whole string is lowercased and then split without trimming, so "Paris, Lyon" gives
         // "paris" and " lyon"; blank input gives an empty list.
         if (!string.IsNullOrWhiteSpace(listString))
            return listString.ToLowerInvariant().Split(',').ToList();
         else
            return new List<string>();
      }

      public static bool? LocationIsMatched(string requiredLocationForCategory, string merchantLocation)
      {
         // Null means there is nothing to check, because either the rule or the merchant value is
         // blank; LocationsAreRespected treats null as no verdict, unlike false.
         if (string.IsNullOrWhiteSpace(requiredLocationForCategory) || string.IsNullOrWhiteSpace(merchantLocation))
            return null;

         // Only the merchant side goes through RemoveDiacritics; the required list is just
         // lowercased, so the two sides are not normalized the same way before the exact Contains
         // comparison.
         merchantLocation = merchantLocation.RemoveDiacritics();
         return GetListFromString(requiredLocationForCategory).Contains(merchantLocation.ToLowerInvariant());
      }

      public static bool IsHotelCategory(string primitiveCategory)
      {
         // Substring test on the lowercased string, so any primitive list containing "hotel" or
         // "lodging" anywhere, e.g. "food,hotel", counts; null or blank gives false.
         return !string.IsNullOrWhiteSpace(primitiveCategory) && (primitiveCategory.ToLowerInvariant().Contains(CategoriesHelper.HotelStr) || primitiveCategory.ToLowerInvariant().Contains(CategoriesHelper.LodgingStr));
      }

      /// <summary>
      /// Returns true when there are no non-null rules or the merchant has no city, country or zip
      /// at all. Otherwise each rule is tried in order until one yields true. The final result is
      /// true when that verdict equals the first rule's LocationIsIncluded, so an exclusion rule
      /// turns a match into false. Example: one exclusion rule with Cities "paris" and merchant
      /// city "Paris" gives a city match, multiplier 2 and a return of false. Null means no rule
      /// gave a verdict.
      /// </summary>
      public static bool? LocationsAreRespected(List<ExtendedLocation> requiredLocationsForCategory, string merchantCity, string merchantCountry, string merchantZipCode, out double scoreMultiplier)
      {
         // Prepare scoreMultiplier.
         // * A bad match is penalized by a negative multiplier factor, which value is arbitrary.
         // * The match for country is the weakest, and thus has its own multiplier.
         // * The match for city is the strongest, and thus has its own multiplier.
         requiredLocationsForCategory = requiredLocationsForCategory?.Where(location => location != null).ToList();
         // 0 means no rules at all; -1 is the penalty kept when rules exist but none of them ends
         // up setting a multiplier.
         scoreMultiplier = requiredLocationsForCategory.IsNullOrEmpty() ? 0 : -1;

         // && binds tighter than ||: the early true needs either no rules or all three merchant
         // fields blank.
         if (requiredLocationsForCategory.IsNullOrEmpty() || string.IsNullOrWhiteSpace(merchantCity) && string.IsNullOrWhiteSpace(merchantCountry) && string.IsNullOrWhiteSpace(merchantZipCode))
            return true;

         // Only the first rule's include or exclude flag is read; it governs how the verdict of
         // every later rule is interpreted.
         bool? locationsShouldBeIncluded = requiredLocationsForCategory?[0].LocationIsIncluded;
         bool? result = null;
         foreach (ExtendedLocation location in requiredLocationsForCategory)
         {
            // 1- Verify if location:

            // Country first.
            bool? countryIsMatch = LocationIsMatched(location.Countries, merchantCountry);
            // A country mismatch skips the rest of this rule and leaves result and scoreMultiplier
            // as earlier rules set them.
            if (countryIsMatch != null)
            {
               if (countryIsMatch.Value == false)
               {
                  continue;
               }
               result = true;
               scoreMultiplier = 1;
            }

            // City second.
            bool? cityIsMatch = LocationIsMatched(location.Cities, merchantCity);
            if (cityIsMatch != null)
            {
               if (cityIsMatch.Value == false)
               {
                  // A city mismatch does not stop the loop; this rule's zip check and later rules
                  // can still overwrite the result and the multiplier.
                  result = false;
                  scoreMultiplier = -0.75;
               }
               else
               {
                  result = true;
                  // A city match is the strongest signal and ends the search immediately with
                  // multiplier 2.
                  scoreMultiplier = 2;
                  break;
               }
            }

            // Zip Code at the end.
            string zipCodes = location.ZipCodes;
            // Patterns are split on commas without trimming, so a list such as "75*, 69*" gives "
            // 69*" with a leading space, which cannot match a zip starting with 69.
            if (!string.IsNullOrWhiteSpace(zipCodes))
            {
               // Found a weak spot. A zip code has been specified, but the invoice has no zip code.
               // To keep consistency, let's have the category fail the location control.
               // If only cities and/or countries have been specified, we cannot make any assumption.
               if (string.IsNullOrWhiteSpace(merchantZipCode))
               {
                  // Skips the final result check as well, so a true result set by a country match
                  // in this rule does not end the loop, and the next rule may overwrite it.
                  continue;
               }
               // Each comma-separated pattern and the merchant zip are lowercased before matching.
               if (zipCodes.ToLowerInvariant().Split(',').Any(zipCodePattern => MatchZipCodeRegex(zipCodePattern, merchantZipCode.ToLowerInvariant())))
               {
                  // A zip match counts as strongly as a city match: multiplier 2 and the loop
                  // stops.
                  result = true;
                  scoreMultiplier = 2;
                  break;
               }
               else
               {
                  scoreMultiplier = -0.75;
                  result = false;
               }
            }

            // 2- Interpret value of boolean result depending on location type.
            // It's determined by the first ExtendedLocation element type.
            if (result == true)
            {
               break;
            }
         }

         // result.Equals(include flag): a match on an include rule or a miss on an exclusion rule
         // gives true. scoreMultiplier is not inverted for exclusion rules.
         return (result != null) ? result.Value.Equals(locationsShouldBeIncluded ?? true) : (bool?)null;
      }

      public static bool MatchZipCodeRegex(string zipCodePattern, string zipCodeToMatch)
      {
         // Null on either side is a non-match rather than an exception; an invalid regex pattern
         // still throws from Regex.Match.
         if (null == zipCodeToMatch || null == zipCodePattern)
            return false;

         zipCodePattern = CorrectZipCodeRegex(zipCodePattern);
         Match match = Regex.Match(zipCodeToMatch, zipCodePattern);

         // The match must start at the beginning and cover the whole zip. Example: "75*" becomes
         // "^75.*" and fully matches "75011", so true; "750" matches only three of the five
         // characters of "75011", so false.
         return match.Success && match.Length == zipCodeToMatch.Length;
      }

      /// <summary>Corrects the regex of the zip code i.e. adds the prefix '^' and changes '*' to '.*'</summary>
      public static string CorrectZipCodeRegex(string zipCodePattern)
      {
         // Blank patterns are returned as is. Any other regex characters in the pattern, such as
         // '.' or '?', keep their regex meaning because only '*' is rewritten.
         if (string.IsNullOrWhiteSpace(zipCodePattern))
            return zipCodePattern;
         else
            return "^" + zipCodePattern.Replace("*", ".*");
      }

      /// <summary>
      /// Builds an unsaved per-diem category from the given company and version. The same version
      /// goes into both SyncVersion and CreationVersion, with empty accounts, a zero VAT claim rate
      /// and names in French, English and seven more languages.
      /// </summary>
      public static CategoryInDb GetNewPerDiemCategory(Guid companyId, long syncVersion)
      {
         return new CategoryInDb
         {
            Name_FR = "Indémnités forfaitaires",
            Name_EN = "Flat-rate indemnities",
            PrimitiveCategories = PerDiemStr,
            Company_Id = companyId,
            SyncVersion = syncVersion,
            CreationVersion = syncVersion,
            CategoryUseType = CategoryUseType.Invoices,
            CostAccount = string.Empty,
            VatAccount = string.Empty,
            VatClaimRate = 0m,
            ExtraLanguagesStr = BaseCategoryInDb.BuildExtraLanguagesSupportedByBrateraStr(de: "Tagespauschale", es: "Indemnizaciones a tasa fija", it: "Indennità forfettarie", nl: "Forfaitaire vergoedingen", pl: "Ryczałtowe odszkodowania", pt: "Indemnizações fixas", sv: "Schablonersättning")
         };
      }

      public static CategoryUseType GetCategoryUseTypeFromInvoiceUseType(InvoiceUseType? invoiceUseType)
      {
         // Purchase maps to Purchases and Subscription to Subscriptions; null or any other value
         // falls through to Invoices.
         switch (invoiceUseType)
         {
            case InvoiceUseType.Purchase:
               return CategoryUseType.Purchases;
            case InvoiceUseType.Subscription:
               return CategoryUseType.Subscriptions;
            default:
               break;
         }
         return CategoryUseType.Invoices;
      }

      /// <summary>
      /// For each old category, picks the new category sharing the most primitives. The strict &gt;
      /// keeps the first of equal counts, and zero overlap picks nothing. Failing that, it takes
      /// the first new category with the same English or French name, ignoring case. Example: old
      /// "train,bus" against A "train" and B "bus,train,metro" gives counts 1 and 2, so B. Old
      /// categories with no match are left out of the result.
      /// </summary>
      public static Dictionary<Guid, Guid?> GetCategoriesMatchingUsingPremitivesAndNames(List<CategoryInDb> oldCategories, List<CategoryInDb> newCategories)
      {
         Dictionary<Guid, Guid?> matchingsDic = new Dictionary<Guid, Guid?>();
         if (!oldCategories.IsNullOrEmpty())
         {
            foreach (var oldCategory in oldCategories)
            {
               CategoryInDb matchingCategory = null;
               int maxMatching = 0;

               if (!newCategories.IsNullOrEmpty())
               {
                  // using primitives
                  if (!string.IsNullOrEmpty(oldCategory.PrimitiveCategories))
                  {
                     HashSet<string> oldCategoryPrimitives = new HashSet<string>(oldCategory.PrimitiveCategories.Split(CategoriesHelper.PrimitivesSeparator));
                     foreach (var newCategory in newCategories)
                     {
                        // A new category with empty primitives counts as zero overlap, so it can
                        // only be reached through the name fallback.
                        HashSet<string> newCategoryPrimitives = string.IsNullOrEmpty(newCategory.PrimitiveCategories) ? null : new HashSet<string>(newCategory.PrimitiveCategories.Split(CategoriesHelper.PrimitivesSeparator));
                        var primitiveMatchingsCount = (newCategoryPrimitives != null ? oldCategoryPrimitives.Count(c => newCategoryPrimitives.Contains(c)) : 0);
                        if (primitiveMatchingsCount > maxMatching)
                        {
                           maxMatching = primitiveMatchingsCount;
                           matchingCategory = newCategory;
                        }
                     }
                  }
                  // Using names
                  if (matchingCategory == null && !string.IsNullOrEmpty(oldCategory.Name_EN) && !string.IsNullOrEmpty(oldCategory.Name_FR))
                  {
                     foreach (var newCategory in newCategories)
                     {
                        if (!(string.IsNullOrEmpty(oldCategory.Name_EN) || string.IsNullOrEmpty(newCategory.Name_EN)) && oldCategory.Name_EN.Equals(newCategory.Name_EN, StringComparison.OrdinalIgnoreCase) ||
                           (!string.IsNullOrEmpty(oldCategory.Name_FR) && !string.IsNullOrEmpty(newCategory.Name_FR) && oldCategory.Name_FR.Equals(newCategory.Name_FR, StringComparison.OrdinalIgnoreCase)))
                        {
                           matchingCategory = newCategory;
                           break;
                        }
                     }
                  }
               }

               if (matchingCategory != null)
               {
                  matchingsDic[oldCategory.Id] = matchingCategory.Id;
               }
            }
         }

         return matchingsDic;
      }

      public static Guid? GetClosestCategoryId(Guid? oldCategoryId, List<CategoryInDb> oldCategories, List<CategoryInDb> newCategories)
      {
         // Null when there is no id or either list is empty. An id missing from the old list is
         // returned unchanged, on the assumption that it is already valid among the new
         // categories.
         if (oldCategoryId == null || oldCategories.IsNullOrEmpty() || newCategories.IsNullOrEmpty())
         {
            return null;
         }

         var selecteduserCategory = oldCategories.FirstOrDefault(c => c != null && c.Id == oldCategoryId);

         if (selecteduserCategory == null)
         {
            return oldCategoryId;
         }

         CategoryInDb matchingCategory = null;
         // Starting at -1 means the first new category wins even with zero overlap, so whenever
         // the selected old category is found and newCategories is not empty, the result is never
         // null.
         int maxMatching = -1;

         foreach (var newCategory in newCategories)
         {
            // Exact, order-sensitive string equality ends the search at once: "bus,train" equals
            // only "bus,train", while "train,bus" goes through the overlap count with 2 shared
            // primitives. Two null strings also count as equal.
            if (newCategory.PrimitiveCategories == selecteduserCategory.PrimitiveCategories)
            {
               return newCategory.Id;
            }

            HashSet<string> newCategoryPrimitives = string.IsNullOrEmpty(newCategory.PrimitiveCategories) ? null : new HashSet<string>(newCategory.PrimitiveCategories.Split(CategoriesHelper.PrimitivesSeparator));
            HashSet<string> selectedUserCategoryPrimitives = string.IsNullOrEmpty(selecteduserCategory.PrimitiveCategories) ? null : new HashSet<string>(selecteduserCategory.PrimitiveCategories.Split(CategoriesHelper.PrimitivesSeparator));
            var primitiveMatchingsCount = (newCategoryPrimitives != null && selectedUserCategoryPrimitives != null) ? selectedUserCategoryPrimitives.Count(c => newCategoryPrimitives.Contains(c)) : 0;

            if (primitiveMatchingsCount > maxMatching)
            {
               maxMatching = primitiveMatchingsCount;
               matchingCategory = newCategory;
            }
         }

         return matchingCategory != null ? matchingCategory.Id : (Guid?)null;
      }


      /// <summary>
      /// Maps every old category to a new one by calling GetClosestCategoryId and then
      /// GetSafeClosestCategoryId. The out dictionary gets the inverse, from each new id to all old
      /// ids sent to it. Either list empty gives null, but the out dictionary is still an empty
      /// instance. Add throws if the old list repeats an id.
      /// </summary>
      public static Dictionary<Guid, Guid> MatchOldToNewCategories(List<CategoryInDb> oldCategories, List<CategoryInDb> newCategories, out Dictionary<Guid, List<Guid>> oneToManyCategoriesMapping)
      {
         oneToManyCategoriesMapping = new Dictionary<Guid, List<Guid>>();

         if (oldCategories.IsNullOrEmpty() || newCategories.IsNullOrEmpty())
            return null;

         Dictionary<Guid, Guid> oldToNewCategoryMapping = new Dictionary<Guid, Guid>();
         foreach (var category in oldCategories)
         {
            Guid closestCategoryId = GetClosestCategoryId(category.Id, oldCategories, newCategories) ?? Guid.Empty;
            // Because each old category is looked up in its own list, GetClosestCategoryId returns
            // a new category id here, and the adjustment below then decides on special categories.
            Guid newLinkedCategory = GetSafeClosestCategoryId(newCategories, closestCategoryId, category);
            oldToNewCategoryMapping.Add(category.Id, newLinkedCategory);

            if (oneToManyCategoriesMapping.ContainsKey(newLinkedCategory))
               oneToManyCategoriesMapping[newLinkedCategory].Add(category.Id);
            else
               oneToManyCategoriesMapping.Add(newLinkedCategory, new List<Guid> { { category.Id } });
         }
         return oldToNewCategoryMapping;
      }

      /// <summary>
      /// Keeps regular and special categories apart. A regular old category mapped to a special new
      /// one goes to the first active non-special new category. A special old category whose target
      /// has the same primitives goes to the first active new category with those primitives, which
      /// may be an earlier one. Single throws unless closestCategoryId appears exactly once in
      /// newCategories.
      /// </summary>
      private static Guid GetSafeClosestCategoryId(List<CategoryInDb> newCategories, Guid closestCategoryId, CategoryInDb currentCategory)
      {
         if (!currentCategory.IsSpecial && newCategories.Single(c => c.Id == closestCategoryId).IsSpecial)
         {
            var firstNoSpecialCategory = newCategories.FirstOrDefault(c => !c.IsSpecial && c.IsActive);
            // With no active non-special new category, the old category's own id is returned,
            // which may not exist in the new list.
            return firstNoSpecialCategory?.Id ?? currentCategory.Id;
         }
         else if (currentCategory.IsSpecial && newCategories.Single(c => c.Id == closestCategoryId).PrimitiveCategories.Equals(currentCategory.PrimitiveCategories, StringComparison.OrdinalIgnoreCase))
         {
            var firstNoSpecialCategory = newCategories.FirstOrDefault(c => !c.PrimitiveCategories.IsNullOrEmpty() && c.PrimitiveCategories.Equals(currentCategory.PrimitiveCategories, StringComparison.OrdinalIgnoreCase) && c.IsActive);
            return firstNoSpecialCategory?.Id ?? currentCategory.Id;
         }
         return closestCategoryId;
      }

      /// <summary>
      /// Builds five active subscription categories: train, bus, combined, park and ride, and bike.
      /// Each row pre-increments the ref counter and uses it as both SyncVersion and
      /// CreationVersion. Example: a counter of 10 gives versions 11 to 15 and leaves the caller's
      /// counter at 15.
      /// </summary>
      public static List<CategoryInDb> GetDefaultCategoriesForSubscriptions(Guid companyId, ref long categoriesSyncVersion)
      {
         List<CategoryInDb> defaultSubscriptions = new List<CategoryInDb>();

         defaultSubscriptions.Add(new CategoryInDb
         {
            Name_FR = "Train",
            Name_EN = "Train",
            Company_Id = companyId,
            IsActive = true,
            PrimitiveCategories = TrainStr,
            SyncVersion = ++categoriesSyncVersion,
            CreationVersion = categoriesSyncVersion,
            CategoryUseType = CategoryUseType.Subscriptions,
            CostAccount = string.Empty,
            VatAccount = string.Empty,
            VatClaimRate = 0m,
            ExtraLanguagesStr = BaseCategoryInDb.BuildExtraLanguagesSupportedByBrateraStr(de: "Zug", es: "Tren", it: "Treno", nl: "Trein", pl: "Pociąg", pt: "Trem", sv: "Tåg")
         });

         defaultSubscriptions.Add(new CategoryInDb
         {
            Name_FR = "Bus",
            Name_EN = "Bus",
            Company_Id = companyId,
            IsActive = true,
            PrimitiveCategories = BusStr,
            SyncVersion = ++categoriesSyncVersion,
            CreationVersion = categoriesSyncVersion,
            CategoryUseType = CategoryUseType.Subscriptions,
            CostAccount = string.Empty,
            VatAccount = string.Empty,
            VatClaimRate = 0m,
            ExtraLanguagesStr = BaseCategoryInDb.BuildExtraLanguagesSupportedByBrateraStr(de: "Bus", es: "Autobús", it: "Autobus", nl: "Bus", pl: "Autobus", pt: "Onibus", sv: "Buss")
         });

         // The combined row has empty primitives, so primitive overlap never selects it in
         // GetClosestCategoryId or GetCategoriesMatchingUsingPremitivesAndNames; only exact
         // empty-string equality or the name match can.
         defaultSubscriptions.Add(new CategoryInDb
         {
            Name_FR = "Combiné (Train & Bus)",
            Name_EN = "Combined (Train & Bus)",
            Company_Id = companyId,
            IsActive = true,
            PrimitiveCategories = string.Empty,
            SyncVersion = ++categoriesSyncVersion,
            CreationVersion = categoriesSyncVersion,
            CategoryUseType = CategoryUseType.Subscriptions,
            CostAccount = string.Empty,
            VatAccount = string.Empty,
            VatClaimRate = 0m,
            ExtraLanguagesStr = BaseCategoryInDb.BuildExtraLanguagesSupportedByBrateraStr(de: "Kombiniert (Zug & Bus)", es: "Conjunto (Tren & Bus)", it: "Combinato(Treno & Autobus)", nl: "Gecombineerde (Trein & Bus)", pl: "Kombinowany (Pociąg & Autobus)", pt: "Combinado (Trem & Onibus)", sv: "Kombinerat (Tåg & Buss)")
         });

         defaultSubscriptions.Add(new CategoryInDb
         {
            Name_FR = "Relais Parking",
            Name_EN = "Park & Ride",
            Company_Id = companyId,
            IsActive = true,
            PrimitiveCategories = ParkingStr,
            SyncVersion = ++categoriesSyncVersion,
            CreationVersion = categoriesSyncVersion,
            CategoryUseType = CategoryUseType.Subscriptions,
            CostAccount = string.Empty,
            VatAccount = string.Empty,
            VatClaimRate = 0m,
            ExtraLanguagesStr = BaseCategoryInDb.BuildExtraLanguagesSupportedByBrateraStr(de: "Parkrelais", es: "Relé de Aparcamiento", it: "Relè di Parcheggio", nl: "Parkeerrelais", pl: "Przekaźnik Parkowania", pt: "Relé de Estacionamento", sv: "Pendelparkering")
         });

         defaultSubscriptions.Add(new CategoryInDb
         {
            Name_FR = "Vélo Collectif",
            Name_EN = "Collective Bike",
            Company_Id = companyId,
            IsActive = true,
            PrimitiveCategories = BikeStr,
            SyncVersion = ++categoriesSyncVersion,
            CreationVersion = categoriesSyncVersion,
            CategoryUseType = CategoryUseType.Subscriptions,
            CostAccount = string.Empty,
            VatAccount = string.Empty,
            VatClaimRate = 0m,
            ExtraLanguagesStr = BaseCategoryInDb.BuildExtraLanguagesSupportedByBrateraStr(de: "Sammelrad", es: "Bicicleta Colectiva", it: "Bici Collettiva", nl: "Collectieve Fiets", pl: "Rower Kolektywny", pt: "Bicicleta Coletiva", sv: "Kollektiv cykel")
         });

         return defaultSubscriptions;
      }

      /// <summary>
      /// Select parent categories and when the category has no child, add it, 
      /// else if it should have all categories, add parent and child categories,
      /// else add child categories only (to have only one parent header in the tree).
      /// </summary>
      public static List<T> GetVisibleCategories<T>(List<T> sourceCategoriesInDb, bool isActiveFromFilter = false) where T : IWithId, ICategory
      {
         // Null or empty input is returned as is, not replaced by a new list.
         if (sourceCategoriesInDb.IsNullOrEmpty())
            return sourceCategoriesInDb;

         // Distinct uses T's own equality, which for classes without overrides means reference
         // equality, so separate objects with the same Id both survive.
         sourceCategoriesInDb = sourceCategoriesInDb.Distinct().ToList();

         // One entry per root category, from its Id to a list of its children; two roots sharing
         // an Id make ToDictionary throw.
         Dictionary<Guid, List<T>> flatCategoriesList = sourceCategoriesInDb.Where(c => !c.ParentCategory_Id.HasValue).ToDictionary(c => c.Id, c => new List<T>());
         foreach (var categoryInDb in sourceCategoriesInDb)
         {
            if (categoryInDb.ParentCategory_Id.HasValue)
            {
               // A child whose parent is not in the input becomes its own entry, keyed by its own
               // Id with itself as the only child. ShoudlBringAllCategories then needs the same
               // object to be both active and inactive, so it returns false and the child is
               // emitted once.
               if (flatCategoriesList.ContainsKey(categoryInDb.ParentCategory_Id.Value))
                  flatCategoriesList[categoryInDb.ParentCategory_Id.Value].Add(categoryInDb);
               else
                  flatCategoriesList.Add(categoryInDb.Id, new List<T>() { categoryInDb });
            }
         }

         List<T> res = new List<T>();
         T parentCategory = default(T);

         foreach (KeyValuePair<Guid, List<T>> keyValue in flatCategoriesList)
         {
            // Single throws if two items that survived Distinct share this Id.
            parentCategory = sourceCategoriesInDb.Single(c => c.Id == keyValue.Key);
            List<T> childCategories = keyValue.Value;

            // Roots without children are emitted alone. Roots with children are emitted with them
            // only when ShoudlBringAllCategories allows it; otherwise only the children are
            // emitted, so the parent appears just as their header.
            if (childCategories.IsNullOrEmpty())
               res.Add(parentCategory);
            else if (ShoudlBringAllCategories(isActiveFromFilter, childCategories, parentCategory))
            {
               res.Add(parentCategory);
               res.AddRange(childCategories);
            }
            else
               res.AddRange(childCategories);
         }

         return res;
      }

      /// <summary>
      /// True only when the filter is explicitly false, the parent is active and every child is
      /// inactive; any T other than Category or CategoryInDb gives false. For Category a null
      /// IsActive counts as false.
      /// </summary>
      private static bool ShoudlBringAllCategories<T>(bool? isActiveFromFilter, List<T> childCategories, T parentCategory) where T : IWithId, ICategory
      {

         if (typeof(T) == typeof(Category))
         {
            var parent = parentCategory as Category;
            // The cast succeeds because T has just been checked to be exactly Category, making
            // List<T> the same type as List<Category>.
            var childs = childCategories as List<Category>;
            return isActiveFromFilter.HasValue && isActiveFromFilter.Value == false && parent.IsActive.GetValueOrDefault() && childs.All(ChildCategory => !ChildCategory.IsActive.GetValueOrDefault());
         }
         else if (typeof(T) == typeof(CategoryInDb))
         {
            var parent = parentCategory as CategoryInDb;
            var childs = childCategories as List<CategoryInDb>;
            return isActiveFromFilter.HasValue && isActiveFromFilter.Value == false && parent.IsActive && childs.All(ChildCategory => !ChildCategory.IsActive);
         }

         return false;

      }

      public static CategoryExtraData GetExtraData(string extraData)
      {
         // Blank input and JSON that fails to parse both give null.
         if (string.IsNullOrWhiteSpace(extraData))
            return null;
         try
         {
            return SerializationHelpers.FromSerializedString<CategoryExtraData>(extraData, SerializationType.Json);
         }
         catch (Exception) { }

         return null;
      }

      public static string GetCategoryExtraDataByKey(string key, string categoryExtraData)
      {
         string result;
         // Blank data or key, a missing key or a data string that gives nothing all return an
         // empty string, never null; the key lookup passes OrdinalIgnoreCase.
         if (string.IsNullOrWhiteSpace(categoryExtraData) || string.IsNullOrWhiteSpace(key))
         {
            return string.Empty;
         }

         Dictionary<string, string> extraAttributesDico = Bratera.Helpers.Helpers.GetExtraDataFromStr(categoryExtraData);
         if (!extraAttributesDico.IsNullOrEmpty() && extraAttributesDico.TryGetValue(key, out result, StringComparison.OrdinalIgnoreCase))
            return result;

         return string.Empty;
      }

      public static List<Guid> GetCategoriesIds(this IWithCategories withCategories)
      {
         // A null owner or an empty id string gives a new empty list, so HaveTheSameCategories can
         // compare two owners without null checks.
         if (withCategories == null || withCategories.CategoriesIdsStr.IsNullOrEmpty())
         {
            return new List<Guid>();
         }

         return withCategories.CategoriesIdsStr.FromSerializedString<List<Guid>>(SerializationType.Json);
      }

      public static bool HaveTheSameCategories(this IWithCategories firstWithCategories, IWithCategories secondtWithCategories)
      {
         List<Guid> firstCategoriesIds = firstWithCategories.GetCategoriesIds();
         List<Guid> secondCategoriesIds = secondtWithCategories.GetCategoriesIds();

         // Counts must match and every id of the first list must appear in the second. Intersect
         // removes duplicates, so [a,b] vs [b,a] gives true but [a,a] vs [a,b] gives false,
         // because the intersection has 1 id against a count of 2.
         return firstCategoriesIds?.Count == secondCategoriesIds?.Count && firstCategoriesIds?.Intersect(secondCategoriesIds).Count() == firstCategoriesIds?.Count;
      }

      public static void SetCatgoriesIds(this IWithCategories withCategories, List<Guid> categoriesIds)
      {
         // Written without formatting, in the JSON list form that GetCategoriesIds reads back.
         withCategories.CategoriesIdsStr = categoriesIds.ToSerializedString(SerializationType.Json, false);
      }

      public static bool IsFmd(AdditionalCategoryUseTypes additionalCategoryUseTypes, string primitiveCategories)
      {
         // Requires both the FMD flag and a primitive list made only of train, bus or metro.
         return additionalCategoryUseTypes.HasFlag(AdditionalCategoryUseTypes.FMD) &&
                IsEligibleFmdPrimitives(primitiveCategories);
      }

      public static bool ShouldAdjustFmdPrimitives(AdditionalCategoryUseTypes additionalCategoryUseTypes, string primitiveCategories)
      {
         // Complement of IsFmd when the FMD flag is set: true when the flag is on but the
         // primitives are empty or include anything outside train, bus and metro.
         return additionalCategoryUseTypes.HasFlag(AdditionalCategoryUseTypes.FMD) &&
                !IsEligibleFmdPrimitives(primitiveCategories);
      }

      public static bool IsEligibleFmdPrimitives(string primitiveCategories)
      {
         // Null or empty primitives are never eligible.
         if (primitiveCategories.IsNullOrEmpty()) return false;

         string[] categoryPrimitives = primitiveCategories.ToLowerInvariant().Split(CategoriesHelper.PrimitivesSeparator);
         // Pieces are lowercased but not trimmed. More pieces than eligible primitives, or any
         // piece outside the list, fails. Examples: "Train,Bus" is true, "train,taxi" is false,
         // "train," is false because of the empty piece, and "train,bus,metro,bus" is false
         // because 4 pieces exceed 3.
         if (categoryPrimitives.Length > EligibleFmdPrimitives.Count || categoryPrimitives.Any(primitiveCategory => !EligibleFmdPrimitives.Contains(primitiveCategory)))
            return false;

         return true;
      }
   }
}
