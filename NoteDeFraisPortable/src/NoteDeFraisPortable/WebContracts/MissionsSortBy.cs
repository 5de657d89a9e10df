using System.Runtime.Serialization;

namespace NoteDeFraisPortable.WebContracts
{
	/// <summary>
	/// Le tri sur le GET Accounting Missions
	/// 
	/// </summary>
	[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
	public enum MissionsSortBy
	{
		/// <summary>
		/// Aucun tri
		/// </summary>
		[EnumMember]
		None = 0,

		/// <summary>
		/// Tri par date de création
		/// </summary>
		[EnumMember]
		DateCreation = 11,

		/// <summary>
		/// Tri par date du début de mission
		/// </summary>
		[EnumMember]
		StartDate = 13,

		/// <summary>
		/// Tri par nom
		/// </summary>
		[EnumMember]
		Name = 20,

		/// <summary>
		/// Tri par état
		/// </summary>
		[EnumMember]
		State = 30,

		/// <summary>
		/// Tri par montant
		/// </summary>
		[EnumMember]
		Value = 31,

		/// <summary>
		/// Tri par le nombre de factures dans la mission
		/// </summary>
		[EnumMember]
		InvoicesCount = 32,

		/// <summary>
		/// Tri par le Firstname de l'utilisateur
		/// </summary>
		[EnumMember]
		UserFirstName = 40,

		/// <summary>
		/// Tri par le Lastname de l'utilisateur
		/// </summary>
		[EnumMember]
		UserLastName = 41,

		/// <summary>
		/// Tri par budget
		/// </summary>
		[EnumMember]
		Budget = 50,

		/// <summary>
		/// Tri par PayableAmount (i.e. max(0, ValueToReimburse - AdvanceRequestAmount))
		/// </summary>
		[EnumMember]
		ValueToReimburse = 51,

		/// <summary>
		/// Tri par la raison sociale
		/// </summary>
		[EnumMember]
		CompanyName = 52,

		/// <summary>
		/// Tri par le client code
		/// </summary>
		[EnumMember]
		ClientCode = 53,

		/// <summary>
		/// Tri par l'IdShort
		/// </summary>
		[EnumMember]
		IdShort = 54,

		/// <summary>
		/// Tri par AdvanceRemainingBalance
		/// </summary>
		[EnumMember]
		AdvanceRemainingBalance = 55
	}
}
