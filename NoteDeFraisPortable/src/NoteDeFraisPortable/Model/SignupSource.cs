/*
 * Data-contract signup channels. The first six take 0 to 5 implicitly, then values jump to 8 and
 * 9, skip 10, and run from 11 to 17, so 6, 7 and 10 have no member.
 */
using NoteDeFraisPortable.Model;
using System.Runtime.Serialization;
using Bratera.Service.Common.Model;

namespace NoteDeFraisPortable.Model
{
    [DataContract( Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData" )]
    public enum SignupSource
    {
        [EnumMember]
        Web = 0,

        [EnumMember]
        Mobile,

        [EnumMember]
        Partner,

        [EnumMember]
        Lead,

        [EnumMember]
        Orange,

        [EnumMember]
        Backend,

        [EnumMember]
        CalraTo = 0x8,

        [EnumMember]
        Ixriren = 0x9,

        [EnumMember]
        WP = 0xB,

        [EnumMember]
        Android = 0xC,

        [EnumMember]
        IPhone = 0xD,

        [EnumMember]
        AndroidHuawei = 0xE,

        [EnumMember]
        PartnerViaPublicApi = 0xF,

        [EnumMember]
        [OpenApiIgnoreEnum]
        CDN = 0x10, //no offer is declared with this source, only used for joining an existing company
        [EnumMember]
        Api = 0x11,
        /// <summary>
        /// Aliases without EnumMember for 17, 11 and 13. They equal their targets in code, and
        /// ToString on a shared value may print either name.
        /// </summary>
        ApiBratera = Api,
        WindowsPhone = WP,
        iOS = IPhone,
    }

}
