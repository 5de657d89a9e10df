/*
 * Bit flags for per-diem items to deduct, each a distinct power of two from 1 to 512, so several
 * combine in one value.
 */
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model.PerDiem
{
	[System.Flags]
	[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
	public enum DeductedItems
	{
		/// <summary>
		/// No member is zero, so 0 means nothing deducted; for example, Breakfast | Dinner is 1 + 4
		/// = 5.
		/// </summary>
		[EnumMember]
		Breakfast = 1,
		[EnumMember]
		Lunch = 2,
		[EnumMember]
		Dinner = 4,
		[EnumMember]
		Night = 8,
		[EnumMember]
		OtherExpenses  = 16,
		[EnumMember]
		LunchAdministrativeRestaurant = 32,
		[EnumMember]
		DinnerAdministrativeRestaurant = 64,
		[EnumMember]
		NightWithReciept = 128,
		[EnumMember]
		NightWithBreakFast  = 256,
		[EnumMember]
		DinnerWithBreakFast = 512,
	}
}
