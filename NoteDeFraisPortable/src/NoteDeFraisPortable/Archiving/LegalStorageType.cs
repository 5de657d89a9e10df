/*
 * None is an alias of Default (2), not a separate fourth value.
 */
namespace NoteDeFraisPortable.Archiving
{
    public enum LegalStorageType
    {
        SourceToVerify,
        NoSourceToVerify,
        Default,
        None = Default
    }
}
