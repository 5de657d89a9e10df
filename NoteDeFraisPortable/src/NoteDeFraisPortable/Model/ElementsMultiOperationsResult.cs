using System.Collections.Generic;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// Outcome of an operation run on several elements at once: the elements it changed and the
    /// ones it left aside.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class ElementsMultiOperationsResult<T>
    {
        [DataMember]
        public List<T> ModifiedElements { get; set; }

        [DataMember]
        public List<T> IgnoredElements { get; set; }
    }
}
