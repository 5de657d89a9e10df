using System.Runtime.Serialization;

namespace Bratera.Service.Common.ModelExtensions.Transaction
{
	/// <summary>
	/// Filter to be used to say which state we are interested in
	/// </summary>
	[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
	public enum TransactionStateFilter // based on TransactionStateIdent
	{
		/// <summary>
		/// No state, used when not filtering
		/// </summary>
		[EnumMember]
		None = -1,

		/// <summary>
		/// The transaction is a draf
		/// </summary>
		[EnumMember]
		Draft = 0,

		/// <summary>
		/// The transaction has been sent
		/// </summary>
		[EnumMember]
		Sent = 1,

		/// <summary>
		/// The transaction is closed
		/// </summary>
		[EnumMember]
		Closed = 2,
	}
}
