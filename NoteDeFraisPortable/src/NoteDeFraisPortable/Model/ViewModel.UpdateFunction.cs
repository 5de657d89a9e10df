/*
 * Writes changed objects to the local database and queues the matching in-memory collection
 * updates. GetUpdateDBObjectFunction picks an updater from the runtime type of a sample object. It
 * can also snapshot the matching in-memory collection into an Id-keyed dictionary, under that
 * collection's lock. It then returns a delegate bound to that updater. Each updater writes the
 * object to localDb at once, then appends an action to actionsToExecuteOnUI; that action later
 * merges the object into the observable collection and removes it again if its SyncState is
 * Delivered. The database write and the collection change therefore happen at different times, and
 * the in-memory collections only catch up with the database once the caller runs the queued
 * actions.
 */
#region usings

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Xamarin.Essentials;
using Xamarin.Forms;
using Task = System.Threading.Tasks.Task;
using Acr.UserDialogs;
using Bratera.Foundations.ExchangeRates;
using Bratera.Foundations.Globalization;
using Bratera.Foundations.ImageToolKit;
using Bratera.Service.Common;
using Newtonsoft.Json.Converters;
using PCLStorage;
#endregion

namespace NoteDeFraisPortable.Model
{
    public partial class ViewModel : BindableObject, IViewModel
    {
        /// <summary>
        /// Returns a delegate whose first three parameters are ignored: dbContext, dispatch and
        /// actionsToExecuteOnUI come from this call instead, and only the last parameter, newObj,
        /// is used. The branch is chosen once, from obj, so the delegate is meant for objects of
        /// that same type. newObj is cast with as, so an object of another type reaches the updater
        /// as null. Example: an Invoice with doBuildCollectionCache true copies ExtendedInvoices
        /// into a dictionary now, and every later call of the delegate reuses that same dictionary,
        /// even if the collection has changed since.
        /// </summary>
        public Action<Action<Action>, ILocalDbContext, List<Tuple<Action, object>>, T> GetUpdateDBObjectFunction<T>(
            T obj, 
            Action<Action> dispatch, 
            ILocalDbContext dbContext, 
            List<Tuple<Action, object>> actionsToExecuteOnUI,
            bool doBuildCollectionCache) 
            where T : class
        {
            // The dirty flag is raised as soon as an updater is built, before any write happens,
            // and it stays raised even if the returned delegate is never invoked.
            isDbDirty = true;
            if (obj is Invoice invoice)
            {
                // Stays null when ExtendedInvoices is null or doBuildCollectionCache is false, in
                // which case the updater receives a null cache.
                IReadOnlyDictionary<Guid, ExtendedInvoice> collectionCache = null;
                if (ExtendedInvoices != null)
                {
                    // The snapshot is taken under the same lock that the queued actions in this
                    // class take around their collections, so ToDictionary does not enumerate the
                    // collection while another holder of that lock changes it. ToDictionary throws
                    // if two items share an Id.
                    lock (ExtendedInvoices)
                    {
                        collectionCache = doBuildCollectionCache ? ExtendedInvoices?.ToDictionary(i => i.Id) : null;
                    }
                }
                // The cache is captured here, so it reflects the collection at build time rather
                // than at the time the delegate runs.
                return (d, c, a, newObj) => UpdateDBObject_Invoice(dbContext, actionsToExecuteOnUI, collectionCache, newObj as Invoice);
            } 
            else if (obj is Mission mission)
            {
                IReadOnlyDictionary<Guid, ExtendedMission> collectionCache = null;
                if (ExtendedMissions != null)
                {
                    lock (ExtendedMissions)
                    {
                        collectionCache = doBuildCollectionCache ? ExtendedMissions?.ToDictionary(m => m.Id) : null;
                    }
                }
                // Mission is the only branch that forwards the dispatch callback to its updater;
                // every other branch drops it.
                return (d, c, a, newObj) => UpdateDBObject_Mission(dispatch, dbContext, actionsToExecuteOnUI, collectionCache, newObj as Mission);
            }
            else if (obj is PaymentInstrument paymentInstrument)
            {
                IReadOnlyDictionary<Guid, PaymentInstrument> collectionCache = null;
                if (PaymentInstruments != null)
                {
                    lock (PaymentInstruments)
                    {
                        collectionCache = doBuildCollectionCache ? PaymentInstruments?.ToDictionary(p => p.Id) : null;
                    }
                }
                return (d, c, a, newObj) => UpdateDBObject_PaymentInstrument(dbContext, actionsToExecuteOnUI, collectionCache, newObj as PaymentInstrument);
            }
            else if (obj is Category category)
            {
                IReadOnlyDictionary<Guid, Category> collectionCache = null;
                if (Categories != null)
                {
                    lock (Categories)
                    {
                        collectionCache = doBuildCollectionCache ? Categories?.ToDictionary(c => c.Id) : null;
                    }
                }
                return (d, c, a, newObj) => UpdateDBObject_Category(dbContext, actionsToExecuteOnUI, collectionCache, newObj as Category);
            }
            else if (obj is Rule rule)
            {
                IReadOnlyDictionary<Guid, Rule> collectionCache = null;
                if (Rules != null)
                {
                    lock (Rules)
                    {
                        collectionCache = doBuildCollectionCache ? Rules?.ToDictionary(i => i.Id) : null;
                    }
                }
                return (d, c, a, newObj) => UpdateDBObject_Rule(dbContext, actionsToExecuteOnUI, collectionCache, newObj as Rule);
            }
            else if (obj is Vehicle vehicle)
            {
                IReadOnlyDictionary<Guid, ExtendedVehicle> collectionCache = null;
                if (ExtendedVehicles != null)
                {
                    lock (ExtendedVehicles)
                    {
                        collectionCache = doBuildCollectionCache ? ExtendedVehicles?.ToDictionary(v => v.Id) : null;
                    }
                }
                return (d, c, a, newObj) => UpdateDBObject_Vehicle(dbContext, actionsToExecuteOnUI, collectionCache, newObj as Vehicle);
            }
            else if (obj is Project project)
            {
                IReadOnlyDictionary<Guid, Project> collectionCache = null;
                // Projects is guarded by a dedicated lock object rather than by the collection
                // itself, so there is no null check before locking. A null Projects simply yields
                // a null cache through the ?. operator.
                lock (_projectsLock)
                {
                    collectionCache = doBuildCollectionCache ? Projects?.ToDictionary(p => p.Id) : null;
                }
                return (d, c, a, newObj) => UpdateDBObject_Project(dbContext, actionsToExecuteOnUI, collectionCache, newObj as Project);
            }
            else if (obj is UserProject userProject)
            {
                IReadOnlyDictionary<Guid, UserProject> collectionCache = null;
                if (UserProjects != null)
                {
                    lock (UserProjects)
                    {
                        collectionCache = doBuildCollectionCache ? UserProjects?.ToDictionary(p => p.Id) : null;
                    }
                }
                return (d, c, a, newObj) => UpdateDBObject_UserProject(dbContext, actionsToExecuteOnUI, collectionCache, newObj as UserProject);
            }
            else if (obj is Contact contact)
            {
                IReadOnlyDictionary<Guid, Contact> collectionCache = null;
                if (Contacts != null)
                {
                    lock (Contacts)
                    {
                        collectionCache = doBuildCollectionCache ? Contacts?.ToDictionary(c => c.Id) : null;
                    }
                }
                return (d, c, a, newObj) => UpdateDBObject_Contact(dbContext, actionsToExecuteOnUI, collectionCache, newObj as Contact);
            }
            else if (obj is ContactCompany contactCompany)
            {
                IReadOnlyDictionary<Guid, ContactCompany> collectionCache = null;
                if (ContactCompanies != null)
                {
                    lock (ContactCompanies)
                    {
                        collectionCache = doBuildCollectionCache ? ContactCompanies?.ToDictionary(c => c.Id) : null;
                    }
                }
                return (d, c, a, newObj) => UpdateDBObject_ContactCompany(dbContext, actionsToExecuteOnUI, collectionCache, newObj as ContactCompany);
            }
            else if (obj is CustomField customField)
            {
                IReadOnlyDictionary<Guid, CustomField> collectionCache = null;
                if (CustomFields != null)
                {
                    lock (CustomFields)
                    {
                        collectionCache = doBuildCollectionCache ? CustomFields?.ToDictionary(c => c.Id) : null;
                    }
                }
                return (d, c, a, newObj) => UpdateDBObject_CustomField(dbContext, actionsToExecuteOnUI, collectionCache, newObj as CustomField);
            }
            else if (obj is CustomFieldValue customFieldValue)
            {
                IReadOnlyDictionary<Guid, CustomFieldValue> collectionCache = null;
                if (CustomFieldsValues != null)
                {
                    lock (CustomFieldsValues)
                    {
                        collectionCache = doBuildCollectionCache ? CustomFieldsValues?.ToDictionary(c => c.Id) : null;
                    }
                }
                return (d, c, a, newObj) => UpdateDBObject_CustomFieldValue(dbContext, actionsToExecuteOnUI, collectionCache, newObj as CustomFieldValue);
            }
            else if (obj is Tag tag)
            {
                IReadOnlyDictionary<Guid, Tag> collectionCache = null;
                if (Tags != null)
                {
                    lock (Tags)
                    {
                        collectionCache = doBuildCollectionCache ? Tags?.ToDictionary(c => c.Id) : null;
                    }
                }
                return (d, c, a, newObj) => UpdateDBObject_Tag(dbContext, actionsToExecuteOnUI, collectionCache, newObj as Tag);
            }
            else if (obj is VehicleAssignment vehicleAssignment)
            {
                IReadOnlyDictionary<Guid, VehicleAssignment> collectionCache = null;
                if (VehicleAssignments != null)
                {
                    lock (VehicleAssignments)
                    {
                        collectionCache = doBuildCollectionCache ? VehicleAssignments?.ToDictionary(c => c.Id) : null;
                    }
                }
                return (d, c, a, newObj) => UpdateDBObject_VehicleAssignment(dbContext, actionsToExecuteOnUI, collectionCache, newObj as VehicleAssignment);
            }
            else if (obj is VirtualCard virtualCard)
            {
                IReadOnlyDictionary<Guid, ExtendedVirtualCard> collectionCache = null;
                if (ExtendedVirtualCards != null)
                {
                    lock (ExtendedVirtualCards)
                    {
                        collectionCache = doBuildCollectionCache ? ExtendedVirtualCards?.ToDictionary(c => c.Id) : null;
                    }
                }
                return (d, c, a, newObj) => UpdateDBObject_VirtualCard(dbContext, actionsToExecuteOnUI, collectionCache, newObj as VirtualCard);
            }
            else if (obj is TagAssignment tagAssignment)
            {
                IReadOnlyDictionary<Guid, TagAssignment> collectionCache = null;
                // As with projects, TagAssignments is guarded by a separate lock object. The
                // queued action of the tag assignment updater takes the same lock when it merges.
                lock (_syncTagAssignmentsLock)
                {
                    collectionCache = doBuildCollectionCache ? TagAssignments?.ToDictionary(c => c.Id) : null;
                }
                return (d, c, a, newObj) => UpdateDBObject_TagAssignment(dbContext, actionsToExecuteOnUI, collectionCache, newObj as TagAssignment);
            }
            else if (obj is Transaction transaction)
            {
                IReadOnlyDictionary<Guid, Transaction> collectionCache = null;
                if (Transactions != null)
                {
                    lock (Transactions)
                    {
                        collectionCache = doBuildCollectionCache ? Transactions?.ToDictionary(c => c.Id) : null;
                    }
                }
                // The Transaction, InvoiceTransaction and Absence updaters take no dbContext, and
                // their localDb calls are made without one.
                return (d, c, a, newObj) => UpdateDBObject_Transaction(actionsToExecuteOnUI, collectionCache, newObj as Transaction);
            }
            else if (obj is InvoiceTransaction invoiceTransaction)
            {
                IReadOnlyDictionary<Guid, InvoiceTransaction> collectionCache = null;
                if (InvoiceTransactions != null)
                {
                    lock (InvoiceTransactions)
                    {
                        collectionCache = doBuildCollectionCache ? InvoiceTransactions?.ToDictionary(c => c.Id) : null;
                    }
                }
                return (d, c, a, newObj) => UpdateDBObject_InvoiceTransaction(actionsToExecuteOnUI, collectionCache, newObj as InvoiceTransaction);
            }
            else if (obj is Absence absence)
            {
                IReadOnlyDictionary<Guid, Absence> collectionCache = null;
                if (Absences != null)
                {
                    lock (Absences)
                    {
                        collectionCache = doBuildCollectionCache ? Absences?.ToDictionary(c => c.Id) : null;
                    }
                }
                return (d, c, a, newObj) => UpdateDBObject_Absence(actionsToExecuteOnUI, collectionCache, newObj as Absence);
            } else
            {
                // Reached for any type with no branch above. Supporting a new synced type
                // therefore needs both a branch here and an updater method below.
                throw new ArgumentException($"{obj.GetType()}is unknown");
            }
        }

