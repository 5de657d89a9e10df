using System.Linq;
using System.Runtime.Serialization;

namespace Bratera.Service.Common
{
	/// <summary>
	/// Allow to filter object based on a specific date.
	/// This date can be the invoice, validation or submission date which are differents
	/// </summary>
	[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
	public enum DateFilterType
	{
		/// <summary>
		/// Date on the invoice
		/// </summary>
		[EnumMember]
		InvoiceDate = 1,

		/// <summary>
		/// Date of validation
		/// </summary>
		[EnumMember]
		ValidationDate = 2,

		/// <summary>
		/// Date of accounting validation
		/// </summary>
		[EnumMember]
		AccountingValidationDate = 3,

		/// <summary>
		/// Date when the user submitted the invoice
		/// </summary>
		[EnumMember]
		SubmissionDate = 4,

		/// <summary>
		/// Date of accounting validation Adusted to purchase (given back by CleanSFTP)
		/// </summary>
		[EnumMember]
		PurchaseAccountingValidationDate = 5,

		/// <summary>
		/// Date of cards creation
		/// </summary>
		[EnumMember]
		CreationDate = 6,

		/// <summary>
		/// Expiration date of cards
		/// </summary>
		[EnumMember]
		ExpirationDate = 7,

		/// <summary>
		/// ActivationDate
		/// </summary>
		[EnumMember]
		ActivationDate = 8,

		/// <summary>
		/// Modification Date from link Account/ Owner
		/// </summary>
		[EnumMember]
		OwnerModificationDate = 9,

		/// <summary>
		/// Modification Date from link Account/ Validator
		/// </summary>
		[EnumMember]
		ValidatorModificationDate = 10,
	}
}
