using System.Runtime.Serialization;

namespace NoteDeFraisPortable.WebContracts
{
	/// <summary>
	/// Le tri sur le GET InsuranceClaims
	/// 
	/// </summary>
	[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
	public enum InsuranceClaimSortBy
	{
		/// <summary>
		/// Aucun tri
		/// </summary>
		[EnumMember]
		None = 0,
		/// <summary>
		/// Tri sur le date
		/// </summary>
		[EnumMember]
		Date = 1,

		/// <summary>
		/// Tri sur la création date
		/// </summary>
		[EnumMember]
		CreationDate = 2
	}
}
