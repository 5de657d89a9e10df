using System.Runtime.Serialization;

namespace Bratera.Service.Common
{
	/// <summary>
	/// This enum must contains all detailtypes to set with detailtype purpose and should not containts any custom fields
	/// </summary>
	public enum PurposeFull
	{
		/// <summary>
		/// Implicit values from 0; holds detail types only, never custom fields.
		/// </summary>
		[EnumMember]
		ExternalInvitations,

		/// <summary>
		/// Value 1.
		/// </summary>
		[EnumMember]
		InternalInvitations,

		/// <summary>
		/// Value 2.
		/// </summary>
		[EnumMember]
		IndividualMeal,

		/// <summary>
		/// Value 3, the fallback.
		/// </summary>
		[EnumMember]
		Other
	}
}
