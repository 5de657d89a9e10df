/*
 * Converts numeric ISO country and currency codes to letter codes and back, and resolves currency
 * symbols from .NET culture data. It also declares the data-contract types the service exchanges:
 * stored and historical transactions and invoice links, category accounting data, a backup
 * response, and budget and booking filters. The currency helpers are static and keep no state
 * besides their public mapping dictionaries, which every caller shares. The model classes are
 * mostly property bags that constructors fill from arguments; the history variants add a start and
 * end time to the row type they extend.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Runtime.Serialization;

using Bratera.Foundations.DotNetExtensions;
using NoteDeFraisPortable.Model;

namespace Bratera.Service.Common
{
    #region SYSTEM
    /// <summary>
    /// Static lookups between numeric and letter codes for countries and currencies. Each lookup
    /// returns null rather than throwing when the input is blank or unknown.
    /// </summary>
    public static class CurrencyHelpers
    {
        /// <summary>
        /// Keys are ISO 3166 numeric country codes written without leading zeros ("4", not "004"),
        /// and values are two-letter codes. Any lookup must therefore strip leading zeros first, as
        /// GetCountryCodeStrFromISOCode does.
        /// </summary>
        public static Dictionary<string, string> CountryCodeMapping = new Dictionary<string, string>(){
   { "4", "AF" },
   { "8", "AL" },
   { "12", "DZ" },
   { "16", "AS" },
   { "20", "AD" },
   { "24", "AO" },
   { "660", "AI" },
   { "10", "AQ" },
   { "28", "AG" },
   { "32", "AR" },
   { "51", "AM" },
   { "533", "AW" },
   { "36", "AU" },
   { "40", "AT" },
   { "31", "AZ" },
   { "44", "BS" },
   { "48", "BH" },
   { "50", "BD" },
   { "52", "BB" },
   { "112", "BY" },
   { "56", "BE" },
   { "84", "BZ" },
   { "204", "BJ" },
   { "60", "BM" },
   { "64", "BT" },
   { "68", "BO" },
   { "70", "BA" },
   { "72", "BW" },
   { "74", "BV" },
   { "76", "BR" },
   { "86", "IO" },
   { "96", "BN" },
   { "100", "BG" },
   { "854", "BF" },
   { "108", "BI" },
   { "116", "KH" },
   { "120", "CM" },
   { "124", "CA" },
   { "132", "CV" },
   { "136", "KY" },
   { "140", "CF" },
   { "148", "TD" },
   { "152", "CL" },
   { "156", "CN" },
   { "162", "CX" },
   { "166", "CC" },
   { "170", "CO" },
   { "174", "KM" },
   { "178", "CG" },
   { "180", "CD" },
   { "184", "CK" },
   { "188", "CR" },
   { "384", "CI" },
   { "191", "HR" },
   { "192", "CU" },
   { "196", "CY" },
   { "203", "CZ" },
   { "208", "DK" },
   { "262", "DJ" },
   { "212", "DM" },
   { "214", "DO" },
   { "218", "EC" },
   { "818", "EG" },
   { "222", "SV" },
   { "226", "GQ" },
   { "232", "ER" },
   { "233", "EE" },
   { "231", "ET" },
   { "238", "FK" },
   { "234", "FO" },
   { "242", "FJ" },
   { "246", "FI" },
   { "250", "FR" },
   { "254", "GF" },
   { "258", "PF" },
   { "260", "TF" },
   { "266", "GA" },
   { "270", "GM" },
   { "268", "GE" },
   { "276", "DE" },
   { "288", "GH" },
   { "292", "GI" },
   { "300", "GR" },
   { "304", "GL" },
   { "308", "GD" },
   { "312", "GP" },
   { "316", "GU" },
   { "320", "GT" },
   { "831", "GG" },
   { "324", "GN" },
   { "624", "GW" },
   { "328", "GY" },
   { "332", "HT" },
   { "334", "HM" },
   { "336", "VA" },
   { "340", "HN" },
   { "344", "HK" },
   { "348", "HU" },
   { "352", "IS" },
   { "356", "IN" },
   { "360", "ID" },
   { "364", "IR" },
   { "368", "IQ" },
   { "372", "IE" },
   { "833", "IM" },
   { "376", "IL" },
   { "380", "IT" },
   { "388", "JM" },
   { "392", "JP" },
   { "832", "JE" },
   { "400", "JO" },
   { "398", "KZ" },
   { "404", "KE" },
   { "296", "KI" },
   { "408", "KP" },
   { "410", "KR" },
   { "414", "KW" },
   { "417", "KG" },
   { "418", "LA" },
   { "428", "LV" },
   { "422", "LB" },
   { "426", "LS" },
   { "430", "LR" },
   { "434", "LY" },
   { "438", "LI" },
   { "440", "LT" },
   { "442", "LU" },
   { "446", "MO" },
   { "807", "MK" },
   { "450", "MG" },
   { "454", "MW" },
   { "458", "MY" },
   { "462", "MV" },
   { "466", "ML" },
   { "470", "MT" },
   { "584", "MH" },
   { "474", "MQ" },
   { "478", "MR" },
   { "480", "MU" },
   { "175", "YT" },
   { "484", "MX" },
   { "583", "FM" },
   { "498", "MD" },
   { "492", "MC" },
   { "496", "MN" },
   { "499", "ME" },
   { "500", "MS" },
   { "504", "MA" },
   { "508", "MZ" },
   { "104", "MM" },
   { "516", "NA" },
   { "520", "NR" },
   { "524", "NP" },
   { "528", "NL" },
   { "530", "AN" },
   { "540", "NC" },
   { "554", "NZ" },
   { "558", "NI" },
   { "562", "NE" },
   { "566", "NG" },
   { "570", "NU" },
   { "574", "NF" },
   { "580", "MP" },
   { "578", "NO" },
   { "512", "OM" },
   { "586", "PK" },
   { "585", "PW" },
   { "275", "PS" },
   { "591", "PA" },
   { "598", "PG" },
   { "600", "PY" },
   { "604", "PE" },
   { "608", "PH" },
   { "612", "PN" },
   { "616", "PL" },
   { "620", "PT" },
   { "630", "PR" },
   { "634", "QA" },
   { "638", "RE" },
   { "642", "RO" },
   { "643", "RU" },
   { "646", "RW" },
   { "654", "SH" },
   { "659", "KN" },
   { "662", "LC" },
   { "666", "PM" },
   { "670", "VC" },
   { "882", "WS" },
   { "674", "SM" },
   { "678", "ST" },
   { "682", "SA" },
   { "686", "SN" },
   { "688", "RS" },
   { "690", "SC" },
   { "694", "SL" },
   { "702", "SG" },
   { "703", "SK" },
   { "705", "SI" },
   { "90", "SB" },
   { "706", "SO" },
   { "710", "ZA" },
   { "239", "GS" },
   { "724", "ES" },
   { "144", "LK" },
   { "736", "SD" },
   { "740", "SR" },
   { "744", "SJ" },
   { "748", "SZ" },
   { "752", "SE" },
   { "756", "CH" },
   { "760", "SY" },
   { "158", "TW" },
   { "762", "TJ" },
   { "834", "TZ" },
   { "764", "TH" },
   { "626", "TL" },
   { "768", "TG" },
   { "772", "TK" },
   { "776", "TO" },
   { "780", "TT" },
   { "788", "TN" },
   { "792", "TR" },
   { "795", "TM" },
   { "796", "TC" },
   { "798", "TV" },
   { "800", "UG" },
   { "804", "UA" },
   { "784", "AE" },
   { "826", "GB" },
   { "840", "US" },
   { "581", "UM" },
   { "858", "UY" },
   { "860", "UZ" },
   { "548", "VU" },
   { "862", "VE" },
   { "704", "VN" },
   { "92", "VG" },
   { "850", "VI" },
   { "876", "WF" },
   { "732", "EH" },
   { "887", "YE" },
   { "894", "ZM" },
   { "716", "ZW" }};

        /// <summary>
        /// Returns the two-letter country code for a numeric code, or null when the input is blank
        /// or not in CountryCodeMapping.
        /// </summary>
        public static string GetCountryCodeStrFromISOCode(string countryCode)
        {
            if (string.IsNullOrWhiteSpace(countryCode))
                return null;
            // Trimming zeros matches the unpadded keys: "004" becomes "4", giving "AF", and "250"
            // gives "FR". "000" trims to an empty string and returns null. Surrounding spaces are
            // not trimmed, so " 250" is not found.
            if (CountryCodeMapping.TryGetValue(countryCode.TrimStart('0'), out var countryCodeStr))
                return countryCodeStr;
            return null;
        }

        /// <summary>
        /// Keys here are three-digit strings padded with zeros ("008"), unlike the country keys.
        /// Values are currency letter codes. Some numbers appear in both tables, but the two tables
        /// are separate and never consulted together.
        /// </summary>
        public static Dictionary<string, string> CurrencyCodesMapping = new Dictionary<string, string>{
   { "971", "APN" },
   { "710", "ZAR" },
   { "008", "ALL" },
   { "012", "DZD" },
   { "978", "EUR" },
   { "973", "AOA" },
   { "951", "XCD" },
   { "682", "SAR" },
   { "032", "ARS" },
   { "051", "AMD" },
   { "533", "AWG" },
   { "036", "AUD" },
   { "944", "AZN" },
   { "044", "BSD" },
   { "048", "BHD" },
   { "050", "BDT" },
   { "052", "BBD" },
   { "974", "BYR" },
   { "084", "BZD" },
   { "060", "DMO" },
   { "064", "BTN" },
   { "356", "INR" },
   { "068", "BOB" },
   { "984", "BOV" },
   { "840", "USD" },
   { "977", "BAM" },
   { "072", "BWP" },
   { "578", "NOK" },
   { "096", "BND" },
   { "986", "BRL" },
   { "975", "BGN" },
   { "108", "BIF" },
   { "132", "CVE" },
   { "116", "KHR" },
   { "950", "XAF" },
   { "124", "CAD" },
   { "136", "KYD" },
   { "990", "CLF" },
   { "152", "CLP" },
   { "156", "CNY" },
   { "170", "COP" },
   { "174", "KMF" },
   { "976", "CDF" },
   { "408", "KPW" },
   { "410", "KRW" },
   { "188", "CRC" },
   { "931", "CUC" },
   { "192", "CUP" },
   { "532", "ANG" },
   { "262", "DJF" },
   { "818", "EGP" },
   { "784", "AED" },
   { "230", "ETB" },
   { "238", "FKP" },
   { "242", "FJD" },
   { "643", "RUB" },
   { "270", "GMD" },
   { "936", "GHS" },
   { "292", "GIP" },
   { "320", "GTQ" },
   { "826", "GBP" },
   { "324", "GNF" },
   { "328", "GYD" },
   { "981", "GEL" },
   { "332", "HTG" },
   { "340", "HNL" },
   { "344", "HKD" },
   { "348", "HUF" },
   { "090", "SBD" },
   { "360", "IDR" },
   { "368", "IQD" },
   { "364", "IRR" },
   { "352", "ISK" },
   { "376", "ILS" },
   { "388", "JMD" },
   { "392", "JPY" },
   { "400", "JOD" },
   { "398", "KZT" },
   { "404", "KES" },
   { "417", "KGS" },
   { "414", "KWD" },
   { "426", "LSL" },
   { "422", "LBP" },
   { "430", "LRD" },
   { "434", "LYD" },
   { "756", "CHF" },
   { "446", "MOP" },
   { "807", "MKD" },
   { "969", "MGA" },
   { "458", "MYR" },
   { "454", "MWK" },
   { "462", "MVR" },
   { "504", "MAD" },
   { "480", "MUR" },
   { "478", "MRO" },
   { "484", "MXN" },
   { "979", "MXV" },
   { "498", "MDL" },
   { "496", "MNT" },
   { "943", "MZN" },
   { "104", "MMK" },
   { "516", "NAD" },
   { "558", "NIO" },
   { "566", "NGN" },
   { "524", "NPR" },
   { "512", "OMR" },
   { "800", "UGX" },
   { "860", "UZS" },
   { "586", "PKR" },
   { "590", "PAB" },
   { "598", "PGK" },
   { "600", "PYG" },
   { "965", "XUA" },
   { "608", "PHP" },
   { "985", "PLN" },
   { "953", "XPF" },
   { "418", "LAK" },
   { "604", "PEN" },
   { "634", "QAR" },
   { "946", "RON" },
   { "646", "RWF" },
   { "760", "SYP" },
   { "214", "DOP" },
   { "203", "CZK" },
   { "654", "SHP" },
   { "222", "SVC" },
   { "882", "WST" },
   { "678", "STD" },
   { "941", "RSD" },
   { "690", "RCS" },
   { "694", "SLL" },
   { "702", "SGD" },
   { "994", "XSU" },
   { "706", "SOS" },
   { "938", "SDG" },
   { "728", "SSP" },
   { "144", "LKR" },
   { "947", "CHE" },
   { "948", "ASC" },
   { "968", "SRD" },
   { "752", "SEK" },
   { "748", "SZL" },
   { "952", "XOF" },
   { "972", "TJS" },
   { "901", "TWD" },
   { "834", "TZS" },
   { "764", "THB" },
   { "776", "TOP" },
   { "780", "TTD" },
   { "788", "TND" },
   { "934", "TMT" },
   { "949", "TRY" },
   { "980", "UAH" },
   { "940", "UYI" },
   { "858", "UYU" },
   { "548", "VUV" },
   { "937", "VEF" },
   { "704", "VND" },
   { "886", "YER" },
   { "967", "ZMW" },
   { "932", "ZWL" },
   { "232", "ERN" },
   { "997", "USN" },
   { "554", "NZD" },
   { "208", "DKK" }};

        /// <summary>
        /// Returns the currency letter code for a numeric currency code, or null when the input is
        /// blank or unknown.
        /// </summary>
        public static string GetCurrencyCodeStrFromIbanCode(string currencyCode)
        {
            if (string.IsNullOrWhiteSpace(currencyCode))
                return null;
            
            // Short inputs are padded to match the three-digit keys: "8" becomes "008", giving
            // "ALL". Longer inputs are used as given, so "0978" is not found and returns null,
            // while "978" returns "EUR".
            if (currencyCode.Length < 3)
                currencyCode = currencyCode.PadLeft(3, '0');

            if (CurrencyCodesMapping.TryGetValue(currencyCode, out var currencyCodeStr))
                return currencyCodeStr;
            return null;
        }

        /// <summary>
        /// Reverse of GetCurrencyCodeStrFromIbanCode. It scans every entry, comparing letter codes
        /// exactly and case-sensitively, so "EUR" returns "978" but "eur" returns null.
        /// </summary>
        public static string GetIbanCodeFromCurrencyCodeStr(string currencyCodeStr)
        {
            if (string.IsNullOrWhiteSpace(currencyCodeStr))
                return null;

            // When nothing matches, FirstOrDefault yields a default pair whose Key is null, and
            // the check below turns that into a null result. If a letter code appeared under
            // several keys, the first in enumeration order would win.
            var result = CurrencyCodesMapping.FirstOrDefault(c => c.Value == currencyCodeStr).Key;

            if (!string.IsNullOrWhiteSpace(result))
                return result;

            return null;
        }

        /// <summary>
        /// Maps currency names as written in text to letter codes, and several names may share one
        /// code, such as the two labels that give USD. Keys use the default case-sensitive
        /// comparer, so "Euro" does not match "EURO".
        /// </summary>
        public static Dictionary<string, string> CurrenciesStrDic
            = new Dictionary<string, string>{
                {"US DOLLAR","USD" },
                {"Dollar américain","USD" },
                {"EURO","EUR" },
                {"HK DOLLAR","HKD" },
                {"YN RENMNBI","CNY" },
                {"AE DIRHAM","AED" },
                {"YEN","JPY" },
                {"IN RUPEE","INR" },
        };

        /// <summary>
        /// Builds a currency-code-to-symbol map from every non-neutral culture the runtime knows.
        /// It rebuilds the map on each call without caching, so a caller needing several lookups
        /// should keep the returned dictionary.
        /// </summary>
        public static Dictionary<string, string> CurrencyCodeToSymbol()
            => System.Globalization.CultureInfo.GetCultures(System.Globalization.CultureTypes.AllCultures)
                .Where(c => !c.IsNeutralCulture)
                .Select(culture =>
                {
                    // RegionInfo throws for culture names it cannot map to a region. Such cultures
                    // become null here and are dropped by the next filter, so one bad culture does
                    // not abort the scan.
                    try
                    {
                        return new System.Globalization.RegionInfo(culture.Name);
                    }
                    catch
                    {
                        return null;
                    }
                })
                .Where(ri => ri != null)
                .GroupBy(ri => ri.ISOCurrencySymbol)
                .ToDictionary(c => c.Key.ToUpperInvariant(), c => c.FirstOrDefault().CurrencySymbol);

        /// <summary>
        /// Inverts CurrencyCodeToSymbol. A symbol shared by several currencies, such as "$", keeps
        /// only the first code in grouping order, so the result for that symbol is one currency
        /// among several.
        /// </summary>
        public static Dictionary<string, string> SymbolToCurrencyCode()
            => CurrencyCodeToSymbol()?.GroupBy(x => x.Value)?.ToDictionary(x => x.Key, x => x.FirstOrDefault().Key);

        /// <summary>
        /// Despite the parameter name, the input is a currency code and the output is its symbol,
        /// for example "EUR" gives "€". The lookup is case-sensitive against the upper-cased keys,
        /// so "eur" fails. On failure symbol stays null.
        /// </summary>
        public static bool TryGetCurrencySymbol(string currencySymbol, out string symbol)
        {
            symbol = null;
            // The guard and the lookup each rebuild the whole culture map, so this scans all
            // cultures twice.
            return !CurrencyCodeToSymbol().IsNullOrEmpty()
                && CurrencyCodeToSymbol().TryGetValue(currencySymbol, out symbol);
        }

        /// <summary>
        /// Returns true when the input matches a letter code in CurrencyCodesMapping, ignoring
        /// case.
        /// </summary>
        public static bool IsValidateCurrency(string currency)
        {
            if (string.IsNullOrWhiteSpace(currency))
                return false;

            // Unlike GetIbanCodeFromCurrencyCodeStr, this comparison ignores case. So "eur" counts
            // as valid here, yet the reverse lookup for "eur" returns null. The default pair from
            // FirstOrDefault has a null Key, which is why the result is compared with null.
            var result = CurrencyCodesMapping.FirstOrDefault(c => string.Equals(c.Value, currency, StringComparison.OrdinalIgnoreCase)).Key;

            return result != null;
        }

        /// <summary>
        /// Returns true only when both codes are given and they differ ignoring case: ("EUR",
        /// "usd") is true, ("USD", "usd") is false. It does not check that either code is known,
        /// and empty strings count as given; combine it with IsValidateCurrency when that matters.
        /// </summary>
        public static bool CouldConvertToCurrency(string targetCurrency, string sourceCurrency)
        {
            return targetCurrency != null
                       && sourceCurrency != null
                   && !string.Equals(targetCurrency, sourceCurrency, StringComparison.InvariantCultureIgnoreCase);
        }
    }
    #endregion

    #region IMPORT
    /// <summary>
    /// A Transaction as stored, extended with the owning company, optional user and import, an
    /// external identifier, a sheet date and an optional company link.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class TransactionInDb
                    : Transaction, IWithCompanyId, IImportDataLine
    {
        public TransactionInDb()
        {
        }

        /// <summary>
        /// Transaction data goes to the base constructor, then the ownership fields are assigned
        /// here. ExternalId and CompanyLinkId reach only this class. Type defaults to Transaction
        /// and the debit date to null when omitted.
        /// </summary>
        public TransactionInDb(
                        Guid companyId, Guid? userId, Guid? importId, string details, TransactionIntegrationState integrationState,
                        string currency, decimal value, string cardCurrency, decimal? valueInCardCurrency, DateTime transactionDate, DateTime creationDate,
                        decimal? valueInCurrency, decimal? valueInLocalCurrency, string label, string merchantName,
                        string merchantCountry, string externalId, string travelDetails, string primitiveCategory,
                        Guid? paymentInstrument_Id, DateTime? sheetDate, PaymentState? paymentState, Guid? budgetId,
                        Guid? companyLinkId, TransactionType type = TransactionType.Transaction, DateTime? transactionDebitDate = null)
            : base(details, integrationState, currency, value, cardCurrency, valueInCardCurrency, transactionDate,
                     creationDate, valueInCurrency, valueInLocalCurrency, label, merchantCountry,
                     merchantName, travelDetails, primitiveCategory, paymentInstrument_Id, sheetDate, paymentState, budgetId, type,
                     transactionDebitDate: transactionDebitDate)
        {
            Company_Id = companyId;

            User_Id = userId;
            Import_Id = importId;
            ExternalId = externalId;
            SheetDate = sheetDate;
            CompanyLinkId = companyLinkId;
        }

        [DataMember]
        public Guid Company_Id { get; set; }
        [DataMember]
        public Guid? User_Id { get; set; }
        [DataMember]
        public Guid? Import_Id { get; set; }
        [DataMember]
        public string ExternalId { get; set; }
        [DataMember]
        public DateTime? SheetDate { get; set; }
        [DataMember]
        public Guid? CompanyLinkId { get; set; }
    }

    /// <summary>
    /// A stored transaction plus StartTime and EndTime, giving the interval during which that row
    /// state applied.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class TransactionInDbHistory : TransactionInDb, IWithStartTimeAndEndTime
    {
        [DataMember]
        public DateTime StartTime { get; set; }
        [DataMember]
        public DateTime EndTime { get; set; }
    }



    /// <summary>
    /// Links an invoice to a transaction and records the user; the two link ids go to the base
    /// constructor.
    /// </summary>
    public class InvoiceTransactionInDb : InvoiceTransaction
    {
        public InvoiceTransactionInDb() { }
        public InvoiceTransactionInDb(Guid invoiceId, Guid transactionId, Guid userId) : base(invoiceId, transactionId)
        {
            User_Id = userId;
        }
        [DataMember]
        public Guid? User_Id { get; set; }
    }

    /// <summary>
    /// Invoice–transaction link plus the time interval during which that link state applied.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class InvoiceTransactionInDbHistory : InvoiceTransactionInDb, IWithStartTimeAndEndTime
    {
        [DataMember]
        public DateTime StartTime { get; set; }
        [DataMember]
        public DateTime EndTime { get; set; }
    }
    
    /// <summary>
    /// Optional per-category settings. Every member is optional, and with EmitDefaultValue false a
    /// null member is left out of the serialized form. Readers must therefore treat an absent
    /// member as null.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class CategoryExtraData
    {
        public CategoryExtraData(
            Dictionary<string, List<AccountingData>> accountingDataByProject = null,
            bool? impactsMealVouchers = null,
            string extraData = null,
            
            
            Dictionary<VehicleType, Dictionary<string, string>> extraDataByVehicleType = null,
            string rate=null
            )
        {
            // All constructor arguments default to null, so a bare new CategoryExtraData()
            // serializes with no members at all.
            AccountingDataByProject = accountingDataByProject;
            ImpactsMealVouchers = impactsMealVouchers;
            ExtraData = extraData;
            ExtraDataByVehicleType = extraDataByVehicleType;
            Rate = rate;
        }
		
		
        /// <summary>
        /// Keyed by a project string; each value lists the accounting entries used for that
        /// project.
        /// </summary>
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public Dictionary<string, List<AccountingData>> AccountingDataByProject { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public bool? ImpactsMealVouchers { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string ExtraData { get; set; }

        /// <summary>
        /// Two-level map: first by vehicle type, then free string pairs for that type.
        /// </summary>
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public Dictionary<VehicleType, Dictionary<string, string>> ExtraDataByVehicleType { get; set; }


        /// <summary>
        /// Kept as a string, so any numeric parsing is left to the code that reads it.
        /// </summary>
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string Rate { get; set; }
    }

	
    /// <summary>
    /// One accounting assignment: a cost account, a VAT account and an optional VAT rate.
    /// </summary>
    public class AccountingData
    {
        public AccountingData()
        { }

        /// <summary>
        /// Arguments run cost account, then VAT account, then an optional rate, while the
        /// properties are assigned in a different order; pass them by position with care.
        /// </summary>
        public AccountingData(
            string costAccount,
            string vatAccount,
            decimal? vatRate = null)
        {
            VatRate = vatRate;
            CostAccount = costAccount;
            VatAccount = vatAccount;
        }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public decimal? VatRate { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string VatAccount { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string CostAccount { get; set; }
    }
	
	
    /// <summary>
    /// Carries the kind of details a category needs.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class CategoryDetails
    {
        /// <summary>
        /// With EmitDefaultValue false, a DetailsType equal to the enum's default value is omitted
        /// when serializing and reads back as that same default.
        /// </summary>
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public DetailsType DetailsType { get; set; }
		
        /// <summary>
        /// The only constructor requires the details type, so code that creates instances must
        /// always supply one.
        /// </summary>
        public CategoryDetails(DetailsType detailsType)
        {
            DetailsType = detailsType;
        }
    }
    #endregion

    #region WEB_SERVICE

    #region Backup
    /// <summary>
    /// Service response carrying backup data for a partner or company; the result code, message and
    /// details go through BaseResponse.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class BackupResponse
                : Bratera.Service.BaseResponse
    {
        [DataMember]
        public Guid? PartnerOrCompanyId { get; set; }
        /// <summary>
        /// Named collections of arbitrary objects, one entry per exported set.
        /// </summary>
        [DataMember]
        public Dictionary<string, IEnumerable<Object>> DB { get; set; }

        public BackupResponse() { }
        /// <summary>
        /// Only code and message are required; the owner id, data and details default to null.
        /// </summary>
        public BackupResponse(Bratera.Service.ResultCodeEnum code, string message, Guid? partnerOrCompanyId = null,
                            Dictionary<string, IEnumerable<Object>> db = null,
                            string details = null)
            : base(code, message, details)
        {
            PartnerOrCompanyId = partnerOrCompanyId;
            DB = db;
        }
    }
    #endregion

    #region Filters For Booking and Virtual Card
    /// <summary>
    /// Filter criteria for budgets and virtual cards, with the start and end of the date range
    /// inherited from DateFilters.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class BudgetFilters : DateFilters
    {
        /// <summary>
        /// Every criterion is optional. BringOnlyVirtualCardsToValidate defaults to false rather
        /// than null, and BudgetNameOrUserMailOrName is not set here and must be assigned
        /// afterwards.
        /// </summary>
        public BudgetFilters(List<Guid> ids = null, string cardNameSubString = null, Guid? userId = null,
                            List<CardState> virtualCardStates = null,
                            DateTime? startDate = null, DateTime? endDate = null, bool? bringOnlyVirtualCardsToValidate = false,DateFilterType? dateFilterType = null)
            :base(startDate, endDate)
        {
            Ids = ids;
            CardNameSubString = cardNameSubString;
            User_Id = userId;
            VirtualCardStates = virtualCardStates;
            BringOnlyVirtualCardsToValidate = bringOnlyVirtualCardsToValidate;
            DateFilterType = dateFilterType;
        }
        [DataMember(IsRequired = false)]
        public List<Guid> Ids { get; set; }
        [DataMember(IsRequired = false)]
        public string CardNameSubString { get; set; }
        [DataMember(IsRequired = false)]
        public Guid? User_Id { get; set; }
        [DataMember(IsRequired = false)]
        public List<CardState> VirtualCardStates { get; set; }
        [DataMember(IsRequired = false)]
        public bool? BringOnlyVirtualCardsToValidate { get; set; }
        /// <summary>
        /// The getter is private, so other code reads this setting only through GetDateFilterType.
        /// </summary>
        [DataMember(IsRequired = false)]
        public DateFilterType? DateFilterType { private get; set; }
        /// <summary>
        /// Falls back to CreationDate when no filter type was given, so a filter sent without one
        /// still gets a definite value.
        /// </summary>
        public DateFilterType GetDateFilterType() => DateFilterType ?? Bratera.Service.Common.DateFilterType.CreationDate ;
        [DataMember(IsRequired = false)]
        public string BudgetNameOrUserMailOrName { get; set; }
    }

    /// <summary>
    /// Filter criteria for bookings, with the start and end of the date range inherited from
    /// DateFilters.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class BookingFilters : DateFilters
    {
        /// <summary>
        /// Every criterion is optional; null means that criterion was not given. Only
        /// BringMissionOrderNames is a plain flag, defaulting to false.
        /// </summary>
        public BookingFilters(Guid? userId = null, string nameSubString = null,
                            ExpenseTypeEnum? type = null,
                            DateTime? startDate = null, DateTime? endDate = null,
                            BookingStateEnum? state = null,
                            Guid? missionOrderId = null,
                            bool bringMissionOrderNames = false
                            )
            :base(startDate, endDate)
        {
            User_Id = userId;
            NameSubString = nameSubString;
            Type = type;
            State = state;
            MissionOrderId = missionOrderId;
            BringMissionOrderNames = bringMissionOrderNames;
        }
        [DataMember(IsRequired = false)]
        public Guid? User_Id { get; set; }
        [DataMember(IsRequired = false)]
        public string NameSubString { get; set; }
        [DataMember(IsRequired = false)]
        public ExpenseTypeEnum? Type { get; set; }
        [DataMember(IsRequired = false)]
        public BookingStateEnum? State { get; set; }
        [DataMember(IsRequired = false)]
        public Guid? MissionOrderId { get; set; }
        [DataMember(IsRequired = false)]
        public bool BringMissionOrderNames { get; set; } = false;
    }
    #endregion
    #endregion
}