        /// <summary>
        /// Writes the row immediately, then queues the collection merge. At run time the queued
        /// action does nothing if InvoiceTransactions is null. Otherwise it holds the collection's
        /// lock across both the merge and the possible removal, so no other holder of that lock
        /// sees the state in between.
        /// </summary>
        void UpdateDBObject_InvoiceTransaction(List<Tuple<Action, object>> actionsToExecuteOnUI, IReadOnlyDictionary<Guid, InvoiceTransaction> collectionCache, InvoiceTransaction newInvoiceTransaction)
        {
            localDb.UpdateInvoiceTransaction(newInvoiceTransaction);
            // The tuple pairs the deferred action with the object it concerns, so whoever drains
            // the list has both.
            actionsToExecuteOnUI.Add(new Tuple<Action, object>(() =>
            {
                if(InvoiceTransactions != null)
                {
                    lock (InvoiceTransactions)
                    {
                        UpdateItemInObservableCollection(InvoiceTransactions, collectionCache, newInvoiceTransaction);

                        // if object is delivered we delete it
                        if(newInvoiceTransaction.SyncState == SyncState.Delivered)
                        {
                            // Removal by Id runs after the merge, so for a Delivered object the
                            // last change applied to the collection is this DeleteFrom call.
                            DeleteFrom<InvoiceTransaction>(InvoiceTransactions, newInvoiceTransaction.Id);
                        }
                    }
                }
            }, newInvoiceTransaction));
        }

