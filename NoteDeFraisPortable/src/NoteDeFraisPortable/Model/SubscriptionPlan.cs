/*
 * Flags for subscribed plans: Ndf (1) and Ad (2) combine to 3; None is 0, so HasFlag(None) is
 * always true.
 */
using System;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model
{
    [Flags]
    [DataContract(Namespace = Bratera.Service.Common.Constants.DataContract.Namespace)]
    public enum SubscriptionPlan
    {
        [EnumMember]
        None = 0,

        [EnumMember]
        Ndf = 1,

        [EnumMember]
        Ad = 2
    }
}
