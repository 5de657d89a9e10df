using System.Runtime.Serialization;

namespace NoteDeFraisPortable.WebContracts
{
	/// <summary>
	/// Le tri sur le GET Accounting Categories
	/// 
	/// </summary>
	[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
	public enum CategoriesSortBy
	{
		/// <summary>
		/// Aucun tri
		/// </summary>
		[EnumMember]
		None = 0,

		/// <summary>
		/// Tri sur le Nom_FR
		/// </summary>
		[EnumMember]
		Name_FR = 5,

		/// <summary>
		/// Tri sur le Nom_EN
		/// </summary>
		[EnumMember]
		Name_EN = 10,

		/// <summary>
		/// Tri sur le compte du Coût
		/// </summary>
		[EnumMember]
		CostAccount = 15,

		/// <summary>
		/// Tri sur l'état Activé/Désactivé
		/// </summary>
		[EnumMember]
		IsActive = 20,

		/// <summary>
		/// Tri sur le compte de la TVA
		/// </summary>
		[EnumMember]
		VatAccount = 25,
	}
}
