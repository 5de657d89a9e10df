using System;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.WebContracts
{
	/// <summary>
	/// Le tri sur le GET PaymentInstruments
	/// 
	/// </summary>
	[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
	public enum PaymentInstrumentsSortBy
	{
		/// <summary>
		/// Aucun tri
		/// </summary>
		[EnumMember]
		None = 0,

		/// <summary>
		/// Name
		/// </summary>
		[EnumMember]
		Name = 10,

		/// <summary>
		/// Type
		/// </summary>
		[EnumMember]
		InstrumentType = 20,

		/// <summary>
		/// Actif
		/// </summary>
		[EnumMember]
		IsActive = 30,

		/// <summary>
		/// Propriétaire
		/// </summary>
		[EnumMember]
		Employee = 40,

		/// <summary>
		/// Numéro de compte
		/// </summary>
		[EnumMember]
		AccountNumber = 50,

		/// <summary>
		/// Code du journal
		/// </summary>
		[EnumMember]
		JournalCode = 60,

		/// <summary>
		/// Type de compte
		/// </summary>
		[EnumMember]
		AccountType = 70,

		/// <summary>
		/// Mail de la carte BrateraCard
		/// </summary>
		[EnumMember]
		Mail = 80,

		/// <summary>
		/// Etat de la carte
		/// </summary>
		[EnumMember]
		CardStatus = 90,
	}
}
