/*
 * Names company information sources; members take the implicit values 0 through 3 in order.
 */
using System.Runtime.Serialization;

namespace Bratera.Service.Common
{
    public enum CompanyInfoProviderName
    {
        [EnumMember]
        SocieteInfo,
        [EnumMember]
        HitHorizons,
        [EnumMember]
        EASummerchant,
        [EnumMember]
        Idf,
    }
}
