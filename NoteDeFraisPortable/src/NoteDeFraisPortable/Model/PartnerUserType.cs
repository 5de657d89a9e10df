/*
 * Flag roles where collaborator is 0, so HasFlag(collaborator) is always true; Administrator is
 * bit 2, aliased as Admin.
 */
using System;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model
{
    [DataContract( Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData" )]
    [Flags]
    public enum PartnerUserType
    {
        [EnumMember]
        collaborator = 0,

        [EnumMember]
        Administrator = 1 << 1,
        Admin = Administrator,
    }
}
