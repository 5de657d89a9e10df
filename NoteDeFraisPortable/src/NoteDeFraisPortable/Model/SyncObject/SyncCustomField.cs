/*
 * Data-contract sync wrapper pairing a CustomField with a ChangeType; the constructor only
 * forwards both to SyncObject.
 */
using NoteDeFraisPortable.WebService;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model.SyncObject
{
	[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
	public class SyncCustomField: SyncObject<CustomField>
	{
		public SyncCustomField(CustomField customField, ChangeType type ):base(customField,type)
		{
		}
	}
}
