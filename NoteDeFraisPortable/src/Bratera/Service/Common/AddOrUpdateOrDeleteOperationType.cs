using System.ComponentModel;
using System.Runtime.Serialization;

namespace Bratera.Service.Common
{
	/// <summary>
	/// Operation on invoices
	/// </summary>
	[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
	public enum AddOrUpdateOrDeleteOperationType
	{
		/// <summary>
		/// Explicit values fixed for the wire contract; do not renumber them.
		/// </summary>
		[EnumMember]
		Update = 0,

		/// <summary>
		/// Creation of an invoice.
		/// </summary>
		[EnumMember]
		Add = 1,

		/// <summary>
		/// The invoice was canceled by the user
		/// </summary>
		[Description("Close")]
		[EnumMember]
		Delete = 2,

		/// <summary>
		/// The invoice was canceled by another user (or service)
		/// </summary>
		[EnumMember]
		Desync = 3,
	}
}