        /// <summary>
        /// Same shape as the invoice transaction updater: the write happens now, and the queued
        /// action checks Absences for null and locks it around the merge and the Delivered removal.
        /// </summary>
        void UpdateDBObject_Absence(List<Tuple<Action, object>> actionsToExecuteOnUI, IReadOnlyDictionary<Guid, Absence> collectionCache, Absence newAbsence)
        {
            // localDb is the instance field, not a context passed in, because this updater has no
            // dbContext parameter.
            localDb.UpdateAbsence(newAbsence);
            actionsToExecuteOnUI.Add(new Tuple<Action, object>(() =>
            {
                if(Absences != null)
                {
                    lock (Absences)
                    {
                        UpdateItemInObservableCollection(Absences, collectionCache, newAbsence);
                        
                        // if object is delivered we delete it
                        if(newAbsence.SyncState == SyncState.Delivered)
                        {
                            DeleteFrom<Absence>(Absences, newAbsence.Id);
                        }
                    }
                }
            }, newAbsence));
        }

        /// <summary>
        /// The queued action uses the Transactions property as it is when the action runs. Unlike
        /// the two updaters above, it neither checks the property for null nor locks it.
        /// </summary>
        void UpdateDBObject_Transaction(List<Tuple<Action, object>> actionsToExecuteOnUI, IReadOnlyDictionary<Guid, Transaction> collectionCache, Transaction newTransaction)
        {
            localDb.UpdateTransaction(newTransaction);
            actionsToExecuteOnUI.Add(new Tuple<Action, object>(() =>
            {
                // collectionCache is the snapshot built by GetUpdateDBObjectFunction, or null when
                // no cache was requested.
                UpdateItemInObservableCollection(Transactions, collectionCache, newTransaction);

                // if object is delivered we delete it
                if(newTransaction.SyncState == SyncState.Delivered)
                {
                    DeleteFrom<Transaction>(Transactions, newTransaction.Id);
                }
            }, newTransaction));
        }

