/*
 * Serializable legal-storage targets numbered implicitly from 0, so inserting a member anywhere
 * but the end shifts every later stored value.
 */
using System.Runtime.Serialization;

namespace Bratera.Service.Common
{
	[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
	public enum LegalStorageDestination
	{
		[EnumMember]
		CDC6Years,
		
		[EnumMember]
		CDC10Years,
		
		[EnumMember]
		BrateraInternal10Years,
		
		[EnumMember]
		Edoc,
		
		[EnumMember]
		CDC10YearsDE,
		
		[EnumMember]
		BrateraInternal11Years,
		
		[EnumMember]
		CDC_EDF
	}
}
