/*
 * Data-contract sync wrapper for a CustomFieldValue and its ChangeType, both forwarded unchanged
 * to the SyncObject base constructor.
 */
using NoteDeFraisPortable.WebService;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model.SyncObject
{
	[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
	public class SyncCustomFieldValue : SyncObject<CustomFieldValue>
	{
		public SyncCustomFieldValue(CustomFieldValue customFieldValue, ChangeType type)
			: base(customFieldValue, type)
		{
		}
	}
}
