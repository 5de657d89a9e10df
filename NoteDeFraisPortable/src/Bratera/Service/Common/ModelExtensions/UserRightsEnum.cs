using System;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Bratera.Service.Common.ModelExtensions
{
	/// <summary>
	/// Flags enum where All is 0, so HasFlag(All) is always true; test it by equality, not as a
	/// bit.
	/// </summary>
	[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
	[Flags]
	public enum UserRightsEnum
	{
		/// <summary>
		/// Zero, with no bit set; bit 1 is unused because values start at 2.
		/// </summary>
		[EnumMember]
		All = 0,

		/// <summary>
		/// Bit value 2.
		/// </summary>
		[EnumMember]
		Manager = 2,

		/// <summary>
		/// Bit value 4; Manager and Employee may be combined, for example 6.
		/// </summary>
		[EnumMember]
		Employee = 4,

		/// <summary>
		/// Bit value 8.
		/// </summary>
		[EnumMember]
		ReadOnly = 8,

		/// <summary>
		/// Does the user have permission as a manager to manage Missions
		/// </summary>
		[EnumMember]
		MissionOrderAsManager = 16,

		/// <summary>
		/// Does the user have permission as an employee to manage Missions
		/// </summary>
		[EnumMember]
		MissionOrderAsEmployee = 32,

		/// <summary>
		/// Does the user have permission as a manager to manage Advances
		/// </summary>
		[EnumMember]
		AdvanceAsManager = 64,

		/// <summary>
		/// Does the user have permission as an employee to manage Advances
		/// </summary>
		[EnumMember]
		AdvanceAsEmployee = 128,

		/// <summary>
		/// Bit value 256.
		/// </summary>
		[EnumMember]
		VirtualCardAsManager = 256,

		/// <summary>
		/// Bit value 512; the next right takes 1024.
		/// </summary>
		[EnumMember]
		VehicleAsManager = 512,
		[EnumMember]
		Invoice = 1024,
		[EnumMember]
		Mission = 2048,
		ManageMissions = Manager,
		ManageVirtualCards = VirtualCardAsManager,
		ValidateMissionOrder = MissionOrderAsManager,
		UserRightVirtualCard = VirtualCardAsManager,
	}
}
