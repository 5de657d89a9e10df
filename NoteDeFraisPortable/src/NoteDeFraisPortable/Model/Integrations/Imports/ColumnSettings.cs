/*
 * Describes one column of a CSV import: its expected type, the one or more headers it reads,
 * whether it is mandatory or unique, and how several headers are merged. It uses that description
 * to read, convert and validate the column's value in the current CsvReader row. The static
 * GetValue and GetValues are the entry points: GetValue sends a Company_Id column to a company
 * check and every other column to type-specific validation, while GetValues reads list values and
 * compares them with known values. All reading goes through the instance GetValue, which reads one
 * header or merges several with Separator before the caller's converter runs. Problems are not
 * thrown; they are appended as FieldValidationError entries to a list passed by reference, which
 * is created when the caller passes null.
 */
namespace NoteDeFraisPortable.Model.Integrations.Imports
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Bratera.Foundations.Globalization;
    using Bratera.Foundations.DotNetExtensions;
    using Bratera.Service.Common;
    using Bratera.Service.Common.Abstractions;

    using LumenWorks.Framework.IO.Csv;

    using PhoneNumbers;
    using Helpers;

    using Newtonsoft.Json;

    using MailAddress = System.Net.Mail.MailAddress;

    /// <summary>
    /// Derives from Attribute, so each setting is either a constructor parameter or a settable
    /// property, and the computed getters below work from whatever was set.
    /// </summary>
    public class ColumnSettings : Attribute
    {
        /// <summary>
        /// Sample values returned by GetExampleFormat for the matching column types; they are
        /// display text only and take no part in validation.
        /// </summary>
        private const string booleanValuesExample = "True/False";
        private const string emailExample = "jane.doe@company.example";
        private const string dateTimeFormatExample = "18/12/2020";
        private const string timeFormatExample = "18:00";
        private const string stringArrayExample = "[...]";
        private const string jsonFormatExample = "{\"key 1\":\"Value 1\", \"key 2\":\"Value 2\"...}";

        /// <summary>
        /// Default Separator, used when a column reads several headers and their values are joined
        /// into one string.
        /// </summary>
        private const string minus = "-";
        /// <summary>
        /// Explicit overrides for ColumnNameToDisplay and ColumnNameOrPrefix; when they are null or
        /// whitespace, the getters compute a fallback instead.
        /// </summary>
        private string columnNameToDisplay;
        private string columnNameOrPrefix;
        /// <summary>
        /// Fixed to English, so ColumnNameToDisplay resolves ColumnNameKey in English whatever
        /// localizer the validation methods receive.
        /// </summary>
        private readonly LocalizationManager localizationManager = LocalizationManager.GetLocalizationManager("EN");

        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        /// <value>
        /// The type.
        /// </value>
        public ImportColumnType Type { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string[] Name { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is mandatory.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is mandatory; otherwise, <c>false</c>.
        /// </value>
        public bool IsMandatory { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is unique.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is unique; otherwise, <c>false</c>.
        /// </value>
        public bool IsUnique { get; set; }

        /// <summary>
        /// Gets or sets the separator.
        /// </summary>
        /// <value>
        /// The separator.
        /// </value>
        [System.Runtime.Serialization.DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string Separator { get; set; }

        /// <summary>
        /// Gets or sets the name prefix.
        /// </summary>
        /// <value>
        /// The name prefix.
        /// </value>
        [System.Runtime.Serialization.DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string NamePrefix { get; set; }

        /// <summary>
        /// Gets or sets the name prefix key.
        /// </summary>
        /// <value>
        /// The name prefix.
        /// </value>
        [System.Runtime.Serialization.DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string NamePrefixKey { get; set; }

        /// <summary>
        /// Gets or sets the enum values.
        /// </summary>
        /// <value>
        /// The enum values.
        /// </value>
        public Type EnumType { get; set; }

        /// <summary>
        /// Gets or sets the type of the platform.
        /// </summary>
        /// <value>
        /// The type of the platform.
        /// </value>
        public PlatformTypes PlatformType { get; set; }

        /// <summary>
        /// Gets or sets the column name key.
        /// </summary>
        /// <value>
        /// The column name key.
        /// </value>
        public string ColumnNameKey { get; set; }

        /// <summary>
        /// Gets or sets the description key.
        /// </summary>
        /// <value>
        /// The description key.
        /// </value>
        public string DescriptionKey { get; set; }

        /// <summary>
        /// Gets or sets the name of the column to display in the result file.
        /// </summary>
        /// <value>
        /// The name of the column to display.
        /// </value>
        public string ColumnNameToDisplay
        {
            // An explicit display name wins; otherwise ColumnNameKey is looked up, which the first
            // constructor sets by default to the first header name.
            get => !string.IsNullOrWhiteSpace(this.columnNameToDisplay) ? this.columnNameToDisplay : this.localizationManager.GetLocalizedString(ColumnNameKey);
            set => this.columnNameToDisplay = value;
        }

        /// <summary>
        /// Gets or sets the column name / name prefix.
        /// </summary>
        /// <value>
        /// The column name / name prefix.
        /// </value>
        public string ColumnNameOrPrefix
        {
            // Falls back to the first header in Name, and only when Name has no entries to
            // NamePrefix, which columns built with the prefix constructor rely on because their
            // Name stays null.
            get => !string.IsNullOrWhiteSpace(this.columnNameOrPrefix) ? this.columnNameOrPrefix : !this.Name.IsNullOrEmpty() ? this.Name.FirstOrDefault() : this.NamePrefix;
            set => this.columnNameOrPrefix = value;
        }

        /// <summary>
        /// Gets the example format for the column.
        /// </summary>
        public string ExampleFormat => this.GetExampleFormat();

        /// <summary>
        /// Initializes a new instance of the <see cref="ColumnSettings"/> class.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="isMandatory">if set to <c>true</c> [is mandatory].</param>
        /// <param name="separator">The separator.</param>
        /// <param name="columnNameKey">The column name key.</param>
        /// <param name="name">The name.</param>
        public ColumnSettings(ImportColumnType type, bool isMandatory = false, bool isUnique = false, string separator = minus, Type enumType = null, PlatformTypes platformType = PlatformTypes.Backend | PlatformTypes.Web, string columnNameKey = null, params string[] name)
        {
            // Computed from the parameter rather than the property: with columnNameKey null and
            // name {"Email"} the key becomes "Email", and with name null it stays null.
            this.ColumnNameKey = columnNameKey ?? name?.FirstOrDefault();
            this.Type = type;
            this.Name = name;
            this.IsMandatory = isMandatory;
            this.IsUnique = isUnique;
            this.Separator = separator;
            this.EnumType = enumType;
            this.PlatformType = platformType;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ColumnSettings"/> class.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="isMandatory">if set to <c>true</c> [is mandatory].</param>
        /// <param name="separator">The separator.</param>
        /// <param name="columnNameKey">The column name key.</param>
        /// <param name="namePrefix"> The name prefix.</param>
        public ColumnSettings(ImportColumnType type, bool isMandatory = false, bool isUnique = false, string separator = minus, Type enumType = null, PlatformTypes platformType = PlatformTypes.Backend | PlatformTypes.Web, string columnNameKey = null, string namePrefix = null, string namePrefixKey = null)
            : this(type, isMandatory, isUnique, separator, enumType, platformType, columnNameKey, (string[])null)
        {
            // The chained call passes a null name array, so Name is null here and the column is
            // known only by its prefix and prefix key.
            this.NamePrefix = namePrefix;
            this.NamePrefixKey = namePrefixKey;
        }

        /// <summary>
        /// For callers naming the arguments required, columnName (the header) and resourceNameKey.
        /// </summary>
        public ColumnSettings(ImportColumnType type, bool required, string columnName, string resourceNameKey)
            : this(type, required, false, minus, null, PlatformTypes.Backend | PlatformTypes.Web, resourceNameKey, columnName)
        {
        }

        /// <summary>
        /// Leaves every property at its default: Name and Separator are null, Type holds the enum's
        /// default value, and the column is neither mandatory nor unique.
        /// </summary>
        public ColumnSettings()
        {
        }

        /// <summary>
        /// Wraps the instance GetValue so that any failure, whether reading the field or running
        /// the converter, becomes one blocking InvalidFormat error and a false result instead of an
        /// exception. Because valueStr is an out parameter passed straight through, it already
        /// holds the raw text when only the converter throws, so the message can quote it. If
        /// reading itself fails, it stays null.
        /// </summary>
        private bool TryParseValue<T>(Func<string, T> stringConverter, CsvReader csv, string[] fieldHeaders, bool ignoreMissingColumns, ref List<FieldValidationError> errors, Func<CsvReader, string, string> columnReaderOverride, ILocalizer localizer, out string valueStr, out T value)
        {
            valueStr = null;
            value = default(T);
            try
            {
                // Success only means the text was read and converted; whether the value is
                // acceptable is decided by the caller's checks.
                value = this.GetValue(stringConverter, csv, fieldHeaders, ignoreMissingColumns, out valueStr, columnReaderOverride);
                return true;
            }
            catch (Exception)
            {
                // if any exception occurs at this stage it's certainly because an unexpected format was given (for exemple a null/invalid/empty string for a date)
                errors.Add(new FieldValidationError(localizer.GetLocalizedString("validationImportMessage.InvalidFormat", this.RenameColumnIfNeeded(), valueStr), this.GetFieldsIndexes(csv), ColumnValidationType.Blocking));
                // On failure value stays default(T), which the caller maps to its defaultValue
                // when T is a reference or nullable type.
                return false;
            }
        }

        /// <summary>
        /// Reads the column through TryParseValue. Only when shouldCheckValidity is set does it
        /// apply checks in a fixed order: a missing mandatory header, an empty value, a duplicate
        /// within the file, then a format or existence check for the column type. Each branch
        /// returns or moves on after at most one error, so one call adds no more than one error.
        /// The value is returned even when an error was recorded.
        /// </summary>
        public T GetValueAndCheckValidityIfNeeded<T>(Func<string, T> stringConverter, CsvReader csv, string[] fieldHeaders, bool ignoreMissingColumns, ref List<FieldValidationError> errors, ILocalizer localizer, Func<CsvReader, string, string> columnReaderOverride = null, T defaultValue = default, bool shouldCheckValidity = false, bool canAddNewValues = true, IEnumerable<T> existingValuesInDb = null, IEnumerable<T> valuesInCsv = null, string keyPrefix = null, IEnumerable<string> specificElementInCsv = null)
        {
            var value = default(T);
            // Creating the list here lets callers pass null; the ref parameter hands the new list
            // back to them.
            errors = errors ?? new List<FieldValidationError>();

            // Header matching ignores case, and with several names every one of them must be a
            // header: Name {"FirstName","LastName"} fails if only "FirstName" is present. The
            // value is not read in this case.
            if (shouldCheckValidity && this.IsMandatory && !this.Name.All(n => fieldHeaders.Contains(n, StringComparer.InvariantCultureIgnoreCase)))
            {
                errors.Add(new FieldValidationError(localizer.GetLocalizedString("validationImportMessage.ColumnIsMandatoryMessage", this.RenameColumnIfNeeded()), this.GetFieldsIndexes(csv), ColumnValidationType.Blocking));
                // For a non-nullable value type T the null test is never true, so default(T) is
                // returned rather than defaultValue; the same holds for every return below.
                return value == null ? defaultValue : value;
            }
            
            // A conversion failure has already recorded its error, and gotValue false then skips
            // every further check.
            var gotValue = this.TryParseValue(stringConverter, csv, fieldHeaders, ignoreMissingColumns, ref errors, columnReaderOverride, localizer, out string valueStr, out value);
            
            if (gotValue && shouldCheckValidity)
            {
                // Empty or whitespace text is an error only for mandatory columns; optional empty
                // cells end here without type checks.
                if (string.IsNullOrWhiteSpace(valueStr))
                {
                    if (this.IsMandatory)
                    {
                        errors.Add(new FieldValidationError(localizer.GetLocalizedString("validationImportMessage.ColumnIsEmptyMessage", this.RenameColumnIfNeeded()), this.GetFieldsIndexes(csv), ColumnValidationType.Blocking));
                    }

                    // Empty text skips the uniqueness and type checks even for a mandatory column,
                    // so it is reported once, as empty.
                    return value == null ? defaultValue : value;
                }

                // When the caller limits uniqueness to specific elements, the key looked up is
                // keyPrefix, a slash and the raw text: keyPrefix "Team" with text "A12" gives
                // "Team/A12", and a null prefix gives "/A12".
                var shouldCheckUniqueness = specificElementInCsv.IsNullOrEmpty()
                                            || (!specificElementInCsv.IsNullOrEmpty() && specificElementInCsv.Contains((keyPrefix ?? string.Empty) + "/" + valueStr));

                // Compares the converted value with T's default equality, not the raw text;
                // valuesInCsv comes from the caller and nothing in this class adds to it.
                if (IsUnique && !valuesInCsv.IsNullOrEmpty() && valuesInCsv.Contains(value) && shouldCheckUniqueness)
                {
                    errors.Add(new FieldValidationError(localizer.GetLocalizedString("validationImportMessage.DuplicatedValue", this.RenameColumnIfNeeded(), valueStr), this.GetFieldsIndexes(csv), ColumnValidationType.Blocking));
                    return value == null ? defaultValue : value;
                }

                switch (Type)
                {
                    case ImportColumnType.Mail:
                        // The address check needs a string value; for any other T the as cast
                        // gives null, which fails. The database comparison then uses ToString
                        // texts and ignores case.
                        if (!this.IsValidMailAddress(value as string))
                        {
                            // This overload makes the error Blocking for a mandatory column and a
                            // Warning otherwise, as in the cases below.
                            errors.Add(new FieldValidationError(
                                localizer.GetLocalizedString(
                                    "validationImportMessage.InvalidFormat",
                                    this.RenameColumnIfNeeded(),
                                    valueStr),
                                this.GetFieldsIndexes(csv),
                                this.IsMandatory));
                        }
                        else if(existingValuesInDb != null && !existingValuesInDb.Select(e => e?.ToString()).Contains(value?.ToString(), StringComparer.OrdinalIgnoreCase))
                        {
                            errors.Add(new FieldValidationError(
                                localizer.GetLocalizedString(
                                    "validationImportMessage.ValueNotFound",
                                    this.RenameColumnIfNeeded(),
                                    valueStr),
                                this.GetFieldsIndexes(csv),
                                this.IsMandatory));
                        }
                        break;
                    case ImportColumnType.DateTime:
                    case ImportColumnType.Time:
                    case ImportColumnType.Enum:
                    case ImportColumnType.Guid:
                    case ImportColumnType.Decimal:
                        // Relies on the converter returning null for text it cannot read, which
                        // only a reference or nullable T can carry. A Guid column's error is
                        // always blocking; the others are blocking only when mandatory. The
                        // existence check uses T's default equality, so unlike Mail it is
                        // case-sensitive for string values.
                        if (value == null)
                        {
                            errors.Add(new FieldValidationError(
                                localizer.GetLocalizedString("validationImportMessage.InvalidFormat",
                                    this.RenameColumnIfNeeded(),
                                    valueStr),
                                this.GetFieldsIndexes(csv),
                                Type == ImportColumnType.Guid || IsMandatory));
                        }
                        else if (existingValuesInDb != null && !existingValuesInDb.Contains(value))
                        {
                            errors.Add(new FieldValidationError(
                                localizer.GetLocalizedString(
                                    "validationImportMessage.ValueNotFound",
                                    this.RenameColumnIfNeeded(),
                                    valueStr),
                                this.GetFieldsIndexes(csv),
                                this.IsMandatory));
                        }     
                        break;
                    case ImportColumnType.Boolean:
                        // valueStr is known to be non-blank here; it is trimmed and compared,
                        // ignoring case, with the accepted true and false spellings from
                        // Constants.
                        if (!Constants.IsTrueValuesStr.Contains(valueStr.Trim(), StringComparer.OrdinalIgnoreCase)
                            && !Constants.IsFalseValuesStr.Contains(valueStr.Trim(), StringComparer.OrdinalIgnoreCase))
                        {
                            errors.Add(new FieldValidationError(
                                localizer.GetLocalizedString(
                                    "validationImportMessage.InvalidFormat",
                                    this.RenameColumnIfNeeded(),
                                    valueStr),
                                this.GetFieldsIndexes(csv),
                                this.IsMandatory));
                        }
                        break;
                    case ImportColumnType.Currency:
                        // The raw, untrimmed text must equal one of the mapping's values; the
                        // converted value is not used.
                        if (!Bratera.Service.Common.CurrencyHelpers.CurrencyCodesMapping.ContainsValue(valueStr))
                        {
                            errors.Add(new FieldValidationError(
                                localizer.GetLocalizedString(
                                    "validationImportMessage.InvalidFormat",
                                    this.RenameColumnIfNeeded(),
                                    valueStr),
                                this.GetFieldsIndexes(csv),
                                this.IsMandatory));
                        }
                        break;
                    case ImportColumnType.Country:
                        // Same rule as Currency, applied to the country code mapping.
                        if (!CountriesManager.CountryCodesMapping.ContainsValue(valueStr))
                        {
                            errors.Add(new FieldValidationError(
                                localizer.GetLocalizedString(
                                    "validationImportMessage.InvalidFormat",
                                    this.RenameColumnIfNeeded(),
                                    valueStr),
                                this.GetFieldsIndexes(csv),
                                this.IsMandatory));
                        }
                        break;
                    case ImportColumnType.Language:
                        // Lowercased with the invariant culture before the lookup, so "EN" and
                        // "en" are treated alike.
                        if (!BaseLocalizedResourceManager.AcceptedLanguages.Contains(valueStr.ToLowerInvariant()))
                        {
                            errors.Add(new FieldValidationError(
                                localizer.GetLocalizedString(
                                    "validationImportMessage.InvalidFormat",
                                    this.RenameColumnIfNeeded(),
                                    valueStr),
                                this.GetFieldsIndexes(csv),
                                this.IsMandatory));
                        }
                        break;
                    case ImportColumnType.String:
                        // A blank converted value always fails. Otherwise, when new values are not
                        // allowed, the value must match an existing one ignoring case, and a null
                        // existingValuesInDb counts as no match. With canAddNewValues true, any
                        // non-blank value passes.
                        if (string.IsNullOrWhiteSpace(value?.ToString()) ||
                            !canAddNewValues && (existingValuesInDb == null || !existingValuesInDb.Any(i => string.Equals(i?.ToString(), value?.ToString(), StringComparison.OrdinalIgnoreCase))))
                        {
                            errors.Add(new FieldValidationError(
                                localizer.GetLocalizedString(
                                    "validationImportMessage.ValueNotFound",
                                    this.RenameColumnIfNeeded(),
                                    valueStr),
                                this.GetFieldsIndexes(csv),
                                this.IsMandatory));
                        }

                        break;
                    case ImportColumnType.PhoneNumber:
                        var isValidNumber = true;
                        // GetInstance returns the phone number library's shared utility object.
                        var phoneNumberUtil = PhoneNumberUtil.GetInstance();
                        try
                        {
                            // With a null default region, the library can only parse numbers
                            // written in international form with a leading plus sign. Other input
                            // throws NumberParseException, and both that and a parsed but invalid
                            // number are reported as an invalid format.
                            var phoneNumber = phoneNumberUtil.Parse(value?.ToString(), null);
                            isValidNumber = phoneNumberUtil.IsValidNumber(phoneNumber);
                        }
                        catch (NumberParseException) // invalid number, no need to log the error
                        {
                            isValidNumber = false;
                        }

                        if (!isValidNumber)
                        {
                            errors.Add(new FieldValidationError(
                                localizer.GetLocalizedString(
                                    "validationImportMessage.InvalidFormat",
                                    this.RenameColumnIfNeeded(),
                                    valueStr),
                                this.GetFieldsIndexes(csv),
                                this.IsMandatory));
                        }
                        break;
                    case ImportColumnType.BankAccount:
                        // We don't care about Bank Account's info when importing them
                        break;
                    // No check beyond the read and conversion already done in TryParseValue.
                    case ImportColumnType.StringArray:
                        break;
                    case ImportColumnType.Json:
                        break;
                    default:
                        // Used for every other column type: a null value fails, and when new
                        // values are not allowed the value must be in existingValuesInDb by T's
                        // default equality, with a null list counting as not found.
                        if (value == null || !canAddNewValues && (existingValuesInDb == null || existingValuesInDb != null && !existingValuesInDb.Contains(value)))
                        {
                            errors.Add(new FieldValidationError(
                                localizer.GetLocalizedString(
                                    "validationImportMessage.ValueNotFound",
                                    this.RenameColumnIfNeeded(),
                                    valueStr),
                                this.GetFieldsIndexes(csv),
                                this.IsMandatory));
                        }
                        break;
                }
            }

            // Reached both after the type checks and when validation is off or the read failed.
            return value == null ? defaultValue : value;
        }

        /// <summary>
        /// Verify that the company id in csv is valid, then return it.
        /// </summary>
        /// <param name="stringConverter"></param>
        /// <param name="csv"></param>
        /// <param name="fieldHeaders"></param>
        /// <param name="ignoreMissingColumns"></param>
        /// <param name="localizer"></param>
        /// <param name="columnReaderOverride"></param>
        /// <param name="defaultValue"></param>
        /// <param name="shouldCheckValidity"></param>
        /// <returns></returns>
        public T GetValueAndCheckCompanyOfElement<T>(Func<string, T> stringConverter, CsvReader csv, string[] fieldHeaders, bool ignoreMissingColumns, ref List<FieldValidationError> errors, ILocalizer localizer, Func<CsvReader, string, string> columnReaderOverride = null, T defaultValue = default, bool shouldCheckValidity = false, string companyId = null)
        {
            // Reads the text the same way as the instance GetValue, but the converter is called
            // outside any try, so a converter exception reaches the caller instead of becoming an
            // error.
            string valueStr;

            if (this.Name.IsNullOrEmpty())
            {
                valueStr = null;
            }
            else if (this.Name.Count() == 1)
            {
                valueStr = Bratera.Helpers.Helpers.DoGetColumnAsString(csv, fieldHeaders, this.Name.FirstOrDefault(), ignoreMissingColumns, columnReaderOverride);
            }
            else
            {
                // Several headers are merged without columnReaderOverride, as in the instance
                // GetValue.
                valueStr = GetMergedColumnsFormImport(this.Name, ignoreMissingColumns, csv, fieldHeaders, this.Separator);
            }

            T value = stringConverter(valueStr);

            // The static GetValue always passes true here; the error list is only created when
            // validation runs.
            if (shouldCheckValidity)
            {
                errors = errors ?? new List<FieldValidationError>();

                if (string.IsNullOrWhiteSpace(valueStr))
                {
                    if (this.IsMandatory)
                    {
                        errors.Add(new FieldValidationError(localizer.GetLocalizedString("validationImportMessage.ColumnIsEmptyMessage", this.RenameColumnIfNeeded()), this.GetFieldsIndexes(csv), ColumnValidationType.Blocking));
                    }
                }
                else
                {
                    // The text must parse as a Guid and then equal companyId, ignoring case; a
                    // well-formed Guid that differs from companyId is reported as belonging to
                    // another company. The InvalidFormat message is given the converted value
                    // rather than the raw text.
                    if(!Guid.TryParse(valueStr, out Guid _))
                    {
                        errors.Add(new FieldValidationError(localizer.GetLocalizedString("validationImportMessage.InvalidFormat", this.RenameColumnIfNeeded(), value), this.GetFieldsIndexes(csv), ColumnValidationType.Blocking));
                    }
                    else if(!valueStr.Equals(companyId, StringComparison.OrdinalIgnoreCase))
                    {
                        errors.Add(new FieldValidationError(localizer.GetLocalizedString("validationImportMessage.ElementIdExistsOnAnotherCompany", this.RenameColumnIfNeeded()), this.GetFieldsIndexes(csv), ColumnValidationType.Blocking));
                    }
                }
            }

            // Returned even when an error was recorded, so the caller must look at the list to
            // know whether the value was accepted.
            return value == null ? defaultValue : value;
        }

        /// <summary>
        /// Gets the column value.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="column">The column.</param>
        /// <param name="stringConverter">The parser.</param>
        /// <param name="csv">The CSV.</param>
        /// <param name="fieldHeaders">The field headers.</param>
        /// <param name="ignoreMissingColumns">if set to <c>true</c> [ignore missing columns].</param>
        /// <param name="errors">The errors.</param>
        /// <param name="localizer">The localizer.</param>
        /// <param name="shouldCheckValidity">if set to <c>true</c> [should check validity].</param>
        /// <param name="columnReaderOverride">The column reader override.</param>
        /// <returns>The parsed value.</returns>
        public static T GetValue<T>(ColumnSettings column, Func<string, T> stringConverter, CsvReader csv, string[] fieldHeaders, bool ignoreMissingColumns, ref List<FieldValidationError> errors, ILocalizer localizer, bool shouldCheckValidity = false, Func<CsvReader, string, string> columnReaderOverride = null, T defaultValue = default, bool canAddNewValues = true, IEnumerable<T> existingValuesInDb = null, string companyId = null, IEnumerable<T> valuesInCsv = null, string keyPrefix = null, IEnumerable<string> specificElementInCsv = null)
        {
            if (column == null)
            {
                // A null column yields defaultValue without reading the row or touching errors.
                return defaultValue;
            }

            // The Company_Id match is exact and case-sensitive on the first header name, and it
            // applies only when a non-blank companyId is supplied. Such a column skips the
            // mandatory, uniqueness, type and existence checks and is always validated.
            if (!string.IsNullOrWhiteSpace(companyId) && column.Name?.FirstOrDefault() == "Company_Id")
            {
                return column.GetValueAndCheckCompanyOfElement(stringConverter, csv, fieldHeaders, ignoreMissingColumns, ref errors, localizer, columnReaderOverride, defaultValue, true, companyId);
            }

            return column.GetValueAndCheckValidityIfNeeded(stringConverter, csv, fieldHeaders, ignoreMissingColumns, ref errors, localizer, columnReaderOverride, defaultValue, shouldCheckValidity, canAddNewValues, existingValuesInDb, valuesInCsv, keyPrefix, specificElementInCsv);
        }

        /// <summary>
        /// Reading rule used by every value method: no names gives null text, one name reads that
        /// header with the optional columnReaderOverride, and several names are merged with
        /// Separator, without the override. The raw text is returned through valueStr before the
        /// converter runs.
        /// </summary>
        public T GetValue<T>(Func<string, T> stringConverter, CsvReader csv, string[] fieldHeaders, bool ignoreMissingColumns, out string valueStr, Func<CsvReader, string, string> columnReaderOverride)
        {
            if (this.Name.IsNullOrEmpty())
            {
                valueStr = null;
            }
            else if (this.Name.Count() == 1)
            {
                valueStr = Bratera.Helpers.Helpers.DoGetColumnAsString(csv, fieldHeaders, this.Name.FirstOrDefault(), ignoreMissingColumns, columnReaderOverride);
            }
            else
            {
                valueStr = GetMergedColumnsFormImport(this.Name, ignoreMissingColumns, csv, fieldHeaders, this.Separator);
            }

            return stringConverter(valueStr);
        }

        public static IEnumerable<string> GetValues(ColumnSettings column, Func<string, IEnumerable<string>> stringConverter, CsvReader csv, string[] fieldHeaders, bool ignoreMissingColumns, ref List<FieldValidationError> errors, ILocalizer localizer, bool shouldCheckValidity = false, Func<CsvReader, string, string> columnReaderOverride = null, IEnumerable<string> defaultValue = null, IEnumerable<string> existingValues = null, bool areMandatoryArrayValues = false)
        {
            if (column == null)
            {
                // A null column yields defaultValue, and errors is left as it was.
                return defaultValue;
            }

            var values = column.GetValuesAndCheckValidityIfNeeded(stringConverter, csv, fieldHeaders, ignoreMissingColumns, ref errors, localizer, columnReaderOverride, defaultValue, shouldCheckValidity, existingValues, areMandatoryArrayValues);

            return values;
        }

        public IEnumerable<string> GetValuesAndCheckValidityIfNeeded(Func<string, IEnumerable<string>> stringConverter, CsvReader csv, string[] fieldHeaders, bool ignoreMissingColumns, ref List<FieldValidationError> errors, ILocalizer localizer, Func<CsvReader, string, string> columnReaderOverride = null, IEnumerable<string> defaultValue = null, bool shouldCheckValidity = false, IEnumerable<string> existingValues = null, bool areMandatoryArrayValues = false)
        {
            // Unlike the single-value path there is no try here, so a read or converter exception
            // reaches the caller.
            var values = this.GetValue(stringConverter, csv, fieldHeaders, ignoreMissingColumns, out string valueStr, columnReaderOverride);
            // The column name and field indexes are computed even when no validation is requested;
            // the error list is replaced by whatever ValidateColumns returns.
            errors = ValidateColumns(errors, values, csv, this.RenameColumnIfNeeded(), this.GetFieldsIndexes(csv), localizer, existingValues, shouldCheckValidity, areMandatoryArrayValues);
            // An empty list is treated like a missing one and replaced by defaultValue.
            return values.IsNullOrEmpty() ? defaultValue : values;
        }

        /// <summary>
        /// Returns errors unchanged, possibly null, when validation is off; otherwise the list is
        /// created if needed and returned with any new errors.
        /// </summary>
        public static List<FieldValidationError> ValidateColumns(List<FieldValidationError> errors, IEnumerable<string> values, CsvReader csv, string columnName, IEnumerable<int> fieldsIndexes, ILocalizer localizer, IEnumerable<string> existingValues = null, bool shouldCheckValidity = false, bool areMandatoryArrayValues = false)
        {
            if (shouldCheckValidity)
            {
                errors = errors ?? new List<FieldValidationError>();

                // Nothing is reported when either list is empty. With existingValues {"A","B"} and
                // values {"a","C","C"}, the comparison ignores case and Except yields distinct
                // values, so one error is added, for "C".
                if (!existingValues.IsNullOrEmpty() && !values.IsNullOrEmpty())
                {
                    var notFoundValues = values.Except(existingValues, StringComparer.OrdinalIgnoreCase);

                    foreach (var modifier in notFoundValues)
                    {
                        // Every unknown value gets its own error, all pointing at the same column
                        // indexes; they are blocking only when areMandatoryArrayValues is set.
                        errors.Add(new FieldValidationError(localizer.GetLocalizedString("validationImportMessage.ValueNotFound", columnName, modifier), fieldsIndexes, areMandatoryArrayValues));
                    }
                }
            }

            return errors;
        }

        //to replace the 'name' in the error message if the field has multiple names
        public string RenameColumnIfNeeded()
        {
            // Gives the name used in error messages: one name as it stands, several joined with
            // "&", so {"FirstName","LastName"} becomes "FirstName&LastName".
            if (this.Name.Length == 1)
                return this.Name.FirstOrDefault();
            return string.Join("&", this.Name);
        }

        public IEnumerable<int> GetFieldsIndexes(CsvReader csv)
        {
            // The Select is deferred, so the indexes are looked up in csv only when an error's
            // ColumnIndexes are enumerated, one per name in Name order.
            return this.Name.Select(n => csv.GetFieldIndex(n));
        }

        public  bool IsValidMailAddress(string mail)
        {
            try
            {
                // Blank input is rejected before the constructor is tried.
                if (string.IsNullOrWhiteSpace(mail))
                {
                    return false;
                }

                // Leading and trailing spaces are trimmed first; any text the MailAddress
                // constructor accepts counts as valid, and its FormatException marks the rest
                // invalid.
                var _ = new MailAddress(mail.Trim());
                return true;
            }
            catch (FormatException)
            {
                return false;
            }
        }

        public static string GetMergedColumnsFormImport(string[] columnsToMerge, bool ignoreMissingColumns, CsvReader csv, string[] fieldHeaders, string separator = minus)
        {
            // No names means there is nothing to read, and null is returned without touching the
            // row.
            if (columnsToMerge.IsNullOrEmpty()) return null;

            string valueStr;

            // One column is read directly and without a reader override; several are combined by
            // CombineData, joined with the given separator.
            if (columnsToMerge.Count() == 1)
                valueStr = Bratera.Helpers.Helpers.DoGetColumnAsString(csv, fieldHeaders, columnsToMerge.FirstOrDefault(), ignoreMissingColumns, null);
            else
                valueStr = Bratera.Helpers.Helpers.CombineData(csv, ignoreMissingColumns, fieldHeaders, columnsToMerge, separator);

            return valueStr;
        }

        private string GetExampleFormat()
        {
            // Sample input for each column type; types without a case, and an Enum column without
            // EnumType, give an empty string.
            switch (Type)
            {
                case ImportColumnType.Mail:
                    return emailExample;
                case ImportColumnType.Language:
                    return "EN";
                case ImportColumnType.Currency:
                    return "EUR";
                case ImportColumnType.Boolean:
                    return booleanValuesExample;
                case ImportColumnType.Country:
                    return "FR";
                case ImportColumnType.StringArray:
                    return stringArrayExample;
                case ImportColumnType.DateTime:
                    // The date sample is written as day/month/year.
                    return "27/01/2023";
                case ImportColumnType.Time:
                    return timeFormatExample;
                case ImportColumnType.Json:
                    return jsonFormatExample;
                case ImportColumnType.Enum:
                    if (this.EnumType != null)
                    {
                        // Lists every member name of the enum, joined with "|": an enum with
                        // members Low and High gives a string holding both names separated by "|".
                        return string.Join("|", Enum.GetNames(this.EnumType));
                    }
                    break;
            }

            return string.Empty;
        }
    }
}
