using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model
{
	/// <summary>
	/// Type d'entité exportée
	/// </summary>
	[DataContract( Namespace= "http://schemas.datacontract.org/2014/01/GarvoDexData" )]
	public enum ExportEntityType
	{
		/// <summary>
		/// Compagnie
		/// </summary>
		[EnumMember]
		Company,
		/// <summary>
		/// Partenaire
		/// </summary>
		[EnumMember]
		Partner,
		/// <summary>
		/// Compagnies partenaires
		/// </summary>
		[EnumMember]
		PartnerCompanies
	}
}
