/*
 * Chooses how exported items are grouped: all together, by user, mission, project, user setting, a
 * custom rule, or one of the PayId variants.
 */
using System.Runtime.Serialization;

namespace Bratera.Service.Common.ModelExtensions
{
    public enum ExportGroupBy
    {
        [EnumMember]
        All,
        [EnumMember]
        User,
        [EnumMember]
        PayId4,
        [EnumMember]
        PayId2,
        [EnumMember]
        Mission,
        [EnumMember]
        PayId2AndUserCurrency,
        [EnumMember]
        UserSetting,
        [EnumMember]
        UserSettingAndPayId2,
        [EnumMember]
        Custom,
        /// <summary>
        /// PayId and PayId3 come after Custom, so the numbers do not match the suffixes: PayId4 is
        /// 2, PayId2 is 3, PayId is 9.
        /// </summary>
        [EnumMember]
        PayId,
        [EnumMember]
        PayId3,
        [EnumMember]
        PayId5,
        [EnumMember]
        PayId6,
        [EnumMember]
        Project
    }
}
