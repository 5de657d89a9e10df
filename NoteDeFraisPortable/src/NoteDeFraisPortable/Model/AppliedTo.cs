/*
 * Chooses who something applies to: all employees, some groups or some employees, numbered 0 to 2.
 */
using Bratera.Service.Common;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model
{
    [DataContract(Namespace = Constants.DataContract.Namespace)]
    public enum AppliedTo
    {
        [EnumMember]
        AllEmployees=0,
        [EnumMember]
        SomeGroups=1,
        [EnumMember]
        SomeEmployees=2
    }
}
