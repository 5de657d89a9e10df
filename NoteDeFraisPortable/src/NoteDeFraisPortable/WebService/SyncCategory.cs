/*
 * Data-contract sync envelope pairing a Category with its ChangeType, serialized under the same
 * contract namespace as the other sync types.
 */
using System.Diagnostics;
using System.Runtime.Serialization;
using NoteDeFraisPortable.Model;
using Bratera.Service.Common;

namespace NoteDeFraisPortable.WebService
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class SyncCategory : SyncObject<Category>
    {
        [DebuggerStepThrough]
        public SyncCategory(Category category, ChangeType type) 
            : base(category, type)
        {
        }
    }
}
