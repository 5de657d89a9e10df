/*
 * Data-contract sync envelope pairing an Absence with the kind of change made to it; all behavior
 * comes from SyncObject<Absence>.
 */
using System.Diagnostics;
using System.Runtime.Serialization;
using NoteDeFraisPortable.Model;
namespace NoteDeFraisPortable.WebService
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class SyncAbsence : SyncObject<Absence>
    {
        [DebuggerStepThrough]
        public SyncAbsence(Absence absence, ChangeType type)
            : base(absence, type)
        {
        }
    }
}
