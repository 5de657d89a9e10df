/*
 * Serializable holder for a single FieldStateEnum value.
 */
using System.Runtime.Serialization;
using Bratera.Service.Common;

namespace NoteDeFraisPortable.Model
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class FieldState
    {
        [DataMember]
        public FieldStateEnum FieldStateType { get; set; }
    }
}
