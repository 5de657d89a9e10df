namespace NoteDeFraisPortable.WebService.Api.Input
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Runtime.Serialization;
	using NoteDeFraisPortable.WebService.Api.Interfaces;

	/// <summary>
	/// Represents the company edit request Input.
	/// </summary>
	[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
	public class UpdateCompanyInput : IUpdateCompanyInput
	{
		#region Properties

		/// <summary>
		/// Gets or sets the company name.
		/// </summary>
		[DataMember(IsRequired = false)]
		[Description("Name of the company.")]
		public string Name
		{
			get; set;
		}

		/// <summary>
		/// Gets or sets the company address.
		/// </summary>
		[DataMember(IsRequired = false)]
		[Description("Address of the company.")]
		public string Address
		{
			get; set;
		}

		/// <summary>
		/// Gets or sets the company city.
		/// </summary>
		[DataMember(IsRequired = false)]
		[Description("City of the company.")]
		public string City
		{
			get; set;
		}

		/// <summary>
		/// Gets or sets the company zip code.
		/// </summary>
		[DataMember(IsRequired = false)]
		[Description("Zip code of the company.")]
		public string ZipCode
		{
			get; set;
		}

		/// <summary>
		/// Gets or sets the accounting year closure.
		/// </summary>
		[DataMember(Name = "AccountingYearClosure", IsRequired = false)]
		public string AccountingYearClosureStr
		{
			// Carries the wire field "AccountingYearClosure" as raw text so that a badly formatted
			// date cannot make deserialization fail.
			get; set;
		}

		/// <summary>
		/// Gets or sets the accounting year closure as DateTime.
		/// </summary>
		[Description("Accounting year closure of the company. Respects the standard ISO 8601 date format. e.g: 2018-06-04T08:30:15.023Z")]
		public DateTime? AccountingYearClosure
		{
			get
			{
				// TryParse uses the current culture and never throws, so a null, empty or
				// unreadable string yields null instead of failing the request; a parsed value is
				// not forced to UTC.
				if (DateTime.TryParse(this.AccountingYearClosureStr, out var resultDate))
					return resultDate;
				else
					return null;
			}
			// The setter is empty on purpose: the value is always derived from
			// AccountingYearClosureStr, and only that string is a data member, so assigning here
			// has no effect.
			set { }
		}

		/// <summary>
		/// Gets or sets the phone number.
		/// </summary>
		[DataMember(IsRequired = false)]
		[Description("Phone number of the company.")]
		public string PhoneNumber
		{
			get; set;
		}

		/// <summary>
		/// Gets or sets the fax number.
		/// </summary>
		[DataMember(IsRequired = false)]
		[Description("Fax number of the company.")]
		public string FaxNumber
		{
			get; set;
		}

		/// <summary>
		/// Gets or sets the vat number.
		/// </summary>
		[DataMember(IsRequired = false)]
		[Description("VAT code of the company.")]
		public string VatCode
		{
			get; set;
		}

		/// <summary>
		/// Gets or sets the rcs number.
		/// </summary>
		[DataMember(IsRequired = false)]
		[Description("Rcs code of the company.")]
		public string RcsCode
		{
			get; set;
		}

		/// <summary>
		/// Gets or sets the client code.
		/// </summary>
		[DataMember(IsRequired = false)]
		[Description("Client code of the company.")]
		public string ClientCode
		{
			get; set;
		}

		/// <summary>
		/// Gets or sets the accounting model unique identifier.
		/// </summary>
		[DataMember(IsRequired = false)]
		[Description("Unique identifier of the accounting model.")]
		public Guid? AccountingModel_Id { get; set; }

		/// <summary>
		/// Gets or sets the accounting settings.
		/// </summary>
		[DataMember(IsRequired = false)]
		[Description("Accounting settings of the company whish are : Refundable Expenses Account, Non-refundable Expenses Account, Accounting Journal Codes for Refundable Expenses and Accounting Journal Codes for Non-refundable Expenses and this is an example of accounting settings : {'CompteRemboursables':'40100','CodeJournalNDF':'NDF','CompteNonRemboursables':'512000','CodeJournalAC':'AC'}.")]
		public string AccountsSettingsStr { get; set; }

		/// <summary>
		/// Gets or sets a list of tags'names that will be assigned to the company.
		/// </summary>
		[DataMember(IsRequired = false)]
		[Description("List of tags'names that will be assigned to the company.")]
		public List<string> TagsToAssign { get; set; }

		/// <summary>
		/// Gets or sets a list of tags'names that will be unassigned from the company.
		/// </summary>
		[DataMember(IsRequired = false)]
		[Description("List of tags'names that will be unassigned from the company.")]
		public List<string> TagsToUnassign { get; set; }

		/// <summary>
		/// Gets or sets the offer input
		/// </summary>
		[DataMember(IsRequired = false)]
		[Description("The offer of the company.")]
		public CompanyOfferInput CompanyOffer { get; set; }
		#endregion Properties
	}
}
