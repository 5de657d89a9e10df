/*
 * Detail categories numbered implicitly: Meal 0, Travel 1, Purchase 2.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Bratera.Service.Common
{
	public enum DetailsType
	{
		[EnumMember]
		Meal,

		[EnumMember]
		Travel,

		[EnumMember]
		Purchase
	}
}
