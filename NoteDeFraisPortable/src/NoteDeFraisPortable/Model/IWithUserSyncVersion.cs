/*
 * A sync counter, an optional config counter, and an IsSyncVersionUpdated check left to
 * implementers.
 */
namespace NoteDeFraisPortable.Model
{
    public interface IWithUserSyncVersion
    {
        long SyncVersion { get; set; }

        long? ConfigSyncVersion { get; set; }

        bool IsSyncVersionUpdated();
    }
}
