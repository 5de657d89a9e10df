using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Bratera.Service.Common;
using Bratera.Service.Common.Model.Mileages;
using NoteDeFraisPortable.Model;

namespace NoteDeFraisPortable
{
    public static partial class Constants
    {
        /// <summary>
        /// Company settings in force before the first sync brings the company's own: none, so every reader
        /// falls back to its default.
        /// </summary>
        public static Dictionary<string, string> DefaultCompanyConfigurationSettings => new Dictionary<string, string>();

        /// <summary>
        /// Defaults of settings missing from the company settings (HasSetting): none beyond HasSetting's own rule.
        /// </summary>
        public static readonly Dictionary<string, bool> SettingsDefaultValue = new Dictionary<string, bool>();

        /// <summary>
        /// Field states of a category that has none of its own: every invoice field optional.
        /// </summary>
        public static readonly IReadOnlyDictionary<string, FieldState> DefaultInvoiceFieldsStatesSettings = new Dictionary<string, FieldState>
        {
            { "AttachedFiles", new FieldState { FieldStateType = FieldStateEnum.Optional } },
            { "InvoiceCountry", new FieldState { FieldStateType = FieldStateEnum.Optional } },
            { "InvoiceDate", new FieldState { FieldStateType = FieldStateEnum.Optional } },
            { "InvoiceDescription", new FieldState { FieldStateType = FieldStateEnum.Optional } },
            { "InvoiceHasCoworkers", new FieldState { FieldStateType = FieldStateEnum.Optional } },
            { "InvoiceImage", new FieldState { FieldStateType = FieldStateEnum.Optional } },
            { "InvoiceMerchantAddress", new FieldState { FieldStateType = FieldStateEnum.Optional } },
            { "InvoiceMerchantName", new FieldState { FieldStateType = FieldStateEnum.Optional } },
            { "InvoiceMerchantVatNumber", new FieldState { FieldStateType = FieldStateEnum.Optional } },
            { "InvoicePaymentInstrument", new FieldState { FieldStateType = FieldStateEnum.Optional } },
            { "InvoiceTips", new FieldState { FieldStateType = FieldStateEnum.Optional } },
            { "InvoiceTitle", new FieldState { FieldStateType = FieldStateEnum.Optional } },
            { "InvoiceUnits", new FieldState { FieldStateType = FieldStateEnum.Optional } },
            { "InvoiceVAT", new FieldState { FieldStateType = FieldStateEnum.Optional } },
            { "MileageDepartureAndArrival", new FieldState { FieldStateType = FieldStateEnum.Optional } },
            { "MileageWorkHomeDistance", new FieldState { FieldStateType = FieldStateEnum.Optional } }
        };

        /// <summary>
        /// Attached-files state per kind of element when the settings say nothing: none, the field is visible.
        /// </summary>
        public static readonly Dictionary<ElementType, FieldStateEnum> DefaultAttachedFilesFieldState = new Dictionary<ElementType, FieldStateEnum>();

        /// <summary>
        /// Countries where expenses carry no VAT: the VAT field is hidden for their merchants.
        /// </summary>
        public static readonly List<string> CountryWithoutVatList = new List<string> { "US", "HK", "KW", "QA" };

