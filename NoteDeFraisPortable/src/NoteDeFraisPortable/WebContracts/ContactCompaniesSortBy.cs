using System.Runtime.Serialization;

namespace NoteDeFraisPortable.WebContracts
{
	/// <summary>
	/// Le tri sur le GET ContactCompanies
	/// 
	/// </summary>
	[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
	public enum ContactCompaniesSortBy
	{
		/// <summary>
		/// Aucun tri
		/// </summary>
		[EnumMember]
		None = 0,

		/// <summary>
		/// Tri sur la date de création
		/// </summary>
		[EnumMember]
		CreationDate = 11,

		/// <summary>
		/// Tri sur le nom de la company du contact
		/// </summary>
		[EnumMember]
		Name = 20,
	}
}
