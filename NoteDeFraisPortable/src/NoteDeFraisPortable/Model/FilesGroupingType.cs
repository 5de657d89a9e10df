/*
 * Plain enum of file grouping keys, numbered implicitly from None = 0 to All = 18, so inserting a
 * member shifts every later number.
 */
namespace NoteDeFraisPortable.Model
{
    public enum FilesGroupingType
    {
        None,
        PayId,
        PayId2,
        PayId3,
        PayId4,
        PayId5,
        PayId6,
        UserCountry,
        PayId2AndUserCurrency,
        UserSetting,
        ElementType,
        UserSettingAndPayId2,
        ProjectExtraData,
        CustomFieldValue,
        Project,
        Mission,
        Invoice,
        Custom,
        All,
    }
}
