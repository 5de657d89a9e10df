/*
 * Kinds of data that can be exported, serialized as a data contract with numbers 2 to 25.
 */
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model.Service
{
	[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
	public enum ExportFileType
	{
		/// <summary>
		/// Numbering starts at 2, so 0 and 1 are not named members and a default value matches none
		/// of them.
		/// </summary>
		[EnumMember]
		Categories = 2,
		[EnumMember]
		Users = 3,
		[EnumMember]
		CustomFieldsAndCustomFieldValues = 4,
		[EnumMember]
		CompanySettings = 5,
		[EnumMember]
		Vehicles = 6,
		[EnumMember]
		Rules = 7,
		[EnumMember]
		DelegatedUsers = 8,
		[EnumMember]
		Projects = 9,
		[EnumMember]
		Invoices = 10,
		[EnumMember]
		Report = 11,
		[EnumMember]
		PaymentInstruments = 12,
		[EnumMember]
		UserBankAccounts = 13,
		[EnumMember]
		CompanyBankAccounts = 14,
		[EnumMember]
		VehicleAssignment = 15,
		[EnumMember]
		Contacts = 16,
		[EnumMember]
		Balances = 17,
		[EnumMember]
		Absences = 18,
		[EnumMember]
		UserCustomFieldValues = 19,
		[EnumMember]
		Transactions = 20,
		[EnumMember]
		Advances = 21,
		[EnumMember]
		UsersEvents = 22,
		[EnumMember]
		BillingUsageData = 23,
		/// <summary>
		/// CustomFieldValues (24) is a separate kind from CustomFieldsAndCustomFieldValues (4) and
		/// UserCustomFieldValues (19).
		/// </summary>
		[EnumMember]
		CustomFieldValues = 24,
		[EnumMember]
		Tags = 25
	}
}
