/*
 * Carries one IkRatesAssignment with its ChangeType as a SyncObject; the constructor only forwards
 * both arguments to the base.
 */
using System.Runtime.Serialization;
using NoteDeFraisPortable.WebService;

namespace NoteDeFraisPortable.Model.SyncObject
{
	[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
	public class SyncIkRatesAssignments : SyncObject<IkRatesAssignment>
	{
		public SyncIkRatesAssignments(IkRatesAssignment ikRatesAssignment, ChangeType type):base(ikRatesAssignment,type)
		{
		}
	}
}
