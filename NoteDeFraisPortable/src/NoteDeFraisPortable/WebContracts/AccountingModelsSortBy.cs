using System.Runtime.Serialization;

namespace NoteDeFraisPortable.WebContracts
{
	/// <summary>
	/// Le tri sur le GET AccountingModels
	/// 
	/// </summary>
	[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
	public enum AccountingModelsSortBy
	{
		/// <summary>
		/// Aucun tri
		/// </summary>
		[EnumMember]
		None = 0,

		/// <summary>
		/// Tri sur le nom
		/// </summary>
		[EnumMember]
		Name = 10,

		/// <summary>
		/// Tri sur la date de création
		/// </summary>
		[EnumMember]
		CreationDate = 20,
	}
}
