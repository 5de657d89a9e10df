using System.Runtime.Serialization;

namespace NoteDeFraisPortable.WebContracts
{
	/// <summary>
	/// Le tri sur le GET Invoices
	/// 
	/// </summary>
	[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
	public enum InvoicesSortBy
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
		DateCreation = 11,

		/// <summary>
		/// Tri sur la Date de la facture (par OCR si existant sinon Date création)
		/// </summary>
		[EnumMember]
		DateInvoice = 12,

		/// <summary>
		/// Tri sur le libellé de la facture
		/// </summary>
		[EnumMember]
		Name = 20,

		/// <summary>
		/// Tri sur le montant de la facture
		/// </summary>
		[EnumMember]
		Value = 30,

		/// <summary>
		/// Tri sur le montant de la facture dans la devise de la facture
		/// </summary>
		[EnumMember]
		ValueInCurrency = 31,

		/// <summary>
		/// Tri sur la présence de photo ou non
		/// </summary>
		[EnumMember]
		HasPhoto = 40,

		/// <summary>
		/// Tri sur la source, email ou pas
		/// </summary>
		[EnumMember]
		IsFromEmail = 50,

		/// <summary>
		/// Tri sur l'état de la facture
		/// </summary>
		[EnumMember]
		State = 60,

		/// <summary>
		/// Tri sur la catégorie nom
		/// </summary>
		[EnumMember]
		Category = 70,

		/// <summary>
		/// Tri sur la localisation
		/// </summary>
		[EnumMember]
		Location = 80,

		/// <summary>
		/// Tri sur la mission nom
		/// </summary>
		[EnumMember]
		MissionName = 101,

		/// <summary>
		/// Tri sur le projet nom
		/// </summary>
		[EnumMember]
		ProjectName = 112,

		/// <summary>
		/// Tri sur le supplier
		/// </summary>
		[EnumMember]
		SupplierName = 120,

		/// <summary>
		/// Tri sur le montant remboursé
		/// </summary>
		[EnumMember]
		ValueToReimburse = 130
	}
}
