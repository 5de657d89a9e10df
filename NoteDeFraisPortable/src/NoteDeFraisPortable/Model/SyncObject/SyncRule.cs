/*
 * Sync wrapper pairing one Rule with its ChangeType; the constructor just forwards both to
 * SyncObject.
 */
using NoteDeFraisPortable.WebService;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model.SyncObject
{
	[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
	public class SyncRule : SyncObject<Rule>
	{
		public SyncRule(Rule  rule, ChangeType type):base(rule,type)
		{
		}
	}
}