        /// <summary>
        /// Culture of each accepted language.
        /// </summary>
        public static readonly Dictionary<string, string> CultureCodesByLangage = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "fr", "fr-FR" }, { "en", "en-US" }, { "es", "es-ES" }, { "pt", "pt-PT" }, { "it", "it-IT" },
            { "nl", "nl-NL" }, { "de", "de-DE" }, { "pl", "pl-PL" }, { "sv", "sv-SE" }
        };

        /// <summary>
        /// Legal storage the gold offer brings by itself: none beyond the company's own configuration.
        /// </summary>
        public static readonly Dictionary<LegalStorageDestination, string> LegalStorageConfigForGoldOffer = new Dictionary<LegalStorageDestination, string>();

        /// <summary>
        /// Mission order policy of a company that has not set one: inactive, no text.
        /// </summary>
        public static MissionOrderCompanyPolicyConfig DefaultODMCompanyPolicyConfiguration => new MissionOrderCompanyPolicyConfig(false, null, null);

        /// <summary>
        /// Mileage tables of the per-trip configuration: none shipped.
        /// </summary>
        public static readonly IReadOnlyDictionary<VehicleType, MileageTable> mileageConfigurationByTripDict = new Dictionary<VehicleType, MileageTable>();

        /// <summary>
        /// Operations an administrator may not do on their own items unless HasSelfUpdateForAdmins is on.
        /// </summary>
        public static readonly List<OperationType> NotAllowedOperationsForAdminSelfValidation = new List<OperationType> { OperationType.Validate, OperationType.ValidateAndExport };

        /// <summary>
        /// Absence states of imported files read as confirmed or as canceled.
        /// </summary>
        public static readonly List<string> IsConfirmedValuesStr = new List<string> { "Confirmed", "Validated", "Approved" };
        public static readonly List<string> IsCanceledValuesStr = new List<string> { "Canceled", "Cancelled", "Refused", "Rejected" };

        /// <summary>
        /// Card merchants whose name contains this are home rentals.
        /// </summary>
        public const string Airbnb = "airbnb";

        /// <summary>
        /// Users created from this date are known to Intercom by their new id form.
        /// </summary>
        public static readonly DateTime IntercomUserIdTransformationDate = DateTime.MinValue;

        /// <summary>
        /// Kinds of custom field shown on expense forms and on mileage forms.
        /// </summary>
        public static readonly List<EntityTypeEnum> SupportedInvoiceCustomFieldsTypes = new List<EntityTypeEnum> { EntityTypeEnum.InvoiceAndFK, EntityTypeEnum.InvoiceOnly };
        public static readonly List<EntityTypeEnum> SupportedMileageCustomFieldsTypes = new List<EntityTypeEnum> { EntityTypeEnum.InvoiceAndFK, EntityTypeEnum.FkOnly };

        #region Mileage equations

        /// <summary>
        /// Units of distance as the equations write them, e.g. "12.5km".
        /// </summary>
        public const string KmDistanceUnitStr = "km";
        public const string MiDistanceUnitStr = "mi";

        /// <summary>
        /// What an expense without an equation holds.
        /// </summary>
        public const string EmptyEquation = "";

        /// <summary>
        /// Group names of NumberWithOptionalUnitRegExp and EquationResultWithCurrencyRegExp.
        /// </summary>
        public const string Term = "term";
        public const string Unit = "unit";

        /// <summary>
        /// A number of an equation and the unit stuck to it: "12.5km" (term 12.5, unit km), "0.603" (no unit).
        /// </summary>
        public static readonly Regex NumberWithOptionalUnitRegExp = new Regex(@"(?<term>\d+(?:[.,]\d+)?)(?<unit>[A-Za-z]+)?");

        /// <summary>
        /// The result of an equation and its currency: "= 7.54 EUR".
        /// </summary>
        public static readonly Regex EquationResultWithCurrencyRegExp = new Regex(@"=\s*(?<term>\d+(?:[.,]\d+)?)\s*(?<unit>[A-Za-z]+)");

        /// <summary>
        /// One distance-times-rate expression of an equation: distance (group 1), rate (group 2) and the
        /// constant added, when there is one (group 3): "12.5km * 0.603 + 1.2".
        /// </summary>
        public static readonly Regex MileageExpressionRegExp = new Regex(@"(\d+(?:[.,]\d+)?)[A-Za-z]+\s*\*\s*(\d+(?:[.,]\d+)?)(?:\s*\+\s*(\d+(?:[.,]\d+)?))?");

        /// <summary>
        /// The result of an equation (group 1): "= 7.54 EUR".
        /// </summary>
        public static readonly Regex EquationResultRegExp = new Regex(@"=\s*(\d+(?:[.,]\d+)?)");

        #endregion
        /// <summary>
        /// Special characters a generated password may hold (non-word characters, as the password pattern asks).
        /// </summary>
        public static readonly char[] PasswordAllowedSpecialCharacters = "!#$%&()*+,-./:;<=>?@[]^{|}~".ToCharArray();
    }
}
