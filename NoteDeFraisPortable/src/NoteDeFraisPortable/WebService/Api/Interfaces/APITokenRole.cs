/*
 * Token permissions as flags, with each member taking one bit, so Read | Edit is 2 + 4 = 6.
 */
using System;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.WebService.Api.Interfaces;

[Flags]
[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
public enum APITokenRole
{
	[DataMember]
	Add = 1 << 0,
	[DataMember]
	Read = 1 << 1,
	[DataMember]
	Edit = 1 << 2,
	[DataMember]
	Delete = 1 << 3
}
