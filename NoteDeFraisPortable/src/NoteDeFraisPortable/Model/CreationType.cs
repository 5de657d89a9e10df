/*
 * Two creation kinds, with UserCreated at 0, so it is also the default value.
 */
using System.Runtime.Serialization;
namespace NoteDeFraisPortable.Model
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public enum CreationType
    {
        [EnumMember]
        UserCreated = 0,
        [EnumMember]
        DefaultVehicle = 1,
    }
}
