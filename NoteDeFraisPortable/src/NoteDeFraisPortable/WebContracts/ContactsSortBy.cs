using System.Runtime.Serialization;

namespace NoteDeFraisPortable.WebContracts
{
	/// <summary>
	/// Le tri sur le GET Contacts
	/// 
	/// </summary>
	[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
	public enum ContactsSortBy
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
		/// Tri sur le nom du contact
		/// </summary>
		[EnumMember]
		LastName = 20,

		/// <summary>
		/// Tri sur le prenom du contact
		/// </summary>
		[EnumMember]
		FirstName = 21,
	}
}
