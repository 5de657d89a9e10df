/*
 * Static helpers for reading and joining trimmed CSV columns, turning objects into property
 * dictionaries and localized strings, mapping tag-assignment failures to result codes and message
 * keys, building custom field values from missions and their invoices, parsing JSON and a
 * compressed login cookie, checking VAT rates, and generating short ids and random passwords. Most
 * methods stand alone. CombineData calls DoGetColumnAsString once per column,
 * GetCustomFieldValueFromMissionsOrder calls MatchMissionOrderToCustomFieldValue once per mission,
 * and GeneratePassword draws its random indexes through RandomCharPositionInArray. The only shared
 * state is the static read-only fields, set once when the class is first used.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Bratera.Foundations.DotNetExtensions;
using Bratera.Foundations.Globalization;
using Bratera.Service;
using Bratera.Service.Common;
using LumenWorks.Framework.IO.Csv;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Bratera.Common.Taxes;
using NoteDeFraisPortable;
using NoteDeFraisPortable.Helpers;
using NoteDeFraisPortable.Model;

namespace Bratera.Helpers
{
    public static class Helpers
    {
        /// <summary>
        /// Returns null when the column name is blank, or when ignoreMissingColumns is set and no
        /// header matches it case-insensitively. Otherwise it reads through the override if one is
        /// given, else through the reader's indexer. fieldHeaders is only consulted when
        /// ignoreMissingColumns is true, so it may be null otherwise. With ignoreMissingColumns
        /// false, a missing column goes straight to the reader, and what happens then is up to
        /// CsvReader.
        /// </summary>
        public static string DoGetColumnAsString(CsvReader csv, string[] fieldHeaders, string columnName, bool ignoreMissingColumns, Func<CsvReader, string, string> columnReaderOverride = null)
        {
            if (!string.IsNullOrWhiteSpace(columnName) &&
                (!ignoreMissingColumns ||
                 fieldHeaders.Any(f => f.Equals(columnName, StringComparison.OrdinalIgnoreCase))))
            {
                string col = columnReaderOverride == null ? csv[columnName] : columnReaderOverride(csv, columnName);
                // A null cell stays null; otherwise surrounding whitespace is trimmed before
                // hyphens are normalized.
                return col?.Trim().NormalizeHyphens();
            }

            return null;
        }

        /// <summary>
        /// Reads each listed column and joins only the non-blank values. For example, cells " x ",
        /// "" and "y" give "x//y", with no empty segment for the blank cell. A null column list
        /// gives null, while an empty list gives an empty string.
        /// </summary>
        public static string CombineData(CsvReader csv, bool ignoreMissingColumns, string[] fieldHeaders, string[] columns, string separator = "//")
        {
            if (columns == null)
            {
                return null;
            }

            return string.Join(separator, columns.Select(col => DoGetColumnAsString(csv, fieldHeaders, col, ignoreMissingColumns))
                .Where(col => !string.IsNullOrWhiteSpace(col))
                ?.ToArray());
        }

        public static readonly DateTime DateTime2008 = new DateTime(2008, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        public static readonly DateTime DateTime2014 = new DateTime(2014, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        public static readonly DateTime DateTime2017 = new DateTime(2017, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        public static readonly DateTime DateTime2018 = new DateTime(2018, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        public static readonly DateTime DateTime2019 = new DateTime(2019, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        public static readonly DateTime DateTime2020 = new DateTime(2020, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        public static readonly DateTime DateTime2023 = new DateTime(2023, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        public static readonly DateTime DateTime2024 = new DateTime(2024, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        /// <summary>
        /// The Covid exception bounds are copied from VatConstants when the class initializes, so
        /// they always equal those constants.
        /// </summary>
        public static readonly DateTime StartCovidExceptionDateTimeForDE = VatConstants.CovidExceptionDates.StartCovidExceptionDateTimeForDE;
        public static readonly DateTime EndCovidExceptionDateTimeForDE = VatConstants.CovidExceptionDates.EndCovidExceptionDateTimeForDE;
        public static readonly DateTime StartCovidExceptionDateTimeForIE = VatConstants.CovidExceptionDates.StartCovidExceptionDateTimeForIE;
        public static readonly DateTime EndCovidExceptionDateTimeForIE = VatConstants.CovidExceptionDates.EndCovidExceptionDateTimeForIE;
        public static readonly DateTime StartCovidExceptionDateTimeForNO = VatConstants.CovidExceptionDates.StartCovidExceptionDateTimeForNO;
        public static readonly DateTime EndCovidExceptionDateTimeForNO = VatConstants.CovidExceptionDates.EndCovidExceptionDateTimeForNO;
        public static readonly DateTime StartCovidExceptionDateTimeForGB = VatConstants.CovidExceptionDates.StartCovidExceptionDateTimeForGB;
        public static readonly DateTime EndCovidExceptionDateTimeForGB = VatConstants.CovidExceptionDates.EndCovidExceptionDateTimeForGB;

        //authorized caracters for a password should have at least one uppercase, one lowercase, one number and one ascii special character
        public static readonly Regex MatchPasswordPattern = new Regex("^.*(?=.{10,})(?=.*[a-z])(?=.*[A-Z])(?=.*[\\d])(?=.*[\\W]).*$");
        public static readonly IReadOnlyList<string> IleCanariesCities = CitiesPerRegion.CanaryIslands;
        /// <summary>
        /// Each match is one ASCII word with at most one trailing space, and group 1 holds its
        /// first letter. For example, "ab cd" yields groups "a" and "c".
        /// </summary>
        public static readonly Regex InitialsContactPattern = new Regex(@"(\b[a-zA-Z])[a-zA-Z]* ?");
        /// <summary>
        /// The [^s] after "Page" keeps "/Type /Pages" tree nodes from matching, so each match is a
        /// single /Page entry.
        /// </summary>
        public static readonly Regex MultiPagePdfPattern = new Regex(@"/Type\s*/Page[^s]");

        private static readonly IReadOnlyList<string> CorseCities = CitiesPerRegion.Corsica;
        private static readonly IReadOnlyList<string> MadeiraCities = CitiesPerRegion.Madeira;
        private static readonly IReadOnlyList<string> AzoresCities = CitiesPerRegion.Azores;

        /// <summary>
        /// One provider instance is created once and shared by every IsValidVATRate call.
        /// </summary>
        public static readonly IKnownVatProvider KnownVatRateProvider = new KnownVatProvider();

        /// <summary>
        /// Equals is called on the literal, so a null input gives false instead of throwing; "de"
        /// also matches.
        /// </summary>
        public static bool IsGermany(this string inputString)
        {
            return "DE".Equals(inputString, StringComparison.OrdinalIgnoreCase);
        }
        /// <summary>
        /// The limit is strict, so 99 characters is the longest accepted; null or blank input gives
        /// false.
        /// </summary>
        public static bool IsEmailNotExceedingLimit(this string email)
        {
            return !string.IsNullOrWhiteSpace(email) && email.Length < 100;
        }

        /// <summary>
        /// Keeps readable properties that are writable, or read-only ones too when
        /// includeReadOnlyFields is set, and drops any name in fieldsToIgnore entirely.
        /// fieldsToExclude behaves differently depending on includeAllFields. With it set, an
        /// excluded property keeps its key but gets a null value. Without it, the key is left out.
        /// For example, excluding "Name" gives {Name: null, ...} in the first case and no Name key
        /// in the second.
        /// </summary>
        public static T ObjectToFieldDic<T>(object objToRead, string[] fieldsToIgnore, string[] fieldsToExclude = null, bool includeAllFields = false, bool includeReadOnlyFields = false) where T : IDictionary<string, object>, new()
        {
            var objType = objToRead.GetType();
            var res = new T();
            var props = objType.GetRuntimeProperties();
            foreach (PropertyInfo prop in props)
            {
                if (prop.CanRead && (prop.CanWrite || includeReadOnlyFields) && (fieldsToIgnore == null || !fieldsToIgnore.Contains(prop.Name)))
                {
                    var propName = prop.Name;

                    if (includeAllFields)
                    {
                        object val = null;
                        if (fieldsToExclude == null || !fieldsToExclude.Contains(propName))
#pragma warning disable S3011
                            val = prop.GetValue(objToRead);
#pragma warning restore S3011
                        // Writing null for excluded names keeps the same set of keys whatever is
                        // excluded.
                        res[propName] = val;
                    }
                    else
                    {
                        if (fieldsToExclude != null && fieldsToExclude.Contains(propName))
                            continue;
                        object val = prop.GetValue(objToRead);
                        res[propName] = val;
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// The checks run in order: null returns null, a string is returned unchanged, an enum
        /// becomes a localized label, a DateTime uses the culture's short date pattern "d", and
        /// anything else goes through Convert.ToString with the user culture.
        /// </summary>
        public static string AsLocalisedString(this object value, LocalizationManager localizationManager, IFormatProvider userCulture)
        {
            if (value == null)
                return null;

            var str = value as string;
            if (str != null)
                return str;

            string valueAsString;

            if (ProcessAsLocalizedEnum(value, localizationManager, out valueAsString))
                return valueAsString;

            if (value is DateTime)
            {
                var date = (DateTime)value;
                return date.ToString("d", userCulture);
            }

            return Convert.ToString(value, userCulture);
        }

        /// <summary>
        /// Adds one hour to the local zone's base offset when the current moment is in daylight
        /// saving time. For example, a base offset of +1 gives 2 in summer and 1 in winter.
        /// </summary>
        public static double GetDateUtcOffset()
        {
            var hoursDiff = TimeZoneInfo.Local.BaseUtcOffset.TotalHours;
            if (TimeZoneInfo.Local.IsDaylightSavingTime(DateTime.Now))
            {
                hoursDiff++;
            }
            return hoursDiff;
        }

        /// <summary>
        /// Builds the lookup key as "&lt;enum type name&gt;.&lt;value name&gt;" in lower case, so
        /// MissionType.Default looks up "missiontype.default". It reports true for every enum,
        /// whatever string the manager returns.
        /// </summary>
        private static bool ProcessAsLocalizedEnum(object value, LocalizationManager localizationManager, out string valueAsString)
        {
            var valueType = value.GetType();

            if (valueType.IsEnum)
            {
                valueAsString = localizationManager.GetLocalizedString((valueType.Name + "." + value?.ToString()).ToLowerInvariant());
                return true;
            }

            valueAsString = null;
            return false;
        }

        /// <summary>
        /// Returns true as soon as an element of InvoiceUseType has a mission with a blank IdShort
        /// whose type is not Default. Elements of other types are skipped without reading Mission,
        /// and a null or empty list gives false.
        /// </summary>
        public static bool ContainsNullShortIdExceptDefault<T>(List<T> listInvoices) where T : IExportableElement
        {
            if (listInvoices.IsNullOrEmpty())
            {
                return false;
            }

            foreach (var invoice in listInvoices)
            {
                if (invoice.ExportableElementType != ExportableElementGroupeType.InvoiceUseType)
                {
                    continue;
                }

                if (string.IsNullOrWhiteSpace(invoice.Mission.IdShort) && invoice.Mission.MissionType != MissionType.Default)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Bitwise test, so a user type that combines Admin with other flags still counts as admin;
        /// IsAccountant works the same way.
        /// </summary>
        public static bool IsAdmin(UserType userType)
        {
            return (userType & UserType.Admin) == UserType.Admin;
        }

        public static bool IsAccountant(UserType userType)
        {
            return (userType & UserType.Accountant) == UserType.Accountant;
        }

        public static Dictionary<string, string> GetExtraDataFromStr(string extraDataStr)
        {
            return GetExtraDataFromStr<Dictionary<string, string>>(extraDataStr);
        }

        /// <summary>
        /// Null or empty text gives null without calling the deserializer. Any deserialization
        /// exception is also swallowed into null, so a caller cannot tell malformed data from
        /// absent data.
        /// </summary>
        public static T GetExtraDataFromStr<T>(string extraDataStr)
            where T : class
        {
            try
            {
                return string.IsNullOrEmpty(extraDataStr) ? null : SerializationHelpers.FromSerializedString<T>(extraDataStr, SerializationType.Json);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// A null exception means no failure, so the result is Ok. Role and tag-restriction
        /// failures map to unauthorized, and every other type, Unknown included, maps to a generic
        /// failure.
        /// </summary>
        public static ResultCodeEnum GetResultCodeFromException(this TagAssignmentException tagAssignmentException)
        {
            if (tagAssignmentException == null)
            {
                return ResultCodeEnum.Ok;
            }

            switch (tagAssignmentException.ExceptionType)
            {
                case TagAssignmentExceptionType.UserRole:
                case TagAssignmentExceptionType.RestrictionTagAccess:
                    return ResultCodeEnum.TagAssignmentUnauthorized;
                case TagAssignmentExceptionType.Unknown:
                default:
                    return ResultCodeEnum.TagAssignmentFailure;
            }
        }

        /// <summary>
        /// Unlike GetResultCodeFromException, an exception type not listed here falls through to an
        /// empty key rather than a generic one, and so does a null exception.
        /// </summary>
        public static string GetResponseMessageKeyFromException(this TagAssignmentException tagAssignmentException)
        {
            if (tagAssignmentException == null)
            {
                return string.Empty;
            }

            switch (tagAssignmentException.ExceptionType)
            {
                case TagAssignmentExceptionType.RestrictionTagAccess:
                    return "tagAssignment.failed.restrictionTagAccess";
                case TagAssignmentExceptionType.UserRole:
                    return "tagAssignment.failed.userRole";
                case TagAssignmentExceptionType.Unknown:
                    return "generic.operation.failed";
            }

            return string.Empty;
        }

        /// <summary>
        /// Only null skips deserialization; empty or malformed text reaches the deserializer, and
        /// any exception it throws becomes null.
        /// </summary>
        public static ExtendedLocation GetExtentedLocationFromString(string extendedLocationAsString)
        {
            try
            {
                return extendedLocationAsString != null ? SerializationHelpers.FromSerializedString<ExtendedLocation>(extendedLocationAsString, SerializationType.Json) : null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Checks only that the code is two characters long and not blank; letters and case are not
        /// checked, so "12" passes.
        /// </summary>
        public static bool IsValidCountryCode(string countryCode)
        {
            return !string.IsNullOrWhiteSpace(countryCode) && countryCode.Length == 2;
        }

        /// <summary>
        /// URL-decodes the cookie value, decompresses it from LZString base64, then deserializes
        /// the JSON into LoginResult. An exception at any step gives null, as does an empty
        /// session.
        /// </summary>
        public static LoginResult GetLoginResultFromCookieSession(this string session)
        {
            if (string.IsNullOrEmpty(session))
                return null;

            try
            {
                var compressedResult = WebUtility.UrlDecode(session);
                var decompress = LZString.decompressFromBase64(compressedResult);
                var loginResult = JsonConvert.DeserializeObject<LoginResult>(decompress);
                return loginResult;
            }
            catch (System.Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the body bytes only for status 200; any other status, including other 2xx codes,
        /// gives null. Exceptions from the request itself are not caught here.
        /// </summary>
        public static async Task<byte[]> GetFileAsync(this string url)
        {
            var client = new HttpClient();
#pragma warning disable S2234
            var response = await client.GetAsync(url);
#pragma warning restore S2234
            if (response?.Content != null && response.StatusCode == HttpStatusCode.OK)
            {
                return await response.Content.ReadAsByteArrayAsync();
            }
            return null;
        }

        public static AddOrUpdateCategoryInput GetAddOrUpdateInputFromCategoryInDb<T>(this T category, AssignTagsInput assignTagsInput = null) where T : CategoryInDb
        {
            if (category == null) return null;
            return new AddOrUpdateCategoryInput(category, assignTagsInput);
        }

        /// <summary>
        /// Builds an active value whose Id and name come from the mission and whose dates and
        /// project come from the element; with a null element these stay null. The custom fields
        /// string is copied only when the mission's runtime type is exactly ExtendedMission, since
        /// GetType is compared, so a subclass does not qualify.
        /// </summary>
        public static CustomFieldValue MatchMissionOrderToCustomFieldValue(IMission mission, CustomField customField, IWithCustomFields elementWithCustomFields, bool shouldAddODMDetails)
        {
            if (mission == null || customField == null) return null;
            var isExtendedMission = mission.GetType() == typeof(ExtendedMission);
            var cfv = new CustomFieldValue
            {
                Id = mission.Id,
                CustomField_Id = customField.Id,
                Name = mission.Name,
                Value = mission.Name,
                StartDate = elementWithCustomFields?.GetStartDate(),
                EndDate = elementWithCustomFields?.GetEndDate(),
                Project_Id = elementWithCustomFields?.GetProjectId(),
                IsActive = true
            };
            cfv.SetCustomFieldsStr(isExtendedMission ? elementWithCustomFields?.CustomFieldsStr : null);

            // Like the initializer above, a null element is tolerated here.
            if (elementWithCustomFields?.GetIsInvoice() == true && shouldAddODMDetails)
            {
                // If the element reports itself as an invoice but is not an Invoice instance, the
                // cast gives null and ExtraData stays null.
                cfv.ExtraData = (elementWithCustomFields as Invoice)?.CategoryExtraDataStr;
            }

            return cfv;
        }

        public static DropDownUseType? GetCFVUseTypeFromCustomFieldUseType(CustomFieldUseTypeEnum? customFieldUseType)
        {
            // When both Invoice and Fk are set the result is always DropDownUseType.Invoice;
            // otherwise the enum extension does the mapping.
            return IsCustomFieldUseTypeInvoiceAndFk(customFieldUseType) ? DropDownUseType.Invoice : customFieldUseType.SetCustomFieldValueUseTypesFromCustomField();
        }

        public static bool IsCustomFieldUseTypeInvoiceAndFk(CustomFieldUseTypeEnum? customFieldUseType)
        {
            // HasFlag with the combined value needs both bits, so Invoice alone gives false, and
            // so does a null value.
            return customFieldUseType.HasValue && customFieldUseType.Value.HasFlag(CustomFieldUseTypeEnum.Invoice | CustomFieldUseTypeEnum.Fk);
        }

        /// <summary>
        /// Returns an empty list, never null, when there are no missions or no invoices. A mission
        /// with no matching invoice still produces a value, built with a null element. For example,
        /// with missions M1 and M2 but invoices only for M1, both get values, and M2's has no dates
        /// or project.
        /// </summary>
        public static List<CustomFieldValue> GetCustomFieldValueFromMissionsOrder(IEnumerable<IMission> missions, CustomField customField, List<Invoice> invoices, bool shouldAddODMDetails)
        {
            var cfvs = new List<CustomFieldValue>();

            // When several invoices share a Mission_Id, the first one is kept for that mission.
            var invoicesForMissions = invoices?.GroupBy(i => i.Mission_Id).ToDictionary(i => i.Key, i => i.First());
            if (missions.IsNullOrEmpty() || invoicesForMissions.IsNullOrEmpty()) return cfvs;

            foreach (var mission in missions)
            {
                var cfv = MatchMissionOrderToCustomFieldValue(mission, customField, invoicesForMissions.TryGetValue(mission.Id, out var invoice) ? invoice : null, shouldAddODMDetails);
                if (cfv != null) cfvs.Add(cfv);
            }

            return cfvs;
        }

        /// <summary>
        /// Array text returns the field from the first element, object text returns the field
        /// directly, and anything else, including text with leading whitespace, gives null. For
        /// example, [{"a":"x"}] with field "a" gives "x". Only the object branch catches parse
        /// errors; a malformed array throws to the caller.
        /// </summary>
        public static string GetFieldValueAnonymouslyFromSerializedJson(string serializedJson, string fieldName)
        {
            var isJsonArray = serializedJson.StartsWith("[", StringComparison.Ordinal) && serializedJson.EndsWith("]", StringComparison.Ordinal);

            if (isJsonArray)
            {
                return JToken.Parse(serializedJson)?.FirstOrDefault()?.Value<string>(fieldName);
            }

            var isJsonObject = serializedJson.StartsWith("{", StringComparison.Ordinal) && serializedJson.EndsWith("}", StringComparison.Ordinal);
            if (!isJsonObject)
            {
                return null;
            }

            try
            {
                return JToken.Parse(serializedJson)?.Value<string>(fieldName);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Integer division truncates to whole kilobytes. With a limit of 1, 2047 bytes (1 KB) is
        /// not over the limit, but 2048 bytes (2 KB) is.
        /// </summary>
        public static bool IsMaxSizeExceeded(this ulong sizeInBytes, ulong maxSizeInKiloBytes)
        {
            return (sizeInBytes / 1024) > maxSizeInKiloBytes;
        }

        /// <summary>
        /// True only when both dictionaries are non-empty and every key to check exists in the
        /// source with a value that parses as a bool, such as "true" or "False". The source's own
        /// values are not examined.
        /// </summary>
        public static bool HasValidSettings(this Dictionary<string, string> settingsToCheck, Dictionary<string, string> sourceSettings)
        {
            if (settingsToCheck.IsNullOrEmpty() || sourceSettings.IsNullOrEmpty()) return false;
            foreach (var setting in settingsToCheck)
            {
                if (!sourceSettings.ContainsKey(setting.Key) || !bool.TryParse(setting.Value, out _))
                {
                    return false;
                }
            }
            return true;
        }

        public static DateTime AddOneHourForDaylightSavingTimeIfNeeded(this DateTime dateTime, TimeZoneInfo timeZone)
        {
            // The decision uses the current UTC instant, not dateTime itself, so a winter date
            // still gets the extra hour when this runs during summer time.
            return !timeZone.IsDaylightSavingTime(DateTime.UtcNow) ? dateTime : dateTime.AddHours(1);
        }

        /// <summary>
        /// Missing input, or a country for which the provider knows no rates, counts as valid.
        /// Otherwise every invoice rate must appear in the known list. For example, known rates
        /// [20, 10] accept [20, 10] but reject [19].
        /// </summary>
        public static bool IsValidVATRate(this string countryCode, VAT invoiceVat, DateTime? billDate, DateTime? utcNow, string merchantCity)
        {
            if (string.IsNullOrWhiteSpace(countryCode) || invoiceVat == null || invoiceVat.Rates.IsNullOrEmpty())
            {
                return true;
            }

            var vatRates = KnownVatRateProvider.GetKnownVATRates(countryCode, billDate, utcNow, merchantCity, null, null);
            if (vatRates.IsNullOrEmpty())
            {
                return true;
            }

            return invoiceVat.Rates.All(vatRate => vatRates.Contains(vatRate));
        }

        /// <summary>
        /// Guid.Empty gives an empty string instead of an encoded all-zero id.
        /// </summary>
        public static string GetShortId(this Guid id)
        {
            return id != Guid.Empty ? GenerateShortId(id) : string.Empty;
        }

        /// <summary>
        /// The 16 Guid bytes encode to 24 base64 characters ending in "==". Removing every '/', '+'
        /// and '=' leaves 22 or fewer, so the result cannot be decoded back to the Guid. A null id
        /// uses a fresh random Guid, and the prefix is prepended as is.
        /// </summary>
        public static string GenerateShortId(Guid? id = null, string prefix = null)
        {
            return string.Format(CultureInfo.InvariantCulture, "{0}{1}", prefix ?? string.Empty, Regex.Replace(Convert.ToBase64String((id ?? Guid.NewGuid()).ToByteArray()), "[/+=]", string.Empty));
        }

        /// <summary>
        /// The first four slots always hold one lowercase letter, one uppercase letter, one digit
        /// and one allowed special character, and the rest come from the combined pool. A final
        /// shuffle spreads them out, which keeps the password consistent with MatchPasswordPattern.
        /// Lengths outside 10 to 128 throw before any random bytes are drawn.
        /// </summary>
        public static string GeneratePassword(int length)
        {
            const string numbs = "0123456789";
            const string lowerBase = "abcdefghijklmnopqrstuvwxyz";
            const string upperBase = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
            int specialIdx = 4;

            char[] numbsListChar = numbs.ToCharArray();
            char[] lowerBaseListChar = lowerBase.ToCharArray();
            char[] upperBaseListChar = upperBase.ToCharArray();
            char[] allowedSpecialChars = NoteDeFraisPortable.Constants.PasswordAllowedSpecialCharacters;

            if (length < 10 || length > 128)
            {
                throw new ArgumentException("password length must be between 10 and 128 characters.");
            }

            using (var rand = new RNGCryptoServiceProvider())
            {
                char[] result = new char[length];

                // one lowercase
                result[0] = lowerBaseListChar[RandomCharPositionInArray(lowerBaseListChar.Length, rand)];

                // one uppercase
                result[1] = upperBaseListChar[RandomCharPositionInArray(upperBaseListChar.Length, rand)];

                // one number
                result[2] = numbsListChar[RandomCharPositionInArray(numbsListChar.Length, rand)];

                // one of the allowed special character
                result[3] = allowedSpecialChars[RandomCharPositionInArray(allowedSpecialChars.Length, rand)];

                // rest of random characters
                for (int i = specialIdx; i < length; i++)
                {
                    byte[] oneByte = new byte[1];
                    rand.GetBytes(oneByte);

                    // A value of 0 to 9 gives a digit, 10 to 35 an uppercase letter, 36 to 61 a
                    // lowercase letter, and 62 to 84 allowedSpecialChars[0..22], so that array
                    // needs at least 23 entries. For example, byte 200 gives 200 % 85 = 30, which
                    // is 'A' + 20 = 'U'.
                    int charPos = oneByte[0] % 85;

                    if (charPos < 10)
                    {
                        result[i] = (char)('0' + charPos);
                    }
                    else if (charPos < 36)
                    {
                        result[i] = (char)('A' + charPos - 10);
                    }
                    else if (charPos < 62)
                    {
                        result[i] = (char)('a' + charPos - 36);
                    }
                    else
                    {
                        result[i] = allowedSpecialChars[charPos - 62];
                    }
                }

                // shuffle generated password
                for (int i = 0; i < length; i++)
                {
                    // Each position is swapped with a random one, which moves the four guaranteed
                    // characters away from the front.
                    int pos1 = RandomCharPositionInArray(length, rand);
                    char temp = result[i];

                    result[i] = result[pos1];
                    result[pos1] = temp;
                }

                return new string(result);
            }
        }

        /// <summary>
        /// Returns a random byte modulo length. For example, byte 250 with length 26 gives 16, the
        /// letter 'q' in the lowercase table. A length of zero throws DivideByZeroException. Since
        /// one byte has 256 values, every index can only be reached when length is 256 or less;
        /// GeneratePassword passes at most 128.
        /// </summary>
        public static int RandomCharPositionInArray(int length, RNGCryptoServiceProvider rng)
        {
            byte[] data = new byte[1];
            rng.GetBytes(data);

            int extended = data[0] % length;
            return extended;
        }

        /// <summary>
        /// True when either the user or the admin external id is present and not blank; an empty or
        /// null settings dictionary gives false.
        /// </summary>
        public static bool IsSynchronizedUserFromBankingReseller(this Dictionary<string, string> userConfigurationSettings)
        {
            if (userConfigurationSettings.IsNullOrEmpty()) return false;

            var bankingRessellerConfigurationUserExternalId = userConfigurationSettings.GetValueByKey("UserExternalId");
            var bankingRessellerConfigurationAdminExternalId = userConfigurationSettings.GetValueByKey("AdminExternalId");

            return (!string.IsNullOrWhiteSpace(bankingRessellerConfigurationUserExternalId) || !string.IsNullOrWhiteSpace(bankingRessellerConfigurationAdminExternalId));
        }
    }
}
