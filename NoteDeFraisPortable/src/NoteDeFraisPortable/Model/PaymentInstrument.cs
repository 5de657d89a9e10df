/*
 * Models a payment instrument such as a card or an advance, as a SQLite row and a DataContract
 * object, with helpers for list display, searching and labels. Some accounting fields are
 * serialized but marked Ignore, so they travel in payloads without being stored locally. Null
 * flags are read through helpers: a null IsActive counts as active and a null AccountType as not
 * professional. For advances the display name adds the remaining balance, rounded for the
 * instrument's currency, followed by the currency code.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using Bratera.Service.Common;
using Bratera.Service.Common.Model;
using NoteDeFraisPortable.Model.Card;
using NoteDeFraisPortable.Model.DB;
using NoteDeFraisPortable.Model.FieldSettings;
using NoteDeFraisPortable.Model.Integrations;
using NoteDeFraisPortable.Model.Integrations.Imports;
using NoteDeFraisPortable.Model.Payment;
using NoteDeFraisPortable.Utils;
using NoteDeFraisPortable.WebService.Api.Interfaces;
using SQLite.Net.Attributes;
using static NoteDeFraisPortable.Constants;

namespace NoteDeFraisPortable.Model
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public partial class PaymentInstrument : ABindableWithSyncState, IWithName, IPaymentInstrumentPublicAPI, IMobileListable, IWithPaymentConfigs
    {
        /// <summary>
        /// Only this constructor stamps CreationDate with the current UTC time; the parameterized
        /// one below does not chain to it, so CreationDate stays null there.
        /// </summary>
        public PaymentInstrument()
        {
            CreationDate = DateTime.UtcNow;
        }

        /// <summary>
        /// Copies each argument into its property and sets nothing else; LastDigits, Currency,
        /// RemainingBalance, PaymentConfigsId and the accounting fields remain null.
        /// </summary>
        public PaymentInstrument(string name, bool isActive, PaymentInstrumentType instrumentType, PaymentInstrumentAccountType accountType, string cardKey, string description = null, string cardId = null, CardType? cardType = null, Guid? companyLinkId = null)
        {
            Name = name;
            IsActive = isActive;
            InstrumentType = instrumentType;
            AccountType = accountType;
            CardKey = cardKey;
            Description = description;
            CardId = cardId;
            PaymentCardType = cardType;
            CompanyLinkId = companyLinkId;
        }

        [Column("Name")]
        [DataMember]
        [ExportableProperty("GenExport.PaymentInstrument.Name", 1)]
        [FieldConfigurations]
        public string Name { get; set; }

        [Column("Description")]
        [DataMember]
        [ExportableProperty("GenExport.PaymentInstrument.Description", 9)]
        [FieldConfigurations]
        public string Description { get; set; }

        [Column("IsActive")]
        [DataMember]
        [ExportableProperty("GenExport.DefaultKeys.IsActive", 10)]
        [FieldConfigurations]
        public bool? IsActive { get; set; }


        [Column("InstrumentType")]
        [DataMember]
        [ExportableProperty("GenExport.PaymentInstrument.InstrumentType", 2)]
        [FieldConfigurations]
        public PaymentInstrumentType InstrumentType { get; set; }

        [Column("AccountType")]
        [DataMember]
        [FieldConfigurations]
        public PaymentInstrumentAccountType? AccountType { get; set; }

        [Column("LastDigits")]
        [DataMember]
        [ExportableProperty("GenExport.PaymentInstrument.LastDigits", 11)]
        [FieldConfigurations]
        public string LastDigits { get; set; }

        [Column("CardKey")]
        [DataMember]
        [ExportableProperty("GenExport.PaymentInstrument.CardKey", 12)]
        [FieldConfigurations]
        public string CardKey { get; set; }

        /// <summary>
        /// Ignore keeps JournalCode, Auxiliary and AccountNumber out of the SQLite table, while
        /// DataMember still serializes them whenever they are not null.
        /// </summary>
        [Ignore]
        [DataMember(EmitDefaultValue = false, IsRequired = false)]
        [ExportableProperty("GenExport.PaymentInstrument.JournalCode", 8)]
        [FieldConfigurations]
        public string JournalCode { get; set; }

        [Ignore]
        [DataMember(EmitDefaultValue = false, IsRequired = false)]
        [ExportableProperty("GenExport.PaymentInstrument.Auxiliary", 7)]
        [FieldConfigurations]
        public string Auxiliary { get; set; }

        [Ignore]
        [DataMember(EmitDefaultValue = false, IsRequired = false)]
        [ExportableProperty("GenExport.PaymentInstrument.AccountNumber", 6)]
        [FieldConfigurations]
        public string AccountNumber { get; set; }

        [Column("PaymentCardType")]
        [DataMember]
        [FieldConfigurations]
        public CardType? PaymentCardType { get; set; }

        /// <summary>
        /// Has no Column attribute, so SQLite.Net maps it under its property name, as it does for
        /// CombinedStatus, CreationDate, RemainingBalance, Currency and CompanyLinkId.
        /// </summary>
        [DataMember]
        public Guid? PaymentConfigsId { get; set; }

        [DataMember]
        [FieldConfigurations]
        public BrateraCardStatus? CombinedStatus { get; set; }

        [Column("CardId")]
        [DataMember]
        public string CardId { get; set; }

        [Column("CardExpirationDate")]
        [DataMember]
        public DateTime? CardExpirationDate { get; set; }

        // Used to store advance payment instrument
        [DataMember(EmitDefaultValue = false, IsRequired = false)]
        public DateTime? CreationDate { get; set; }

        [DataMember(EmitDefaultValue = false, IsRequired = false)]
        public decimal? RemainingBalance { get; set; }

        [DataMember(EmitDefaultValue = false, IsRequired = false)]
        [FieldConfigurations]
        public string Currency { get; set; }

        /// <summary>
        /// Only used for AdvancePayment
        /// </summary>
        [NotPersisted]
        [IgnoreDataMember]
        public string FullName { get; set; }

        //Its only used in case of type is card
        [DataMember(EmitDefaultValue = false, IsRequired = false)]
        public Guid? CompanyLinkId { get; set; }

        /// <summary>
        /// False when AccountType is null as well as for every non-professional account type.
        /// </summary>
        [NotPersisted]
        [IgnoreDataMember]
        public bool IsProPayment => AccountType == PaymentInstrumentAccountType.Professional;

        /// <summary>
        /// A null IsActive counts as active; only an explicit false returns false.
        /// </summary>
        public bool GetIsActive()
        {
            return this.IsActive ?? true;
        }

        public bool GetIsProPayment()
        {
            return IsProPayment;
        }

        public bool GetIsAdvancePayment()
        {
            return this.InstrumentType == PaymentInstrumentType.Advance;
        }

        public string GetPaymentInstrumentNameInUserLanguage(string userLanguage)
        {
            // Falls back to Name when no language is given, when the type has no entry in
            // AllPaymentInstruments, or when Name is not among that entry's names, so an
            // instrument with its own custom name keeps it.
            if (userLanguage == null || !AllPaymentInstruments.ContainsKey(this.InstrumentType))
                return Name;
            else if (!AllPaymentInstruments[this.InstrumentType].Contains(this.Name))
                return Name;
            else
            {
                string res;
                // Only then is the translation looked up by the (language, type) pair, and a
                // missing pair also returns Name. Example: a Card whose Name is listed for Card,
                // asked for with userLanguage "fr", returns the text stored under ("fr", Card) if
                // that pair exists.
                if (PaymentInstrumentsByLanguage.TryGetValue(Tuple.Create(userLanguage, InstrumentType), out res))
                    return res;
                else
                    return Name;
            }
        }

        public string GetPrimaryDisplayLabel()
        {
            return Name;
        }

        public string GetSecondarDisplayLabel()
        {
            return string.Empty;
        }

        public string GetImageSource()
        {
            return string.Empty;
        }

        /// <summary>
        /// Matches on Name only; the description, digits and card key are not searched.
        /// </summary>
        public bool OnSearchQueryExecuted(string searchQuery = null)
        {
            return Bratera.Foundations.DotNetExtensions.StringHelpers.Contains(Name, searchQuery);
        }

        public bool HasImage()
        {
            return false;
        }

        public string GetPaymentInstrumentFullName(NoteDeFraisPortable.Model.Invoice invoice)
        {
            if (InstrumentType == PaymentInstrumentType.Advance)
            {
                // Example: Name "Trip", a rounded balance of 120.5 and Currency "EUR" give "Trip
                // (120.5 EUR)"; the invariant culture keeps a dot as decimal separator, and a null
                // Currency leaves "Trip (120.5 )".
                return Name + " " + $"({GetRemainingBalanceToDisplay().ToString(CultureInfo.InvariantCulture)} {this.Currency})";
            }
            else
            {
                return Name;
            }
        }

        /// <summary>
        /// A null RemainingBalance is shown as zero; rounding follows the instrument's currency
        /// through the shared invoice helper.
        /// </summary>
        public decimal GetRemainingBalanceToDisplay()
        {
            return InvoicesHelpersExtenstions.GetRoundedValueFromCurrency(RemainingBalance ?? decimal.Zero, this.Currency, 0);
        }

    }
}
