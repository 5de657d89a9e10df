using System.Runtime.Serialization;

namespace NoteDeFraisPortable.WebContracts
{
	/// <summary>
	/// Le tri sur le GET CompanyIntegrationEntitySettings
	/// </summary>
	[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
	public enum CompanyIntegrationEntitySettingsSortBy
	{
		/// <summary>
		/// Aucun tri
		/// </summary>
		[EnumMember]
		None = 0,

		/// <summary>
		/// Tri sur le FieldName
		/// </summary>
		[EnumMember]
		FieldName = 1,

		/// <summary>
		/// Tri sur le Name
		/// </summary>
		[EnumMember]
		Name = 2
	}
}
