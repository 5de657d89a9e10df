/*
 * Filter scope: All (0, the default) or Signup (1), serialized as a data contract.
 */
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.WebContracts
{
	[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
	public enum LocFilterFor
	{
		[EnumMember]
		All = 0,

		[EnumMember]
		Signup = 1
	}
}
