/*
 * Identifies the kinds of cached data, serialized by name under the shared data contract
 * namespace, with implicit values 0 to 5 in declaration order.
 */
using System.Runtime.Serialization;

namespace Bratera.Service.Common.Model.Cache
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public enum CacheType
    {
        [EnumMember]
        SocieteInfo,
        [EnumMember]
        Currencies,
        [EnumMember]
        GMapsDirections,
        [EnumMember]
        HitHorizons,
        [EnumMember]
        IPScore,
        [EnumMember]
        KillBillsStores
    }
}
