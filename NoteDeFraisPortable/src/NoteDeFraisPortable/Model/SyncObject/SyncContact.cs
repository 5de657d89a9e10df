/*
 * Pairs a Contact with its ChangeType by handing both to the SyncObject base constructor; it adds
 * nothing else.
 */
using System.Runtime.Serialization;
using NoteDeFraisPortable.WebService;

namespace NoteDeFraisPortable.Model.SyncObject
{
	[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
	public class SyncContact : SyncObject<Contact>
	{
		public SyncContact(Contact contact, ChangeType type):base(contact,type)
		{
		}
	}
}
