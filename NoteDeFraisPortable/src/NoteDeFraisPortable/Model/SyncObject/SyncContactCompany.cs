/*
 * Wraps a ContactCompany and its ChangeType in a SyncObject, passing both straight to the base
 * constructor with no extra members.
 */
using System.Runtime.Serialization;
using NoteDeFraisPortable.WebService;

namespace NoteDeFraisPortable.Model.SyncObject
{
	[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
	public class SyncContactCompany : SyncObject<ContactCompany>
	{
		public SyncContactCompany(ContactCompany contactCompany, ChangeType type):base(contactCompany,type)
		{
		}
	}
}
