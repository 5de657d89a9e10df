using System.Runtime.Serialization;

namespace NoteDeFraisPortable.WebContracts
{
	/// <summary>
	/// Le tri sur le GET BackendEvents
	/// 
	/// </summary>
	[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
	public enum BackendEventsSortBy
	{
		/// <summary>
		/// Aucun tri
		/// </summary>
		[EnumMember]
		None = 0,

		/// <summary>
		/// Tri sur la date de l'évènement
		/// </summary>
		[EnumMember]
		EventDate = 1,
	}
}
