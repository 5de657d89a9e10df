using System.Runtime.Serialization;

namespace NoteDeFraisPortable.WebContracts
{
	/// <summary>
	/// Le tri sur le GET CompanyEvents
	/// 
	/// </summary>
	[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
	public enum CompanyEventsSortBy
	{
		/// <summary>
		/// Aucun tri
		/// </summary>
		[EnumMember]
		None = 0,

		/// <summary>
		/// Tri sur l’Utilisateur qui a subi l'action
		/// </summary>
		[EnumMember]
		Users = 1,

		/// <summary>
		/// Tri sur la date de l'évènement
		/// </summary>
		[EnumMember]
		EventDate = 2,

		/// <summary>
		/// Tri sur le type d’évènement UserEventType
		/// </summary>
		[EnumMember]
		UserEventType = 3,
	}
}
