/*
 * Meal slots; Breakfast comes last at 3, after Other at 2.
 */
using System.Runtime.Serialization;

namespace Bratera.Service.Common
{
	public enum MealTime
	{
		[EnumMember]
		Lunch,
		[EnumMember]
		Dinner,
		[EnumMember]
		Other,
		[EnumMember]
		Breakfast
	}
}