        /// <summary>
        /// Passes dbContext through to localDb. The queued action locks _syncTagAssignmentsLock,
        /// the same object used while the cache was built, rather than the collection.
        /// </summary>
        void UpdateDBObject_TagAssignment(ILocalDbContext dbContext, List<Tuple<Action, object>> actionsToExecuteOnUI, IReadOnlyDictionary<Guid, TagAssignment> collectionCache, TagAssignment newTagAssignment)
        {
            // The database write happens on the calling thread, before anything is added to the
            // queue.
            localDb.UpdateTagAssignment(newTagAssignment, dbContext);
            actionsToExecuteOnUI.Add(new Tuple<Action, object>(() =>
            {
                lock (_syncTagAssignmentsLock)
                {
                    UpdateItemInObservableCollection(TagAssignments, collectionCache, newTagAssignment);

                    // if object is delivered we delete it
                    if(newTagAssignment.SyncState == SyncState.Delivered)
                    {
                        DeleteFrom<TagAssignment>(TagAssignments, newTagAssignment.Id);
                    }
                }
            }, newTagAssignment));
        }

        /// <summary>
        /// The collection holds ExtendedVirtualCard wrappers, while the database stores the plain
        /// VirtualCard. The wrapper is therefore built inside the queued action, and the tuple
        /// carries the plain card.
        /// </summary>
        void UpdateDBObject_VirtualCard(ILocalDbContext dbContext, List<Tuple<Action, object>> actionsToExecuteOnUI, IReadOnlyDictionary<Guid, ExtendedVirtualCard> collectionCache, VirtualCard newVirtualCard)
        {
            localDb.UpdateVirtualCard(newVirtualCard, dbContext);
            actionsToExecuteOnUI.Add(new Tuple<Action, object>(() =>
            {
                // Built when the queued action runs, so it uses the Projects list, the
                // localisation context and User as they are at that moment. Example: if Project_Id
                // is null, no search is made and null is passed; if Project_Id has a value that
                // matches no project, FirstOrDefault also yields null.
                var newExtendedVirtualCard = new ExtendedVirtualCard(newVirtualCard, GetLocContextToUse(), User.Id, newVirtualCard.Project_Id.HasValue ? Projects.FirstOrDefault(p => p.Id == newVirtualCard.Project_Id.Value) : null, DecryptFunctionFromLocalDb);
                // The cache is keyed by ExtendedVirtualCard Id, which is the key this merge uses
                // for the wrapper.
                UpdateItemInObservableCollection(ExtendedVirtualCards, collectionCache, newExtendedVirtualCard);

                // if object is delivered we delete it
                if(newVirtualCard.SyncState == SyncState.Delivered)
                {
                    // Removal uses the plain card's Id to find the entry in the wrapper
                    // collection.
                    DeleteFrom<ExtendedVirtualCard>(ExtendedVirtualCards, newVirtualCard.Id);
                }
            }, newVirtualCard));
        }

