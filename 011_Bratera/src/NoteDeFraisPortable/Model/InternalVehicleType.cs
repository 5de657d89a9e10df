using System.Runtime.Serialization;


namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// Explicit values are stored, so keep them fixed.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public enum InternalVehicleType
    {
        [EnumMember]
        None = 0,

        [EnumMember]
        Personal = 1,

        [EnumMember]
        Professional = 2
    }
}
