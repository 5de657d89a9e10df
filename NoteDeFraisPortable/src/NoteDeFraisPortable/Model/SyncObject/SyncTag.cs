/*
 * Sync wrapper pairing one Tag with its ChangeType; the constructor just forwards both to
 * SyncObject.
 */
using System.Runtime.Serialization;
using NoteDeFraisPortable.WebService;

namespace NoteDeFraisPortable.Model.SyncObject
{
	[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
	public class SyncTag : SyncObject<Tag>
	{
		public SyncTag(Tag tag, ChangeType type):base(tag,type)
		{
		}
	}
}
