/*
 * Three backend request kinds, all exposed in the Namespaces.Contracts data contract.
 */
using System.Runtime.Serialization;

namespace Bratera.Service.Common
{
	[DataContract(Namespace = Namespaces.Contracts)]
	public enum BackendRequestType
	{
		[EnumMember]
		Company,
		[EnumMember]
		DataBase,
		[EnumMember]
		Purge
	}
}
