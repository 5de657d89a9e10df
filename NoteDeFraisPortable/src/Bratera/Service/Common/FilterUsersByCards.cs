using System;
using System.Runtime.Serialization;

namespace Bratera.Service.Common
{
	/// <summary>
	/// Allow to filter files based on a cards own by a specific user
	/// </summary>
	[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
	[Flags]

	public enum FilterUsersByCards
	{
		/// <summary>
		/// user does not have cards
		/// </summary>
		[EnumMember]
		HasNoCards = 1,

		/// <summary>
		/// user has swan virtual cards
		/// </summary>
		[EnumMember]
		HasSwanVirtualCards = 2,

		/// <summary>
		/// user has swan physical cards
		/// </summary>
		[EnumMember]
		HasSwanPhysicalCards = 4,

		/// <summary>
		/// user has alvonor virtual cards
		/// </summary>
		[EnumMember]
		HasAlvonorVirtualCards = 8
	}
}