        /// <summary>
        /// Follows the write-then-queue pattern, with dbContext passed to localDb. The queued
        /// action merges into VehicleAssignments and drops Delivered items, without taking a lock.
        /// </summary>
        void UpdateDBObject_VehicleAssignment(ILocalDbContext dbContext, List<Tuple<Action, object>> actionsToExecuteOnUI, IReadOnlyDictionary<Guid, VehicleAssignment> collectionCache, VehicleAssignment newVehicleAssignment)
        {
            localDb.UpdateVehicleAssignment(newVehicleAssignment, dbContext);
            actionsToExecuteOnUI.Add(new Tuple<Action, object>(() =>
            {
                // The object is merged even when it is Delivered; the removal below runs
                // afterwards in the same action.
                UpdateItemInObservableCollection(VehicleAssignments, collectionCache, newVehicleAssignment);

                // if object is delivered we delete it
                if(newVehicleAssignment.SyncState == SyncState.Delivered)
                {
                    DeleteFrom<VehicleAssignment>(VehicleAssignments, newVehicleAssignment.Id);
                }
            }, newVehicleAssignment));
        }

        /// <summary>
        /// Tag updater: writes with dbContext, then queues a merge into Tags followed by removal of
        /// a Delivered tag.
        /// </summary>
        void UpdateDBObject_Tag(ILocalDbContext dbContext, List<Tuple<Action, object>> actionsToExecuteOnUI, IReadOnlyDictionary<Guid, Tag> collectionCache, Tag newTag)
        {
            localDb.UpdateTag(newTag, dbContext);
            actionsToExecuteOnUI.Add(new Tuple<Action, object>(() =>
            {
                // Tags is read when the action runs, so the action works on whatever list the
                // property holds at that moment.
                UpdateItemInObservableCollection(Tags, collectionCache, newTag);

                // if object is delivered we delete it
                if(newTag.SyncState == SyncState.Delivered)
                {
                    DeleteFrom<Tag>(Tags, newTag.Id);
                }
            }, newTag));
        }

