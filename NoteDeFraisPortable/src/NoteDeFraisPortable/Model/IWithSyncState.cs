/*
 * Identified object with sync bookkeeping: a SyncVersion counter, a CreationVersion and its
 * current SyncState.
 */
using Bratera.Service.Common;
using Newtonsoft.Json;
using NoteDeFraisPortable.Model;

namespace NoteDeFraisPortable.Model
{
    public interface IWithSyncState : IWithId
    {
        long SyncVersion { get; set; }
        long CreationVersion { get; set; }
        SyncState SyncState { get; set; }
    }
}
