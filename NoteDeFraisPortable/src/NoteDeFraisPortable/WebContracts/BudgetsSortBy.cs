/*
 * Sort keys for budget lists, sent between client and server as a data-contract enum, so each
 * member travels by its name and keeps a fixed numeric value.
 */
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.WebContracts
{
	/// <summary>
	/// Values step by 10; BudgetState (80) and State (60) are separate keys.
	/// </summary>
	[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
	public enum BudgetsSortBy
	{
		/// <summary>
		/// None is 0, the value an enum field holds when nothing set it.
		/// </summary>
		[EnumMember]
		None = 0,

		[EnumMember]
		Name = 10,

		[EnumMember]
		Amount = 20,

		[EnumMember]
		CreationDate = 30,

		[EnumMember]
		ActivationDate = 40,

		[EnumMember]
		ExpirationDate = 50,

		[EnumMember]
		State = 60,

		[EnumMember]
		AvailableAmount = 70,

		[EnumMember]
		BudgetState = 80,

		[EnumMember]
		SpentAmount = 90,

		[EnumMember]
		GroupName = 100,

		[EnumMember]
		BudgetTypeAndAvailableAmount = 110,
		/// <summary>
		/// Only the last two keys carry a direction in their names.
		/// </summary>
		[EnumMember]
		HolderNameDesc = 120,
		[EnumMember]
		TotalBalanceDesc = 130,
	}
}
