/*
 * Sort keys for OCR result lists: none (0) or by creation date (1).
 */
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.WebContracts
{
	[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
	public enum ApiOcrResultsSortBy
	{
		[EnumMember]
		None = 0,

		[EnumMember]
		DateCreation = 1
	}
}
