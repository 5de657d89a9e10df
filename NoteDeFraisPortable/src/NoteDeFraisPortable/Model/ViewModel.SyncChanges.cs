using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using NoteDeFraisPortable.DB;
using NoteDeFraisPortable.Mobile.Utils;
using NoteDeFraisPortable.WebService;

namespace NoteDeFraisPortable.Model
{
    public partial class ViewModel
    {
        /// <summary>
        /// Applies one list of the sync result to the local database, in one database context: a deleted item
        /// is deleted when it is stored, any other item is updated when it is stored and added otherwise. The
        /// screens' changes are queued in actionsToExecuteOnUI. addAction, updateAction (stored item, new item)
        /// and deleteAction run after the item's change. Returns the number of items applied.
        /// </summary>
        private async Task<int> ProcessListSyncChanges<T>(Action<Action> dispatch, string syncToken, IEnumerable<SyncObject<T>> changes, List<Tuple<Action, object>> actionsToExecuteOnUI,
            Sentry.ITransactionTracer currentSyncTransaction = null, Func<T, Task> addAction = null, Func<T, T, Task> updateAction = null, Func<T, Task> deleteAction = null, object uiContext = null)
            where T : class, IWithSyncState
        {
            var items = changes?.Where(change => change?.Item != null).ToList();
            if (items == null || items.Count == 0)
                return 0;

            Logger.Trace($"Sync {typeof(T).Name}: {items.Count} changes (sync token {syncToken})");
            var span = currentSyncTransaction?.StartChild("sync.apply." + typeof(T).Name);
            try
            {
                var storedItems = localDb.GetMultiple(items[0].Item, items.Select(change => change.Item.Id).Distinct().ToList());

                using (var dbContext = localDb.GetNewDbContext())
                {
                    foreach (var change in items)
                    {
                        var item = change.Item;
                        storedItems.TryGetValue(item.Id, out var storedItem);

                        if (change.ChangeType == ChangeType.Delete)
                        {
                            if (storedItem != null)
                            {
                                DeleteDBObject(storedItem, dispatch, dbContext, actionsToExecuteOnUI, uiContext);
                                if (deleteAction != null)
                                    await deleteAction(storedItem);
                            }
                        }
                        else if (storedItem != null)
                        {
                            GetUpdateDBObjectFunction(item, dispatch, dbContext, actionsToExecuteOnUI, false)(dispatch, dbContext, actionsToExecuteOnUI, item);
                            if (updateAction != null)
                                await updateAction(storedItem, item);
                        }
                        else
                        {
                            AddDBObject(item, dispatch, dbContext, actionsToExecuteOnUI, uiContext);
                            if (addAction != null)
                                await addAction(item);
                        }
                    }
                }
            }
            finally
            {
                span?.Finish();
            }

            return items.Count;
        }
    }
}