        /// <summary>
        /// Note that the collection property is named CustomFieldsValues; the cache passed in was
        /// built from that same property.
        /// </summary>
        void UpdateDBObject_CustomFieldValue(ILocalDbContext dbContext, List<Tuple<Action, object>> actionsToExecuteOnUI, IReadOnlyDictionary<Guid, CustomFieldValue> collectionCache, CustomFieldValue newCustomFieldValue)
        {
            // The row is written with the supplied dbContext before the merge action is queued, so
            // the database already holds the value when the action runs.
            localDb.UpdateCustomFieldValue(newCustomFieldValue, dbContext);
            actionsToExecuteOnUI.Add(new Tuple<Action, object>(() =>
            {
                UpdateItemInObservableCollection(CustomFieldsValues, collectionCache, newCustomFieldValue);

                // if object is delivered we delete it
                if(newCustomFieldValue.SyncState == SyncState.Delivered)
                {
                    DeleteFrom<CustomFieldValue>(CustomFieldsValues, newCustomFieldValue.Id);
                }
            }, newCustomFieldValue));
        }

        /// <summary>
        /// Custom field updater: the same two steps, an immediate localDb write and a queued merge
        /// into CustomFields that removes the field again if it is Delivered.
        /// </summary>
        void UpdateDBObject_CustomField(ILocalDbContext dbContext, List<Tuple<Action, object>> actionsToExecuteOnUI, IReadOnlyDictionary<Guid, CustomField> collectionCache, CustomField newCustomField)
        {
            localDb.UpdateCustomField(newCustomField, dbContext);
            actionsToExecuteOnUI.Add(new Tuple<Action, object>(() =>
            {
                // Passing a null cache leaves the lookup strategy to
                // UpdateItemInObservableCollection, which receives it unchanged from
                // GetUpdateDBObjectFunction.
                UpdateItemInObservableCollection(CustomFields, collectionCache, newCustomField);

                // if object is delivered we delete it
                if(newCustomField.SyncState == SyncState.Delivered)
                {
                    DeleteFrom<CustomField>(CustomFields, newCustomField.Id);
                }
            }, newCustomField));
        }
    }
}
