// Stand-in for PCLStorage (not served here): the options and answers the callers use.
namespace PCLStorage
{
    public enum CreationCollisionOption
    {
        FailIfExists,
        OpenIfExists,
        ReplaceExisting
    }

    public enum FileAccess
    {
        Read,
        ReadAndWrite
    }

    public enum ExistenceCheckResult
    {
        NotFound,
        FileExists,
        FolderExists
    }
}
