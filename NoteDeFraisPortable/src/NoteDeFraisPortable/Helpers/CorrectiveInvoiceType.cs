/*
 * Serializable corrective invoice kinds, each paired with readable text through a Description
 * attribute.
 */
using System.ComponentModel;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Helpers
{
	[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
	public enum CorrectiveInvoiceType
	{
		[EnumMember]
		[Description("By substitution")]
		S,

		[EnumMember]
		[Description("By differences")]
		I
	}
}
