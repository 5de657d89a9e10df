/*
 * Two data-contract enums for field handling. FieldStateEnum holds one state per field, while
 * FieldEditability is a bit set of edit origins combined with |.
 */
using Bratera.Service.Common;
using NoteDeFraisPortable.Model;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using NoteDeFraisPortable.WebService;
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// Members count from 0, so an unset FieldStateEnum reads as Mandatory; Hidden is 2 and
    /// ReadOnly is 3.
    /// </summary>
    [DataContract( Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData" )]
    public enum FieldStateEnum
    {
        [EnumMember]
        Mandatory,

        [EnumMember]
        Optional,

        [EnumMember]
        Hidden,
        [EnumMember]
        ReadOnly,
        [EnumMember]
        Empty,
        /// <summary>
        /// These aliases share values: HIDDEN, hidden and Hide are 2, and VISIBLE and Enabled are
        /// 1. They carry no EnumMember, so Enum.Parse accepts them, but ToString on a shared value
        /// may print any of its names.
        /// </summary>
        HIDDEN = Hidden,
        hidden = Hidden,
        Hide = Hidden,
        VISIBLE = Optional,
        Enabled = Optional,
    }

    [DataContract( Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData" )]
    [Flags]
    public enum FieldEditability
    {     
        /// <summary>
        /// Bits start at 2, so neither 1 nor 0 has a name; Web | Mobile is 8 + 32 = 40.
        /// </summary>
        [EnumMember]
        [Description( "From manual import (web, backend)" )]
        Import = 1 << 1,

        [EnumMember]
        [Description( "From automatic import (sftp, ebics ...)" )]
        AutoImport = 1 << 2,

        [EnumMember]
        [Description( "From Bratera web (app.bratera.com)" )]
        Web = 1 << 3,

        [EnumMember]
        [Description( "From public APIs" )]
        API = 1 << 4,

        [EnumMember]
        [Description( "From mobile App" )]
        Mobile = 1 << 5,

        [EnumMember]
        [Description( "From partner" )]
        Partner = 1 << 6,

        [EnumMember]
        [Description( "From Backend App" )]
        Backend = 1 << 7,

        [EnumMember]
        [Description( "From Banking Reseller (ALVONOR)" )]
        BankingReseller = 1 << 8,
        [EnumMember]
        Sync = 1 << 9,
        [EnumMember]
        Editable = 1 << 10,
    }
}
