/*
 * Source of a configuration: Service (0, the default) or Web (1), serialized as a data contract.
 */
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model.Service
{
	[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
	public enum AutoNDFConfigSource
	{
		[EnumMember] Service = 0,
		[EnumMember] Web = 1
	}
}
