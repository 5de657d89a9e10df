namespace NoteDeFraisPortable.WebService.Api.Input
{
	using System;
	using System.ComponentModel;
	using System.Globalization;
	using System.Net.Http;
	using System.Runtime.Serialization;
	using NoteDeFraisPortable.Helpers;
	using NoteDeFraisPortable.WebService.Api.Interfaces;

	[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
	public class UpdateTravelExpenseInput : ITravelExpenseInput
	{
		public UpdateTravelExpenseInput(string projectExternalId, string name, decimal value, string countryCode, string currency, TravelCategoryType travelExpenseCategory, VatInput vat,
			DateTime dateBooking, bool toReimburse, bool isBillable, Guid? paymentInstrumentId, Guid? missionOrderId, string externalId, decimal? units, TravelDetailsInput travelDetails, string description,
			MerchantInput merchantInput, string travelExpenseImage)
		{
			this.ProjectExternalId = projectExternalId;
			this.Name = name;
			this.Value = value;
			this.CountryCode = countryCode;
			this.Currency = currency;
			this.TravelExpenseCategory = travelExpenseCategory;
			this.Vat = vat;
			// The date is stored in invariant-culture text, and DateBooking reads it back with the
			// same invariant culture.
			this.DateBookingStr = dateBooking.ToString(CultureInfo.InvariantCulture);
			this.ToReimburse = toReimburse;
			this.IsBillable = isBillable;
			this.PaymentInstrumentId = paymentInstrumentId;
			this.MissionOrderId = missionOrderId;
			this.ExternalId = externalId;
			// The units argument fills NumberOfSpentNights, the count of nights for lodging.
			this.NumberOfSpentNights = units;
			this.TravelDetails = travelDetails;
			this.Description = description;
			this.MerchantInput = merchantInput;
			this.TravelExpenseImage = travelExpenseImage;
		}

        /// <summary>
        /// Gets or sets the expense external id.
        /// </summary>
        [DataMember(IsRequired = true)]
        [Description("External identifier of the expense.")]
		public string ExternalId
		{
			get; set;
		}

		/// <summary>
		/// Gets or sets the expense name.
		/// </summary>
		[DataMember(IsRequired = false)]
		[Description("The name of the expense.")]
		public string Name
		{
			get; set;
		}

		/// <summary>
		/// Gets or sets the expense value.
		/// </summary>
		[DataMember(IsRequired = false)]
		[Description("The amount value of the expense.")]
		public decimal Value
		{
			get; set;
		}

		/// <summary>
		/// The value is an enum; when it is absent the enum default is used.
		/// </summary>
		[DataMember(IsRequired = false)]
		[Description("An enum attribute which is the type of the expense category.")]
		public TravelCategoryType TravelExpenseCategory
		{
			get; set;
		}

		/// <summary>
		/// Gets or sets payment Instrument unique identifier.
		/// </summary>
		[DataMember(IsRequired = false)]
		[Description("The payment instrument unique identifier of the expense.")]
		public Guid? PaymentInstrumentId
		{
			get; set;
		}

		/// <summary>
		/// Gets or sets mission order unique identifier. If it is specified, the expense will be linked with the mission order automatically.
		/// </summary>
		[DataMember(IsRequired = false)]
		[Description("The mission order unique identifier of the expense, if specified, the expense will be linked with the mission order automatically.")]
		public Guid? MissionOrderId
		{
			get; set;
		}

		/// <summary>
		/// Gets or sets the expense date.
		/// </summary>
		[DataMember(Name = "DateBooking", IsRequired = false)]
		public string DateBookingStr
		{
			get; set;
		}

		/// <summary>
		/// Gets the expense date as DateTime.
		/// </summary>
		[Description("The date of the expense booking. It respects the standard ISO 8601 date format. e.g: 2018-06-04T08:30:15.023Z. If Null, the default value is the date of today.")]
		public DateTime? DateBooking
		{
			get
			{
				// A missing or unreadable DateBookingStr gives the current UTC time, so this
				// nullable property is never null.
				if (DateTime.TryParse(this.DateBookingStr, CultureInfo.InvariantCulture, DateTimeStyles.None, out var resultDate))
					return resultDate;
				else
					return DateTime.UtcNow;
			}
		}

		/// <summary>
		/// Gets or sets expense country code.
		/// </summary>
		[DataMember(IsRequired = false)]
		[Description("The country code of the expense: FR, ES, DE, GB... If Null, the default value is the country code of the user.")]
		public string CountryCode
		{
			get; set;
		}
		
		/// <summary>
		/// Gets or sets expense currency code.
		/// </summary>
		[DataMember(IsRequired = false)]
		[Description("The currency of the expense: EUR, USD... It respects the standard ISO 4217 code. If Null, the default value is the currency of the user.")]
		public string Currency
		{
			get; set;
		}

		/// <summary>
		/// Gets or sets the Vat input.
		/// </summary>
		[DataMember(IsRequired = false)]
		[Description("The Vat input values of the expense.")]
		public VatInput Vat
		{
			get; set;
		}

		/// <summary>
		/// Gets or sets the project external identifier.
		/// </summary>
		[DataMember(IsRequired = false)]
		[Description("The external identifier of the project.")]
		public string ProjectExternalId { get; set; }

		/// <summary>
		/// Gets or sets if the expense is refundable or not.
		/// </summary>
		[DataMember(IsRequired = false)]
		[Description("Specifies whether the expense is reimbursable or not. If Null, the default value is True.")]
		public bool? ToReimburse
		{
			get; set;
		}

		/// <summary>
		/// Gets or sets if the expense is billable or not.
		/// </summary>
		[DataMember(IsRequired = false)]
		[Description("Specifies whether the expense is billable to the client or not. If Null, the default value is False.")]
		public bool? IsBillable
		{
			get; set;
		}

		/// <summary>
		/// Gets or sets the number of nights.
		/// </summary>
		[DataMember(IsRequired = false)]
		[Description("The number of nights for LODGING category.")]
		public decimal? NumberOfSpentNights { get; set; }

		/// <summary>
		/// Gets or sets the travel details.
		/// </summary>
		[DataMember(IsRequired = false)]
		[Description("Detailed information about the travel.")]
		public TravelDetailsInput TravelDetails { get; set; }

		/// <summary>
		/// Gets or sets the description.
		/// </summary>
		[DataMember(IsRequired = false)]
		[Description("The description on the expense.")]
		public string Description { get; set; }

		/// <summary>
		/// Gets or sets the merchant input.
		/// </summary>
		[DataMember(IsRequired = false)]
		[Description("The merchant information of the expense.")]
		public MerchantInput MerchantInput { get; set; }

		/// <summary>
		/// Gets or sets the travel expense image encoded in base64 string.
		/// </summary>
		[DataMember(IsRequired = false)]
		[Description("The travel expense image file encrypted to base64 string.")]
		public string TravelExpenseImage { get; set; }
	}
}
