/*
 * Enumerates value formats for common export parameters: required or nullable strings, numbers,
 * booleans and dictionaries, each marked EnumMember for data contract use.
 */
using System.Collections.Generic;

namespace Bratera.Service.Common.CommonExport
{
    public enum ParamFormat
    {
        [System.Runtime.Serialization.EnumMember]
        NotNullableString,
        [System.Runtime.Serialization.EnumMember]
        NullableString,
        [System.Runtime.Serialization.EnumMember]
        NumType,
        [System.Runtime.Serialization.EnumMember]
        BoolType,
        [System.Runtime.Serialization.EnumMember]
        Dictionary,
    }
}
