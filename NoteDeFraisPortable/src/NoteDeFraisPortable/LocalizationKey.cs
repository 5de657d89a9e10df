/*
 * Builds e-mail subject localization keys by prefixing each member's own name with the group
 * prefix, for example "emailSubject.InsuranceClaimSubmit".
 */
namespace NoteDeFraisPortable
{
    public static partial class LocalizationKey
    {
        public static class EmailSubject
        {
            /// <summary>
            /// This must stay above the keys, because static initializers run in textual order. If
            /// it were declared later, the keys would lose their prefix.
            /// </summary>
            private static readonly string GroupKey = "emailSubject" + ".";

            public static readonly string AttachFileOnMissionViaEmail = GroupKey + nameof(AttachFileOnMissionViaEmail);
            public static readonly string AttachFileOnMissionUpdatedViaEmail = GroupKey + nameof(AttachFileOnMissionUpdatedViaEmail);
            public static readonly string AttachFileOnMissionViaEmailFailed = GroupKey + nameof(AttachFileOnMissionViaEmailFailed);
            public static readonly string InsuranceClaimSubmit = GroupKey + nameof(InsuranceClaimSubmit);
        }
    }
}
