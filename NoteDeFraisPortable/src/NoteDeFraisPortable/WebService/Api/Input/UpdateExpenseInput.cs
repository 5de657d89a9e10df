namespace NoteDeFraisPortable.WebService.Api.Input
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Linq;
	using System.Net.Http;
	using System.Runtime.Serialization;
	using Bratera.Common.Taxes;
	using Bratera.Foundations.DotNetExtensions;
	using NoteDeFraisPortable.Helpers;
	using NoteDeFraisPortable.Model;
	using NoteDeFraisPortable.WebService.Api.Interfaces;

	/// <summary>
	/// This class has a DataContract attribute, so its DataMember names and required flags are
	/// applied the way they are on the other inputs here.
	/// </summary>
	[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
	public class UpdateExpenseInput : IAddOrUpdateExpenseInput
	{
        /// <summary>
        /// Gets or sets the expense unique identifier.
        /// </summary>
        [DataMember(IsRequired = true)]
		[Description("The unique identifier of the expense.")]
		public Guid Id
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
		[Description("The value of the expense.")]
		public decimal Value
		{
			get; set;
		}

		/// <summary>
		/// Gets or sets category unique identifier.
		/// </summary>
		[DataMember(IsRequired = false)]
		[Description("The category unique identifier of the expense.")]
		public Guid CategoryId
		{
			get; set;
		}

		/// <summary>
		/// Gets or sets payment instrument unique identifier.
		/// </summary>
		[DataMember(IsRequired = false)]
		[Description("The payment instrument unique identifier of the expense.")]
		public Guid? PaymentInstrumentId
		{
			get; set;
		}

		/// <summary>
		/// Gets or sets expense currency.
		/// </summary>
		[DataMember(IsRequired = false)]
		[Description("The currency of the expense: EUR, USD....")]
		public string Currency
		{
			get; set;
		}

		/// <summary>
		/// Gets or sets the country of the expense.
		/// </summary>
		[DataMember(IsRequired = false)]
		[Description("The country of the expense: FR, ES....")]
		public string Country
		{
			get; set;
		}

		/// <summary>
		/// Gets or sets the project unique identifier.
		/// </summary>
		[DataMember(IsRequired = false)]
		[Description("The project unique identifier of the expense.")]
		public Guid? ProjectId
		{
			get; set;
		}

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
		/// Gets or sets report unique identifier. if it specified, the expense will be linked with the report automatically.
		/// </summary>
		[DataMember(IsRequired = false)]
		[Description("The report unique identifier of the expense, if specified, the expense will be linked with the report automatically.")]
		public Guid? ReportId
		{
			get; set;
		}

		/// <summary>
		/// Gets or sets mission order unique identifier. if it specified, the expense will be linked with the mission order automatically.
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
		[DataMember(Name = "DateExpense", IsRequired = false)]
		public string DateExpenseStr
		{
			get; set;
		}

		/// <summary>
		/// Gets the expense date as DateTime.
		/// </summary>
		[Description("The date of the expense. It respects the standard ISO 8601 date format. e.g: 2018-06-04T08:30:15.023Z. If Null, the default value is the date of today.")]
		public DateTime DateExpense
		{
			get
			{
				// When the string is missing or cannot be parsed, the expense date becomes the
				// current UTC time instead of null, so callers cannot tell an omitted date from
				// today's date.
				if (DateTime.TryParse(this.DateExpenseStr, out var resultDate))
					return resultDate;
				else
					return DateTime.UtcNow;
			}
		}

		/// <summary>
		/// Gets or sets the expense timezone.
		/// </summary>
		[DataMember(IsRequired = false)]
		[Description("The offset value of the expense date.")]
		public int? DateExpenseOffset
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets unites.
		/// </summary>
		/// <remarks>Number of persons for meal
		/// It represents :
		/// - Number of invited people with user.
		/// - number of night for lodging category.
		/// - in other case it will be ignored.</remarks>
		[DataMember(IsRequired = false)]
		[Description("Represents the number of invited person of the expense (user and coworkers) and the number of nights for the lodging category.")]
		public decimal? Units
		{
			get; 
			set;
		}

		/// <summary>
		/// Gets or sets the expense description.
		/// </summary>
		[DataMember(IsRequired = false)]
		[Description("The description of the expense.")]
		public string Description
		{
			get; set;
		}

		/// <summary>
		/// Gets or sets the expense merchant input.
		/// </summary>
		[DataMember(IsRequired = false)]
		[Description("The merchant information of the expense.")]
		public MerchantInput MerchantInput
		{
			get;
			set;			
		}

		/// <summary>
		/// Gets or sets the coworkers.
		/// </summary>
		[DataMember(IsRequired = false)]
		[Description("The list of coworkers mails of the expense.")]
		public List<string> CoworkersMails { get; set; }

		/// <summary>
		/// Gets or sets the custom fields with their values.
		/// </summary>
		/// <remarks>It is string due to the accessibility of the exchange format with Dictionaries.</remarks>
		[DataMember(IsRequired = false)]
		[Description("The list of the custom fields unique identifiers with their corresponding values of the expense.")]
		public string CustomFieldsWithValuesStr { get; set; }

		/// <summary>
		/// Setter of Custom fileds with values.
		/// </summary>
		/// <param name="customFieldsWithValues"></param>
		public void SetCustomFieldsWithValuesStr(Dictionary<Guid, string> customFieldsWithValues)
		{
			// The dictionary is kept as a JSON string because dictionaries do not travel well
			// through the exchange format; GetCustomFieldsWithValues reads it back.
			CustomFieldsWithValuesStr = SerializationHelpers.ToSerializedString(customFieldsWithValues, SerializationType.Json, false);
		}

		/// <summary>
		/// Getter of Custom fields with values.
		/// </summary>
		/// <returns>The custom fields with their values, or an empty dictionary if they cannot be read.</returns>
		public Dictionary<Guid, string> GetCustomFieldsWithValues()
		{
			// Any failure while deserializing, such as malformed JSON, is swallowed and turned
			// into an empty dictionary, so invalid custom fields look the same as no custom
			// fields.
			try
			{
				return SerializationHelpers.FromSerializedString<Dictionary<Guid, string>>(this.CustomFieldsWithValuesStr, SerializationType.Json);
			}
			catch (Exception)
			{
				return new Dictionary<Guid, string>();
			}
		}

		/// <summary>
		/// Gets or sets the expense photo string.
		/// </summary>
		/// <remarks>It is string for compatibility issues with old versions who have used base64 string that support by the API.</remarks>
		[DataMember(IsRequired = false)]
		[Description("The expense photo file if needed to send on base64.")]
		public string ExpensePhoto { get; set; }
		
		/// <summary>
		/// Gets or sets the attached file string.
		/// </summary>
		/// <remarks>It is string for compatibility issues with old versions who have used base64 string that support by the API.</remarks>
		[DataMember(IsRequired = false)]
		[Description("The expense attached file if needed to send on base64.")]
		public string AttachedFile { get; set; }
		
		/// <summary>
		/// Gets or sets the attached file type.
		/// </summary>
		[DataMember(IsRequired = false)]
		[Description("Type of the expense attached file: jpg, pdf...")]
		public string AttachedFileType { get; set; }

		/// <summary>
		/// Gets or sets the vat input.
		/// </summary>
		[DataMember(IsRequired = false)]
		[Description("The Vat input values of the expense.")]
		public VatInput VATInput { get; set; }

		/// <summary>
		/// Gets the invoice.
		/// </summary>
		/// <returns></returns>
		public Invoice GetInvoice()
		{
			// Builds a new invoice from this request, marked to be published and tagged as coming
			// from the API; the creation date is the current UTC time when this runs.
			var invoice = new Invoice
			{
				Name = Name,
				PaymentInstrument_Id = PaymentInstrumentId,
				Category_Id = CategoryId,
				DateInvoice = DateExpense,
				DateUtcOffset = this.DateExpenseOffset,
				Description = Description,
				Currency = Currency,
				MerchantName = this.MerchantInput?.MerchantName,
				MerchantVatNumber = this.MerchantInput?.MerchantVatNumber,
				MerchantCountry = this.Country?.ToUpperInvariant(),
				MerchantCity = this.MerchantInput?.MerchantCity,
				MerchantZipCode = this.MerchantInput?.MerchantZipCode,
				Value = this.Value,
				SyncState = SyncState.ToPublish,
				Project_Id = this.ProjectId,
				UseType = InvoiceUseType.Invoice,
				DateCreation = DateTime.UtcNow,
				Source = InvoiceSource.API,
				HasPhoto = !string.IsNullOrWhiteSpace(this.ExpensePhoto),
				CustomFieldsStr = this.CustomFieldsWithValuesStr,
				Units = this.Units,
				AttachedFilesCount = string.IsNullOrWhiteSpace(this.AttachedFile) ? 0 : 1,
				IsBillable = this.IsBillable ?? false,
				ToReimburse = this.ToReimburse ?? true,
			};

			// VAT is set only when it is supplied, so an omitted VATInput leaves the invoice with
			// its default VAT.
			if(this.VATInput != null)
			{
				invoice.SetVAT(new VAT(this.VATInput));
			}

			if (!this.CoworkersMails.IsNullOrEmpty())
			{
				// Blank mails are dropped, so a list like ["a@x", "", " "] produces one guest; the
				// mails are not deduplicated.
				var guests = this.CoworkersMails.Where(coworkerMail => !string.IsNullOrWhiteSpace(coworkerMail))
					.Select(coworkerMail => new Guest { Mail = coworkerMail }).ToList();

				invoice.SetCoworkers(guests);
			}
			return invoice;
		}
	}
}
