/*
 * Access rights for backend users as bit flags that can be combined; for example Sales |
 * AllowedToDelegateUsers gives 2 + 8 = 10, and None means no bit is set.
 */
using System;
using System.Runtime.Serialization;

namespace Bratera.Service.Common
{
    [Flags]
    [DataContract(Namespace = Namespaces.Contracts)]
    public enum BackendUserAccessTypeEnum
    {
        [EnumMember]
        None = 0,
        [EnumMember]
        ReadOnly = 1,
        [EnumMember]
        Sales = 2,
        [EnumMember]
        FullAccess = 4,
        [EnumMember]
        AllowedToDelegateUsers = 0x08,
    }
}
