/*
 * Models a payment transaction as a persisted, synchronizable, taggable entity, plus a link record
 * tying a fee transaction to the transaction it came from. Transaction's full constructor chains
 * to the parameterless one for a fresh Id and a UTC creation time, then overwrites every field
 * from its arguments, CreationDate included. Column attributes map properties to SQLite columns,
 * Ignore keeps the computed display strings out of the table, DataMember shapes the service
 * contract and ExportableProperty marks fields for the generic export. The display getters read
 * ViewModel.Current, so their output depends on the current UI state.
 */
using System;
using System.Runtime.Serialization;

using Newtonsoft.Json;

using Bratera.Foundations.Globalization;
using Bratera.Service.Common.ModelExtensions;
using NoteDeFraisPortable.Model.DB;
using NoteDeFraisPortable.Model.Integrations.Imports;

using SQLite.Net.Attributes;

namespace NoteDeFraisPortable.Model
{
	[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
	public class Transaction : ABindableWithSyncState, IWithLastChangedBy, IWithValue, ITaggable
	{

		/// <summary>
		/// Id is not declared in Transaction, so it comes from a base type; each new instance gets
		/// a new Guid and a UTC CreationDate.
		/// </summary>
		public Transaction()
		{
			Id = Guid.NewGuid();
			CreationDate = DateTime.UtcNow;
		}

		/// <summary>
		/// Calls this() first, so the generated Id is kept while the CreationDate set there is
		/// replaced by the creationDate argument.
		/// </summary>
		public Transaction(string details,
			TransactionIntegrationState state,
			string currency,
			decimal value,
			string cardCurrency,
			decimal? valueInCardCurrency,
			DateTime transactionDate,
			DateTime creationDate,
			decimal? valueInCurrency,
			decimal? valueInLocalCurrency,
			string label,
			string merchantCountry,
			string merchantName,
			string travelDetails,
			string primitiveCategory,
			Guid? paymentInstrument_Id,
			DateTime? sheetDate = null,
			PaymentState? paymentState = null,
			Guid? budgetId = null,
			TransactionType type = TransactionType.Transaction,
		    string lastChangedBy = null,
		    DateTime? transactionDebitDate = null) : this()
		{
			Details = details;
			IntegrationState = state;
			Currency = currency;
			Value = value;
			CardCurrency = cardCurrency;
			ValueInCardCurrency = valueInCardCurrency;
			TransactionDate = transactionDate;
			CreationDate = creationDate;
			ValueInCurrency = valueInCurrency;
			ValueInLocalCurrency = valueInLocalCurrency;
			Label = label;
			MerchantCountry = merchantCountry;
			MerchantName = merchantName;
			TravelDetails = travelDetails;
			PrimitiveCategory = primitiveCategory;
			PaymentInstrument_Id = paymentInstrument_Id;
			SheetDate = sheetDate;
			PaymentState = paymentState;
			BudgetId = budgetId;
			Type = type;
            LastChangedBy = lastChangedBy;
		    TransactionDebitDate = transactionDebitDate;

            // For back compatibility, we don't receive TransactionDebitDate if the transaction is Cleared
            if (paymentState == Model.PaymentState.Cleared && transactionDebitDate == null)
		    {
                // Example: paymentState Cleared with no debit date gives TransactionDebitDate
                // equal to TransactionDate; any other state, or a supplied debit date, leaves the
                // argument value in place.
                TransactionDebitDate = TransactionDate;
            }
        }

        [DataMember]
        public string LastChangedBy { get; set; }

        [Column("CreationDate")]
        [DataMember]
        public DateTime CreationDate { get; set; }

		[Column("Details")]
        [DataMember]
        public string Details { get; set; }

        [Column("BudgetId")]
		[DataMember(IsRequired = false, EmitDefaultValue = false)]
		public Guid? BudgetId { get; set; }

		[Column("TravelDetails")]
        [DataMember]
        public string TravelDetails { get; set; }

        /// <summary>
        /// The property is named IntegrationState but is stored in the column "State".
        /// </summary>
        [Column("State")]
        [DataMember]
		public TransactionIntegrationState IntegrationState { get; set; }

		/// <summary>
		/// EmitDefaultValue false drops the member from serialized output when it is null; BudgetId
		/// follows the same rule.
		/// </summary>
		[Column("PaymentState")]
		[DataMember(IsRequired = false, EmitDefaultValue = false)]
		public PaymentState? PaymentState { get; set; }

		[Column("Currency")]
        [DataMember]
		[ExportableProperty("GenExport.Transaction.Currency", 14)]
		public string Currency { get; set; }

		[Column("Value")]
        [DataMember]
		[ExportableProperty("GenExport.Transaction.Value", 13)]
		public decimal Value { get; set; }

		[Column("CardCurrency")]
        [DataMember]
		public string CardCurrency { get; set; }

		[Column("ValueInCardCurrency")]
        [DataMember]
        public decimal? ValueInCardCurrency { get; set; }

        [Column("TransactionDate")]
        [DataMember]
		[ExportableProperty("GenExport.Transaction.TransactionDate", 9)]
		public DateTime TransactionDate { get; set; }

        [DataMember]
        public DateTime? TransactionDebitDate { get; set; }

        [DataMember]
		public string MerchantCountry { get; set; }

        [DataMember]
        public string PrimitiveCategory { get; set; }

        [DataMember]
        public Guid? PaymentInstrument_Id { get; set; }

		[DataMember]
		[ExportableProperty("GenExport.Transaction.ValueInCurrency", 15)]
		public decimal? ValueInCurrency { get; set; }

		[DataMember]
		[ExportableProperty("GenExport.Transaction.ValueInLocalCurrency", 17)]
		public decimal? ValueInLocalCurrency { get; set; }

		[DataMember]
		[ExportableProperty("GenExport.Transaction.Label", 11)]
		public string Label { get; set; }

		[DataMember]
		[ExportableProperty("GenExport.Transaction.MerchantName", 12)]
		public string MerchantName { get; set; }

        [Column("SheetDate")]
		[DataMember]
		public DateTime? SheetDate { get; set; }

		[Column("Type")]
		[DataMember(EmitDefaultValue = true)]
		public TransactionType Type { get; set; }

		[Ignore]
		public string IdStr
		{
			get
			{
				return Id != null ? Id.ToString() : string.Empty;
			}
		}

		[Ignore]
		public string TransactionDateStr
		{
			get
			{
				// Returns an empty string when there is no view model or no user. Otherwise the
				// culture comes from the user's Language through BaseLocalizedResourceManager,
				// falling back to User.GetCulture() when that lookup returns null.
				if (ViewModel.Current == null)
					return string.Empty;
				return ViewModel.Current.User != null ? ViewModelHelpers.ToLocalizedShortDateString(TransactionDate, BaseLocalizedResourceManager.GetCultureInfo(ViewModel.Current.User.Language, null) ?? ViewModel.Current.User.GetCulture()) : string.Empty;
			}
		}

		[Ignore]
		public string ValueToShow
		{
			get
			{
				// Formatting is delegated to ViewModel.GetFormattedTransactionsValue, which
				// receives the amount, the optional foreign-currency amount and the currency code.
				return ViewModel.GetFormattedTransactionsValue(Value, ValueInCurrency, Currency);
			}
		}

		/// <summary>
		/// IWithValue implementation: the transaction's value is its Value amount, not any of the
		/// converted amounts.
		/// </summary>
		public decimal GetValue()
		{
			return Value;
		}
	}

	/// <summary>
	/// Links a fee transaction to its originating transaction through two nullable ids, with a fee
	/// type and a free-text purpose.
	/// </summary>
	[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
	public class TransactionFeeDetails : IWithId, IPersistentObject, IWithLastChangedBy
	{
		public TransactionFeeDetails()
		{
			Id = Guid.NewGuid();
		}

		/// <summary>
		/// Chains to this() so the instance gets its own new Id before the link fields are set.
		/// </summary>
		public TransactionFeeDetails(Guid? feeTransaction_Id,
			Guid? originTransaction_Id,
			FeeTransactionType type,
			string feePurpose) : this()
		{
			FeeTransaction_Id = feeTransaction_Id;
			OriginTransaction_Id = originTransaction_Id;
			Type = type;
			FeePurpose = feePurpose;
		}

        [DataMember]
        public Guid Id { get; set; }

		[Column("FeeTransaction_Id")]
        [DataMember]
        public Guid? FeeTransaction_Id { get; set; }

		[Column("OriginTransaction_Id")]
        [DataMember]
        public Guid? OriginTransaction_Id { get; set; }

        [Column("Type")]
        [DataMember]
        public FeeTransactionType Type { get; set; }

		[Column("FeePurpose")]
        [DataMember]
        public string FeePurpose { get; set; }
	}
}
