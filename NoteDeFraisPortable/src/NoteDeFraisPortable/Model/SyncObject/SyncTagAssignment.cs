/*
 * Sync wrapper pairing one TagAssignment with its ChangeType, with the constructor forwarding both
 * arguments to SyncObject unchanged.
 */
using System.Runtime.Serialization;
using NoteDeFraisPortable.WebService;

namespace NoteDeFraisPortable.Model.SyncObject
{
	[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
	public class SyncTagAssignment : SyncObject<TagAssignment>
	{
		public SyncTagAssignment(TagAssignment tagAssignment, ChangeType type):base(tagAssignment,type)
		{
		}
	}
}
