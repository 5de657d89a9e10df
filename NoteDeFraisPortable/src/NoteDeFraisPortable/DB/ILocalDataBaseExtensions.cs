/*
 * Extension methods that load synced entities from CommonLocalDataBase when the caller has only a
 * sample object of the wanted type. GetItemGetter picks a single-item loader by testing the
 * sample's runtime type and returns it as a function of Guid; Get applies that function to the
 * sample's own Id. GetMultiple does the same kind of type dispatch for batches, querying ids in
 * chunks and gathering the rows into a dictionary keyed by Id.
 */
using System;
using System.Linq;
using Bratera.Service.Common;
using NoteDeFraisPortable.Model;
using System.Collections.Generic;

namespace NoteDeFraisPortable.DB
{
	public static class ILocalDataBaseExtensions
	{
		/// <summary>
		/// Only the runtime type of obj matters, not its contents; the is tests run in order and
		/// the first match wins, so a type deriving from an earlier entry would get that entry's
		/// loader. Project has no single-item call, so its loader queries a one-id array and takes
		/// the first row or null.
		/// </summary>
		public static Func<Guid, T> GetItemGetter<T>(this CommonLocalDataBase db, T obj) where T : class, IWithSyncState
		{
			if (obj is Invoice) return id => db.GetInvoice(id) as T;
			if (obj is Mission) return id => db.GetMission(id) as T;
			if (obj is Project) return id => db.GetProjects(new[] { id }).FirstOrDefault() as T;
			if (obj is Category) return id => db.GetCategory(id) as T;
			if (obj is PaymentInstrument) return id => db.GetPaymentInstrument(id) as T;
			if (obj is Vehicle) return id => db.GetVehicle(id) as T;
			if (obj is UserProject) return id => db.GetUserProject(id) as T;
			if (obj is Rule) return id => db.GetRule(id) as T;
			if (obj is Contact) return id => db.GetContact(id) as T;
			if (obj is ContactCompany) return id => db.GetContactCompany(id) as T;
			if (obj is CustomField) return id => db.GetCustomField(id) as T;
			if (obj is CustomFieldValue) return id => db.GetCustomFieldValues(id) as T;
			if (obj is Tag) return id => db.GetTag(id) as T;
			if (obj is TagAssignment) return id => db.GetTagAssignment(id) as T;
			if (obj is Transaction) return id => db.GetTransaction(id) as T;
			if (obj is InvoiceTransaction) return id => db.GetInvoiceTransaction(id) as T;
			if (obj is VehicleAssignment) return id => db.GetVehicleAssignment(id) as T;
			if (obj is VirtualCard) return id => db.GetVirtualCard(id) as T;

			throw new ArgumentException(obj.GetType() + "is unknown");
		}

		/// <summary>
		/// Reloads the stored copy of obj by its own Id; the result is null when the loader finds
		/// nothing or its result is not a T.
		/// </summary>
		public static T Get<T>(this CommonLocalDataBase db, T obj) where T : class, IWithSyncState
		{
			Func<Guid, T> r = GetItemGetter(db, obj);
			return r(obj.Id);
		}
		
		/// <summary>
		/// Ids are fetched 50 at a time: 120 ids give Ceiling(120 / 50) = 3 queries of 50, 50 and
		/// 20 ids. An empty list runs no query and returns an empty dictionary; ids with no stored
		/// row are simply absent from it.
		/// </summary>
		public static Dictionary<Guid, T> GetMultiple<T>(this CommonLocalDataBase db, T obj, List<Guid> allIds) where T : class, IWithSyncState
		{
			Dictionary<Guid, T> result = new Dictionary<Guid, T>();

			var chunkSize = 50;
			var iterationsCount = (int)Math.Ceiling((double)allIds.Count / chunkSize);

			// pagination by little chunks
			for (var i = 0; i < iterationsCount; i++)
			{
				var ids = allIds.Skip(i * chunkSize).Take(chunkSize);

				IEnumerable<IWithSyncState> results;

				if (obj is Invoice) results = db.GetInvoices(ids);
				else if (obj is Mission) results = db.GetMissions(ids);			
				else if (obj is Project) results = db.GetProjects(ids);
				else if (obj is Category) results = db.GetCategories(ids);
				else if (obj is PaymentInstrument) results = db.GetPaymentInstruments(ids);
				else if (obj is Vehicle) results = db.GetVehicles(ids);
				else if (obj is UserProject) results = db.GetUserProjects(ids);
				else if (obj is Rule) results = db.GetRules(ids);
				else if (obj is Contact) results = db.GetContacts(ids);
				else if (obj is ContactCompany) results = db.GetContactCompanies(ids);
				else if (obj is CustomField) results = db.GetCustomFields(ids);
				else if (obj is CustomFieldValue) results = db.GetCustomFieldValuesByIds(ids);
				else if (obj is Tag) results = db.GetTagsByIds(ids);
				else if (obj is TagAssignment) results = db.GetTagAssignmentsByIds(ids);
				else if (obj is Transaction) results = db.GetTransactionsByIds(ids);
				else if (obj is InvoiceTransaction) results = db.GetInvoiceTransactionsByIds(ids);
				else if (obj is VehicleAssignment) results = db.GetVehicleAssignmentsByIds(ids);
				else if (obj is VirtualCard) results = db.GetVirtualCardsByIds(ids);
				else if (obj is IkRatesAssignment) results = db.GetIkRateAssignmentsByIds(ids);
				else if (obj is Absence) results = db.GetAbsencesByIds(ids);
				else throw new ArgumentException(obj.GetType() + " is unknown");

				foreach (var item in results)
				{
					// Indexer assignment rather than Add, so an id returned more than once, for
					// example when listed twice in allIds, overwrites instead of throwing.
					result[item.Id] = item as T;
				}
			}

			return result;
		}
	}
}
