using System;
using System.Collections.Generic;
using System.Linq;
using SQLite.Net.Attributes;

namespace NoteDeFraisPortable.Model
{
    public partial class ExtendedInvoice
    {
        /// <summary>
        /// The expense has local changes not yet confirmed by the server.
        /// </summary>
        [Ignore]
        public bool IsSyncInProgress => SyncState == SyncState.SentLocalChanges || SyncState == SyncState.Modified || SyncState == SyncState.AddLocal;

        /// <summary>
        /// The element the expense's tags are assigned to: the expense itself.
        /// </summary>
        [Ignore]
        public Guid InvoicingUnit => Id;

        /// <summary>
        /// The expense takes the given tags as its assigned tags.
        /// </summary>
        public void ToggleAssignedTags(List<Tag> tags)
        {
            Tags = tags?.ToList();
        }
    }
}
