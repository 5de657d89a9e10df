using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

using Bratera.Foundations.DotNetExtensions;
using Bratera.Helpers;
using Bratera.Service.Common;
using Bratera.Service.Common.Model.File;
using Bratera.Service.Common.Storage;

using Newtonsoft.Json;

using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.Model.PerDiem;
using NoteDeFraisPortable.Mobile.Utils;
using NoteDeFraisPortable.Storage;

using SQLite.Net;
using SQLite.Net.Interop;

namespace NoteDeFraisPortable
{
    /// <summary>
    /// Wraps one on-device SQLite database plus the receipt image and attached-file folders. Most
    /// methods open their own context from DbContextFactory and dispose it before returning, so
    /// every call is independent unless a caller passes its own context where the signature allows
    /// it.
    /// </summary>
    public class CommonLocalDataBase
    {
        private IFileManager fileManager;

        public Func<ILocalDbContext> DbContextFactory { get; }

        protected SimpleCache invoicesSmallImageCache = new SimpleCache();

        /// <summary>
        /// The table names equal the type names and are used both to build SQL and to check
        /// truncation requests. A new table type must be added here as well as in CreateTables.
        /// </summary>
        public IReadOnlyDictionary<Type, string> TypeToTableName { get; private set; } = new Dictionary<Type, string>()
        {
            { typeof(Invoice), nameof(Invoice) },
            { typeof(Mission), nameof(Mission) },
            { typeof(PaymentInstrument), nameof(PaymentInstrument) },
            { typeof(Category), nameof(Category) },
            { typeof(UserProject), nameof(UserProject) },
            { typeof(Project), nameof(Project) },
            { typeof(Vehicle), nameof(Vehicle) },
            { typeof(Rule), nameof(Rule) },
            { typeof(Contact), nameof(Contact) },
            { typeof(ContactCompany), nameof(ContactCompany) },
            { typeof(CustomField), nameof(CustomField) },
            { typeof(CustomFieldValue), nameof(CustomFieldValue) },
            { typeof(Tag), nameof(Tag) },
            { typeof(TagAssignment), nameof(TagAssignment) },
            { typeof(Transaction), nameof(Transaction) },
            { typeof(InvoiceTransaction), nameof(InvoiceTransaction) },
            { typeof(VehicleAssignment), nameof(VehicleAssignment) },
            { typeof(VirtualCard), nameof(VirtualCard) },
            { typeof(IkRatesAssignment), nameof(IkRatesAssignment) },
            { typeof(Absence), nameof(Absence) }
        };

        /// <summary>
        /// The constructor is protected, so only a derived class creates this store. The database
        /// is created when missing, and the tables are created on every start, so each table type
        /// in CreateTables must tolerate CreateTable being called on an existing table.
        /// </summary>
        protected CommonLocalDataBase(IFileManager fileManager, Func<ILocalDbContext> dbContextFactory)
        {
            this.fileManager = fileManager;
            this.DbContextFactory = dbContextFactory;

            using (var dc = this.GetNewDbContext())
            {
                // The existence check only guards database creation. Table creation below runs
                // every time so that table types added later get their tables on existing installs
                // too.
                if (!dc.DatabaseExists()) dc.CreateDataBase();
                this.CreateTables(dc);
            }
        }
        #region  ILocalDataBase
        /// <summary>
        ///     Prefer usage of a single context for all your SQLite operations.
        /// </summary>
        /// <returns>Returns a new ILocalDbContext created by <see cref="DbContextFactory"/></returns>
        public virtual ILocalDbContext GetNewDbContext()
        {
            return DbContextFactory();
        }

        /// <summary>
        /// Cache function used to avoid image extraction several times.
        /// Key is a guid defined for each image
        /// </summary>
        /// <param name="imageId">Image ID</param>
        public object GetOrAddSmallImageCache(Guid imageId,Func<object> addMethod)
        {
            // The key is the Guid string, e.g. "3f2504e0-4f89-11d3-9a0c-0305e82c3301". addMethod
            // runs only when that key is not yet cached.
            return this.invoicesSmallImageCache.GetOrAdd(imageId.ToString(), addMethod);
        }

        /// <summary>
        ///     Truncate local database tables, based on table names <para/>
        ///     Checked table names are based on <see cref="TypeToTableName"/> values
        /// </summary>
        /// <param name="tableNamesToTruncate">Names of the table names we want to truncate. Must match <see cref="TypeToTableName"/> values</param>
        public void TruncateTablesByName(string[] tableNamesToTruncate)
        {
            using (var dc = this.GetNewDbContext())
            {
                foreach (var tableNameToTruncate in tableNamesToTruncate)
                {
                    // A name is resolved by reverse lookup on the map's values. Unknown names are
                    // logged and skipped, so one bad name does not stop the others.
                    Type type = TypeToTableName
                        .FirstOrDefault(typeName => string.Equals(typeName.Value, tableNameToTruncate)).Key;

                    if (type != null)
                    {
                        dc.Sql.DeleteAll(type);
                    }
                    else
                    {
                        Logger.Trace("Trying to truncate a local database table that either unsupported or does not exist. Table name : " + tableNameToTruncate);
                    }
                }
            }
        }

        /// <summary>
        /// Truncate local database tables based on type.
        /// </summary>
        /// <param name="tableTypesToTruncate">Types of the local database tables that we want to truncate</param>
        public void TruncateTablesByType(IEnumerable<Type> tableTypesToTruncate)
        {
            using (var dc = this.GetNewDbContext())
            {
                foreach (Type tableType in tableTypesToTruncate)
                {
                    dc.Sql.DeleteAll(tableType);
                }
            }
        }

        #region Invoice
        /// <summary>
        ///     Bring all invoices that are either <see cref="InvoiceUseType.Invoice"/> or <see cref="InvoiceUseType.Subscription"/>
        /// </summary>
        /// <returns> A list of invoices that are either <see cref="InvoiceUseType.Invoice"/> or <see cref="InvoiceUseType.Subscription"/> </returns>
        public List<Invoice> GetInvoices()
        {
            using (var dc = this.GetNewDbContext())
            {
                var result = dc.Sql.Query<Invoice>("Select * from Invoice");
                foreach (var invoice in result) SpecifyInvoiceDateKinds(invoice);
                // The null-conditional operators never change the result, because the loop above
                // has already enumerated result.
                return result?.Where(i => i.IsInvoiceUseType() || i.IsSubscriptionUseType())?.ToList();
            }
        }

        /// <summary>
        ///     Bring all invoices that are of <seealso cref="InvoiceUseType.MissionOrder"/>
        /// </summary>
        /// <returns>A list of invoices that are of <seealso cref="InvoiceUseType.MissionOrder"/></returns>
        public List<Invoice> GetMissionOrders()
        {
            using (var dc = this.GetNewDbContext())
            {
                var result = dc.Sql.Query<Invoice>("Select * from Invoice where UseType = ?", InvoiceUseType.MissionOrder);

                foreach (var missionOrder in result) SpecifyInvoiceDateKinds(missionOrder);

                return result;
            }
        }

        /// <summary>
        ///     Bring all invoices that are <see cref="InvoiceUseType.Invoice"/>
        ///     That are attached to the mission of the id in parameter
        /// </summary>
        /// <param name="missionId">Id of the mission we use to select invoices</param>
        public List<Invoice> GetInvoices(Guid missionId)
        {
            using (var dc = this.GetNewDbContext())
            {
                var result = dc.Sql.Query<Invoice>("Select * from Invoice where Mission_Id = ?", missionId);
                foreach (var invoice in result) SpecifyInvoiceDateKinds(invoice);
                return result?.Where(i => i.IsInvoiceUseType())?.ToList();
            }
        }

        public List<Invoice> GetInvoicesByMissionIds(IEnumerable<Guid> missionIds)
        {
            using (var dc = this.GetNewDbContext())
            {
                // The IN list is built by joining Guid strings, e.g. two ids give "IN
                // ('a…','b…')". Guid.ToString only yields hex digits and dashes, so no quoting is
                // needed. An empty sequence gives "IN ('')", which matches no row and returns an
                // empty list. Mission_Id is compared as text, so the stored form must be the same
                // lowercase dashed format that ToString produces.
                var result = dc.Sql.Query<Invoice>("Select * from Invoice where Mission_Id IN ('" + string.Join("','", missionIds.Select(id => id.ToString())) + "')");
                foreach (var invoice in result) SpecifyInvoiceDateKinds(invoice);
                return result;
            }
        }
        public List<Invoice> GetInvoices(IEnumerable<Guid> ids)
        {
            using (var dc = this.GetNewDbContext())
            {
                var result = dc.Sql.Query<Invoice>("Select * from Invoice where Id IN ('" + string.Join("','", ids.Select(id => id.ToString())) + "')");
                foreach (var invoice in result) SpecifyInvoiceDateKinds(invoice);
                return result;
            }
        }

        /// <summary>
        /// Checks if the invoice project has a credit in another invoice as CreditSource
        /// </summary>
        /// <param name="invoiceId">Invoice Id</param>
        /// <returns>true if invoice has at least one credit</returns>
        public bool IsInvoiceHasCredit(Guid invoiceId)
        {
            using (var dc = this.GetNewDbContext())
            {
                var result = dc.Sql.Query<Invoice>("SELECT 1 FROM Invoice WHERE CreditSource_Id = ? LIMIT 1", invoiceId);
                // Only whether a row came back matters. No row mapping is needed, only the count.
                return !result.IsNullOrEmpty();
            }
        }

        /// <summary>
        ///     Bring the only invoice(<see cref="InvoiceUseType.Invoice"/> or <see cref="InvoiceUseType.Subscription"/>) that matches the <paramref name="id"/>
        /// </summary>
        /// <param name="id">Id of the invoice to bring</param>
        public Invoice GetInvoice(Guid id)
        {
            using (var dc = this.GetNewDbContext())
            {
                // Mission orders share the Invoice table, so a matching Id of another use type
                // returns null here.
                var result = dc.Sql.Query<Invoice>("Select * from Invoice where Id = ?", id)?.Where(i => i.IsInvoiceUseType() || i.IsSubscriptionUseType())?.FirstOrDefault();
                SpecifyInvoiceDateKinds(result);
                return result;
            }
        }

        public Invoice GetMissionOrder(Guid id)
        {
            using (var dc = this.GetNewDbContext())
            {
                var result = dc.Sql.Query<Invoice>("Select * from Invoice where Id = ?", id)?.Where(i => i.IsMissionOrderUseType())?.FirstOrDefault();
                SpecifyInvoiceDateKinds(result);
                return result;
            }
        }

        /// <summary>
        ///     Save to database a new <paramref name="invoice"/>
        /// </summary>
        /// <param name="invoice">Invoice object we want to save in database</param>
        public void AddInvoice(Invoice invoice, ILocalDbContext context)
        {
            // Warn : input parameter Invoice must always be filled with full invoice data. 
            // Is is ESSENTIAL to always keep a different and real separation between Invoices, Mission Orders and other Invoices
            // This decision must be kept until potential implementation of a unified synchronisation.
            if (context != null)
            {
                context.Sql.Insert(invoice);
            }
            else
            {
                using (var dc = this.GetNewDbContext())
                {
                    dc.Sql.Insert(invoice);
                }
            }
        }

        /// <summary>
        ///     Save to database an already existing <paramref name="invoice"/>
        /// </summary>
        /// <param name="invoice"><see cref="Invoice"/> object we want to update in database</param>
        public void UpdateInvoice(Invoice invoice, ILocalDbContext context)
        {
            // Warn : input parameter Invoice must always be filled with full invoice data. 
            // Is is ESSENTIAL to always keep a different and real separation between Invoices, Mission Orders and other Invoices
            // This decision must be kept until potential implementation of a unified synchronisation.
            if (context != null)
            {
                context.Sql.Update(invoice);
            }
            else
            {

                using (var dc = this.GetNewDbContext())
                {
                    dc.Sql.Update(invoice);
                }
            }
        }

        /// <summary>
        ///     Delete from database the <paramref name="invoice"/> matching the id specified
        /// </summary>
        /// <param name="invoice"><see cref="Invoice"/> object we want to delete from database</param>
        public void DeleteInvoice(Invoice invoice, ILocalDbContext context)
        {
            if (context != null)
            {
                context.Sql.Delete(invoice);
            }
            else
            {
                using (var dc = this.GetNewDbContext())
                {
                    dc.Sql.Delete(invoice);
                }
            }
        }
        #endregion
        #region Mission
        /// <summary>
        ///     Bring all missions that matches the id in the list <paramref name="ids"/>
        /// </summary>
        /// <param name="ids">List of missions id we want to bring</param>
        public List<Mission> GetMissions(IEnumerable<Guid> ids)
        {
            using (var dc = this.GetNewDbContext())
            {
                // Unlike GetMissions() and GetMission(id), this overload does not filter out
                // MissionType.Advance, so advance missions are returned when their ids are asked
                // for.
                return dc.Sql.Query<Mission>("Select * from Mission where Id IN ('" + string.Join("','", ids.Select(id => id.ToString())) + "')")?.ToList();
            }
        }

        /// <summary>
        ///     Bring all missions in database. <para />
        ///     NOT including missions of type <see cref="MissionType.Advance"/>
        /// </summary>
        /// <returns>A list containing all missions except missions of type <see cref="MissionType.Advance"/></returns>
        public List<Mission> GetMissions()
        {
            using (var dc = this.GetNewDbContext())
            {
                return dc.Sql.Query<Mission>("Select * from Mission")?.Where(mission => mission.MissionType != MissionType.Advance)?.ToList();
            }
        }

        public void GetExtendedVehicles(List<ExtendedInvoice> extendedInvoices, out List<ExtendedVehicle> extendedVehicles, bool hasWorkflowByVehicles)
        {
            extendedVehicles = new List<ExtendedVehicle>();
            var vehicles = this.GetVehicles();
            foreach (var vehicle in vehicles)
            {
                var invoices = extendedInvoices
                    .Where(i => i.Vehicle_Id == vehicle.Id && i.SyncState != SyncState.ToDelete)
                    .ToArray();
                extendedVehicles.Add(new ExtendedVehicle(vehicle, invoices, null, hasWorkflowByVehicles));
            }
        }
        public void GetExtendedMissionOrders(IEnumerable<Category> allCategories, IEnumerable<PaymentInstrument> allPaymentInstruments, IEnumerable<Project> allProjects, out List<ExtendedInvoice> extendedMissionOrders)
        {
            extendedMissionOrders = new List<ExtendedInvoice>();
            var extendedMissions = new List<ExtendedMission>();
            // Missions marked ToDelete are excluded, so mission orders that point to them are
            // dropped in the loop below.
            extendedMissions.AddRange(GetMissions().Where(i => i.SyncState != SyncState.ToDelete).Select(mission => new ExtendedMission(mission, null, null, null, null)));
            // With no missions, extendedMissionOrders is left as an empty list, not null.
            if (extendedMissions.Count == 0) return;


            var missionOrdersFromDb = this.GetMissionOrders();

            var allMissionOrders = missionOrdersFromDb
                .Where(i => i.SyncState != SyncState.ToDelete)
                .ToList();

            var allMissionsInDic = extendedMissions.ToDictionary(m => m.Id, m => m);
            // ToDictionary throws on a duplicate project Id, so allProjects must hold each project
            // once.
            var allProjectsInDic = allProjects.ToDictionary(p => p.Id, p => p);

            extendedMissionOrders = new List<ExtendedInvoice>(allMissionOrders.Count);
            foreach (var missionOrder in allMissionOrders)
            {
                ExtendedMission extendedMission = null;
                Project project = null;
                // A mission order is kept only when its mission is known and its project, if any,
                // is known. Orders whose mission or project is missing are skipped without any
                // notice.
                if (allMissionsInDic.TryGetValue(missionOrder.Mission_Id, out extendedMission) &&
                    (missionOrder.Project_Id == null || allProjectsInDic.TryGetValue(missionOrder.Project_Id.Value, out project)))
                {
                    // CategoryExtraDataStr must hold MissionOrderDetails JSON. If it is null,
                    // DeserializeObject throws. If it is the JSON literal null, the next line
                    // throws a NullReferenceException.
                    var missionOrderDetails = JsonConvert.DeserializeObject<MissionOrderDetails>(missionOrder.CategoryExtraDataStr);
                    extendedMission.MissionOrderDeparture = missionOrderDetails.Departure;
                    extendedMission.MissionOrderDestination = missionOrderDetails.Destination;
                    // When the order has no end date, the end date falls back to the current local
                    // time, so it changes from one call to the next.
                    extendedMission.MissionOrderEndDate = missionOrderDetails.EndDate.HasValue ? missionOrderDetails.EndDate.GetDateWithOffset(missionOrder.DateUtcOffset) : DateTime.Now;
                    // The start date is the invoice date, or the creation date when that is
                    // missing, shifted by the stored UTC offset. Value assumes GetDateWithOffset
                    // returns a value whenever it is given one.
                    extendedMission.StartDate = DateTimeExtension.GetDateWithOffset(missionOrder.DateInvoice ?? missionOrder.DateCreation, missionOrder.DateUtcOffset).Value;

                    var extendedMissionOrder = ExtendedInvoice.GetExtendedMissionOrderFromInvoice(
                        missionOrder,
                        allCategories.FirstOrDefault(c => missionOrder.Category_Id == c.Id),
                        extendedMission,
                        allPaymentInstruments.FirstOrDefault(p => p.Id == missionOrder.PaymentInstrument_Id),
                        project);
                    extendedMissionOrders.Add(extendedMissionOrder);

                    // The extended mission is also changed here, so the same ExtendedMission
                    // instances collect their orders as the loop goes on.
                    ExtendedMission.AddInvoiceToExtendedMission(extendedMissionOrder, extendedMission);
                }
            }
        }
        /// <summary>
        ///     Get all the available <see cref="ExtendedMission"/> with their related <see cref="ExtendedInvoice"/>
        /// </summary>
        /// <param name="allCategories">A list containing all available Categories</param>
        /// <param name="allPaymentInstruments">A list containing all available payment instruments</param>
        /// <param name="allProjects">A list containing all available Projects</param>
        /// <param name="activePerdiemConfig">Perdiem configuration</param>
        /// <param name="model">View model needed to retrieve tags per extended mission</param>
        public async Task<(List<ExtendedMission> extendedMissions, List<ExtendedInvoice> extendedInvoices)> GetExtendedInvoicesAndMissions(IEnumerable<Category> allCategories, IEnumerable<PaymentInstrument> allPaymentInstruments, IEnumerable<Project> allProjects, IPerdiemConfiguration activePerdiemConfig, IViewModel model)
        {
            using (var dc = this.GetNewDbContext())
            {
                var extendedMissions = new List<ExtendedMission>();
                // Only missions not marked ToDelete are wrapped. GetMissions has already removed
                // Advance missions.
                extendedMissions.AddRange(GetMissions().Where(b => b.SyncState != SyncState.ToDelete).Select(mission => new ExtendedMission(mission, null, null)));

                // With no missions there is nothing to attach invoices to, so the database is not
                // read for invoices and both lists come back empty.
                if (extendedMissions.Count == 0)
                {
                    return (extendedMissions, new List<ExtendedInvoice>());
                }

                extendedMissions.ForEach(extendedMission =>
                {
                    var missionTags = model.GetObjectTags(extendedMission.Id, true);
                    if (!missionTags.IsNullOrEmpty())
                    {
                        extendedMission.Tags = missionTags;
                    }
                });

                // GetInvoices already returns only Invoice and Subscription use types, with
                // DateInvoice already marked as UTC. Calling SpecifyInvoiceDateKinds again only
                // sets the same kind a second time.
                var invoicesFromDb = GetInvoices();
                foreach (var invoice in invoicesFromDb)
                {
                    SpecifyInvoiceDateKinds(invoice);
                }
                var allInvoices = invoicesFromDb
                    .Where(f => f.SyncState != SyncState.ToDelete)
                    .ToList();
                
                var allMissionsInDic = extendedMissions.ToDictionary(m => m.Id, m => m);
                Logger.Trace("ViewModel-MissionsDic");
                // allProjects may be null here. Invoices with a Project_Id are then left out,
                // because no project is known.
                var allProjectsInDic = allProjects?.ToDictionary(p => p.Id, p => p);

                var extendedInvoices = new List<ExtendedInvoice>();
                for (int i = 0; i < allInvoices.Count; i++)
                {
                    ExtendedMission extendedMission = null;
                    Project project = null;
                    var invoice = allInvoices[i];
                    // An invoice is included only when its mission is among the non-deleted
                    // missions and its project, if set, is known. Other invoices are left out of
                    // both returned lists.
                    if (allMissionsInDic.TryGetValue(invoice.Mission_Id, out extendedMission) &&
                        (invoice.Project_Id == null ||
                         allProjectsInDic?.TryGetValue(invoice.Project_Id.Value, out project) == true))
                    {
                        var paymentInstrument = allPaymentInstruments.FirstOrDefault(p => p.Id == invoice.PaymentInstrument_Id);
                        // Each invoice awaits a conversion in turn, so the loop time grows with
                        // the number of invoices. The payment instrument's currency may be null
                        // when no instrument matches.
                        var deductedValue = await model.GetConvertedDeductedValues(invoice.DeductedValueFromAdvance, paymentInstrument?.Currency, invoice.GetDateInvoiceOrDateCreation());
                         var extendedInvoice = ExtendedInvoice.GetExtendedInvoiceFromInvoice(
                                    invoice,
                                    allCategories.FirstOrDefault(c => invoice.Category_Id == c.Id),
                                    extendedMission,
                                    paymentInstrument,
                                    project,
                                    activePerdiemConfig,
                                    invoice.DeductedValueFromAdvance,
                                    deductedValue.ConvertedDeductedValue,
                                    deductedValue.ConvertedPrice);
                        var invoiceTags = model.GetObjectTags(extendedInvoice.Id, true);
                        if (!invoiceTags.IsNullOrEmpty())
                        {
                            extendedInvoice.Tags = invoiceTags;
                        }
                        extendedInvoices.Add(extendedInvoice);

                        // Attaching mutates the ExtendedMission that is also in the returned
                        // extendedMissions list, so the missions carry their invoices on return.
                        ExtendedMission.AddInvoiceToExtendedMission(extendedInvoice, extendedMission);
                    }
                    extendedMission = null;
                    project = null;
                }

                return (extendedMissions, extendedInvoices);
            }
        }

        /// <summary>
        /// SQLite gives DateTime values back without a kind. The stored invoice date is taken as
        /// UTC, so the kind is set to Utc without shifting the clock value. DateCreation is left as
        /// it is. A null invoice is ignored, which covers GetInvoice when nothing is found.
        /// </summary>
        private static void SpecifyInvoiceDateKinds(Invoice invoice)
        {
            if (invoice == null)
                return;

            if (invoice.DateInvoice.HasValue)
                invoice.DateInvoice = DateTime.SpecifyKind(invoice.DateInvoice.Value, DateTimeKind.Utc);
        }

        /// <summary>
        ///     Bring the type of mission that matches the id given in parameter
        /// </summary>
        /// <param name="id">Id of the mission we want to bring</param>
        public Mission GetMission(Guid id)
        {
            using (var dc = this.GetNewDbContext())
            {
                return dc.Sql.Query<Mission>("Select * from Mission where Id = ?", id)?.Where(mission => mission.MissionType != MissionType.Advance)?.FirstOrDefault();
            }
        }

        /// <summary>
        ///     Add the <paramref name="mission"/> to database
        /// </summary>
        /// <param name="mission">Mission wa want to save in Mission Database Table</param>
        public void AddMission(Mission mission, IDisposable context)
        {
            using (var dc = this.GetNewDbContext())
            {
                dc.Sql.Insert(mission);
            }
        }

        /// <summary>
        /// Update to database the <paramref name="mission"/> matching the id specified
        /// </summary>
        /// <param name="mission">Mission wa want to update in Mission Database Table</param>
        public void UpdateMission(Mission mission, IDisposable context)
        {
            using (var dc = this.GetNewDbContext())
            {
                dc.Sql.Update(mission);
            }
        }

        /// <summary>
        /// Delete from database the <paramref name="mission"/> matching the id specified
        /// </summary>
        /// <param name="mission">Mission object we want to delete from database</param>
        public void DeleteMission(Mission mission, IDisposable context)
        {
            using (var dc = this.GetNewDbContext())
            {
                dc.Sql.Delete(mission);
            }
        }
        #endregion
        #region RAW QUERIES

        private IDbStatement Prepare(ILocalDbContext dc,string commandText)
        {
            var stmt = dc.SqlitePlatform.SQLiteApi.Prepare2(dc.Sql.Handle, commandText);
            return stmt;
        }

        /// <summary>
        /// Yields rows lazily while the prepared statement stays open. The caller must fully
        /// enumerate or dispose the sequence before the context in dc is disposed, otherwise the
        /// statement is stepped on a closed handle. The finally block finalizes the statement only
        /// when enumeration ends or the enumerator is disposed.
        /// </summary>
        public IEnumerable<T> ExecuteRAWDeferredQuery<T>(ILocalDbContext dc, string commandText, Func<Dictionary<string, int>, IDbStatement, ILocalDbContext, T> objectMapper)
        {
            dc.Sql.TraceListener.WriteLine("Executing RAW Query: {0}", this);
            var stmt = Prepare(dc, commandText);
            var platform = dc.SqlitePlatform;
            try
            {
                var colCount = platform.SQLiteApi.ColumnCount(stmt);
                // Column names map to their index once per statement, so each objectMapper call
                // can read a column by name without asking SQLite again. If two columns share a
                // name, the later index wins.
                var colNameToIndex = new Dictionary<string, int>(colCount);
                for (int i = 0; i < colCount; i++)
                {
                    var name = platform.SQLiteApi.ColumnName16(stmt, i);
                    colNameToIndex[name] = i;
                }

                // Rows are read until Step returns something other than Row. Done and errors both
                // end the loop silently, so a failing query yields fewer rows instead of throwing
                // here.
                while (platform.SQLiteApi.Step(stmt) == Result.Row)
                {
                    // The same stmt is handed to every call. objectMapper must read everything it
                    // needs from the current row before returning, because the next Step moves the
                    // statement on to the following row.
                    yield return objectMapper(colNameToIndex, stmt, dc);
                }
            }
            finally
            {
                platform.SQLiteApi.Finalize(stmt);
            }
        }
        #endregion
        #region Project


        /// <summary>
        /// Returns all projects in DB, uses raw queries to avoid overhead of having to handle the whole object.
        /// </summary>
        /// <returns></returns>
        public List<Project> GetProjects()
        {
            using (var dc = this.GetNewDbContext())
            {
                // The capacity of 8192 is only a preallocation and does not limit how many rows
                // are read. AddRange enumerates the whole deferred query while dc is still open,
                // which the lazy reader requires.
                var projects = new List<Project>(8192);
                projects.AddRange(ExecuteRAWDeferredQuery(dc, "Select * from Project", (cols, stmt, innerDc) =>
                {
                    var project = new Project();
                    project.FillFromSqliteStatement(cols, stmt, innerDc);
                    return project;
                }));

                return projects;
            }
        }

        /// <summary>
        ///     Bring a collection of Projects depending on a list of Ids given in parameter
        /// </summary>
        /// <returns>A collection of Projects in local database</returns>
        public List<Project> GetProjects(IEnumerable<Guid> ids)
        {
            using (var dc = this.GetNewDbContext())
            {
                // ToList forces full enumeration before the using block disposes dc. Returning the
                // deferred sequence directly would step a statement on a disposed context.
                return ExecuteRAWDeferredQuery(dc, "Select * from Project where Id IN ('" + string.Join("','", ids.Select(id => id.ToString())) + "')", (cols, stmt, innerDc) =>
                {
                    var project = new Project();
                    project.FillFromSqliteStatement(cols, stmt, innerDc);
                    return project;
                }).ToList();
            }
        }

        /// <summary>
        ///     Bring a Project depending on the Id given
        /// </summary>
        /// <returns>Null if not found, a Project if found</returns>
        internal Project GetProject(Guid id)
        {
            using (var dc = this.GetNewDbContext())
            {
                return dc.Sql.Query<Project>("Select * from Project where Id = ?", id)?.FirstOrDefault();
            }
        }

        /// <summary>
        /// Add one <seealso cref="Project"/> element
        /// </summary>
        /// <param name="project">Element we want to add</param>
        public void AddProject(Project project, IDisposable context)
        {
            using (var dc = this.GetNewDbContext())
            {
                dc.Sql.Insert(project);
            }
        }

        /// <summary>
        /// Update a <seealso cref="Project"/> element matching the <paramref name="project"/> given.
        /// </summary>
        /// <param name="project">Element we want to update</param>
        public void UpdateProject(Project project, IDisposable context)
        {
            using (var dc = this.GetNewDbContext())
            {
                dc.Sql.Update(project);
            }
        }

        /// <summary>
        /// Delete a <seealso cref="Project"/> element matching the <paramref name="project"/> specified
        /// </summary>
        /// <param name="project">Element we want to delete</param>
        public void DeleteProject(Project project, IDisposable context)
        {
            using (var dc = this.GetNewDbContext())
            {
                dc.Sql.Delete(project);
            }
        }

        #endregion
        #region User Project
        /// <summary>
        ///     Bring a collection of UserProjects depending on a list of Ids given in parameter
        /// </summary>
        /// <returns>A collection of UserProjects in local database</returns>
        public List<UserProject> GetUserProjects(IEnumerable<Guid> ids)
        {
            using (var dc = this.GetNewDbContext())
            {
                return dc.Sql.Query<UserProject>("Select * from UserProject where Id IN ('" + string.Join("','", ids.Select(id => id.ToString())) + "')");
            }
        }

        public List<UserProject> GetUserProjects()
        {
            using (var dc = this.GetNewDbContext())
            {
                return dc.Sql.Query<UserProject>("Select * from UserProject");
            }
        }


        /// <summary>
        ///     Bring a UserProject depending on the Id given
        /// </summary>
        /// <returns>Null if not found, a UserProject if found</returns>
        internal UserProject GetUserProject(Guid id)
        {
            using (var dc = this.GetNewDbContext())
            {
                return dc.Sql.Query<UserProject>("Select * from UserProject where Id = ?", id)?.FirstOrDefault();
            }
        }

        /// <summary>
        ///     Bring a UserProject depending on the ProjectId given
        /// </summary>
        /// <returns>Null if not found, a UserProject if found</returns>
        internal UserProject GetUserProjectByProjectId(Guid projectId)
        {
            using (var dc = this.GetNewDbContext())
            {
                return dc.Sql.Query<UserProject>("Select * from UserProject where Project_Id = ?", projectId)?.FirstOrDefault();
            }
        }

        /// <summary>
        /// Add one <seealso cref="UserProject"/> element
        /// </summary>
        /// <param name="userProject">Element we want to add</param>
        public void AddUserProject(UserProject userProject, IDisposable context)
        {
            using (var dc = this.GetNewDbContext())
            {
                dc.Sql.Insert(userProject);
            }
        }

        /// <summary>
        /// Update a <seealso cref="UserProject"/> element matching the <paramref name="userProject"/> given.
        /// </summary>
        /// <param name="userProject">Element we want to update</param>
        public void UpdateUserProject(UserProject userProject, IDisposable context)
        {
            using (var dc = this.GetNewDbContext())
            {
                dc.Sql.Update(userProject);
            }
        }

        /// <summary>
        /// Delete a <seealso cref="UserProject"/> element matching the <paramref name="userProject"/> specified
        /// </summary>
        /// <param name="userProject">Element we want to delete</param>
        public void DeleteUserProject(UserProject userProject, IDisposable context)
        {
            using (var dc = this.GetNewDbContext())
            {
                dc.Sql.Delete(userProject);
            }
        }

        #endregion
        #region Category
        /// <summary>
        ///     Bring a collection of Categories depending on a list of Ids given in parameter
        /// </summary>
        /// <returns>A collection of Categories in local database</returns>
        public List<Category> GetCategories(IEnumerable<Guid> ids)
        {
            using (var dc = this.GetNewDbContext())
            {
                return dc.Sql.Query<Category>("Select * from Category where Id IN ('" + string.Join("','", ids.Select(id => id.ToString())) + "')");
            }
        }

        /// <summary>
        ///     Bring all Categories from database
        /// </summary>
        /// <returns>A collection of Categories in local database</returns>
        public List<Category> GetCategories()
        {
            using (var dc = this.GetNewDbContext())
            {
                var result = dc.Sql.Query<Category>("Select * from Category");
                return result;
            }
        }

        public bool HasAtLeastOneCategory()
        {
            using (var dc = this.GetNewDbContext())
            {
                return dc.Sql.Query<Category>("Select * from Category LIMIT 1").Count != 0;
            }
        }

            /// <summary>
            ///     Bring a Category depending on the Id given
        /// </summary>
        /// <returns>Null if not found, a Category if found</returns>
        public Category GetCategory(Guid id)
        {
            using (var dc = this.GetNewDbContext())
            {
                return dc.Sql.Query<Category>("Select * from Category where Id = ?", id)?.FirstOrDefault();
            }
        }


        /// <summary>
        /// Add one <seealso cref="Category"/> element
        /// </summary>
        /// <param name="category">Element we want to add</param>
        public void AddCategory(Category category, IDisposable context)
        {
            using (var dc = this.GetNewDbContext())
            {
                dc.Sql.Insert(category);
            }
        }

        /// <summary>
        /// Update a <seealso cref="Category"/> element matching the <paramref name="category"/> given.
        /// </summary>
        /// <param name="category">Element we want to update</param>
        public void UpdateCategory(Category category, IDisposable context)
        {
            using (var dc = this.GetNewDbContext())
            {
                dc.Sql.Update(category);
            }
        }

        /// <summary>
        /// Delete a <seealso cref="Category"/> element matching the <paramref name="category"/> specified
        /// </summary>
        /// <param name="category">Element we want to delete</param>
        public void DeleteCategory(Category category, IDisposable context)
        {
            using (var dc = this.GetNewDbContext())
            {
                dc.Sql.Delete(category);
            }
        }

        #endregion
        #region  Payment Instrument
        /// <summary>
        ///     Bring a collection of PaymentInstruments depending on a list of Ids given in parameter
        /// </summary>
        /// <returns>A collection of PaymentInstruments in local database</returns>
        public List<PaymentInstrument> GetPaymentInstruments(IEnumerable<Guid> ids)
        {
            using (var dc = this.GetNewDbContext())
            {
                return dc.Sql.Query<PaymentInstrument>("Select * from PaymentInstrument where Id IN ('" + string.Join("','", ids.Select(id => id.ToString())) + "')");
            }
        }

        /// <summary>
        ///     Bring all PaymentInstruments from database
        /// </summary>
        /// <returns>A collection of PaymentInstruments in local database</returns>
        public List<PaymentInstrument> GetPaymentInstruments()
        {
            using (var dc = this.GetNewDbContext())
            {
                return dc.Sql.Query<PaymentInstrument>("Select * from PaymentInstrument");
            }
        }

        /// <summary>
        ///     Bring a PaymentInstrument depending on the Id given
        /// </summary>
        /// <returns>Null if not found, a PaymentInstrument if found</returns>
        public PaymentInstrument GetPaymentInstrument(Guid id)
        {
            using (var dc = this.GetNewDbContext())
            {
                return dc.Sql.Query<PaymentInstrument>("Select * from PaymentInstrument where Id = ?", id)?.FirstOrDefault();
            }
        }


        /// <summary>
        /// Add one <seealso cref="PaymentInstrument"/> element
        /// </summary>
        /// <param name="paymentInstrument">Element we want to add</param>
        public void AddPaymentInstrument(PaymentInstrument paymentInstrument, IDisposable context)
        {
            using (var dc = this.GetNewDbContext())
            {
                dc.Sql.Insert(paymentInstrument);
            }
        }

        /// <summary>
        /// Update a <seealso cref="PaymentInstrument"/> element matching the <paramref name="paymentInstrument"/> given.
        /// </summary>
        /// <param name="paymentInstrument">Element we want to update</param>
        public void UpdatePaymentInstrument(PaymentInstrument paymentInstrument, IDisposable context)
        {
            using (var dc = this.GetNewDbContext())
            {
                dc.Sql.Update(paymentInstrument);
            }
        }

        /// <summary>
        /// Delete a <seealso cref="PaymentInstrument"/> element matching the <paramref name="paymentInstrument"/> specified
        /// </summary>
        /// <param name="paymentInstrument">Element we want to delete</param>
        public void DeletePaymentInstrument(PaymentInstrument paymentInstrument, IDisposable context)
        {
            using (var dc = this.GetNewDbContext())
            {
                dc.Sql.Delete(paymentInstrument);
            }
        }

        #endregion
        #region Vehicle
        /// <summary>
        ///     Bring a collection of Vehicles depending on a list of Ids given in parameter
        /// </summary>
        /// <returns>A collection of Vehicles in local database</returns>
        public List<Vehicle> GetVehicles(IEnumerable<Guid> ids)
        {
            using (var dc = this.GetNewDbContext())
            {
                return dc.Sql.Query<Vehicle>("Select * from Vehicle where Id IN ('" + string.Join("','", ids.Select(id => id.ToString())) + "')");
            }
        }

        /// <summary>
        ///     Bring all Vehicles from database
        /// </summary>
        /// <returns>A collection of Vehicles in local database</returns>
        public List<Vehicle> GetVehicles()
        {
            using (var dc = this.GetNewDbContext())
            {
                return dc.Sql.Query<Vehicle>("Select * from Vehicle");
            }
        }

        /// <summary>
        ///     Bring a Vehicle depending on the Id given
        /// </summary>
        /// <returns>Null if not found, a Vehicle if found</returns>
        public Vehicle GetVehicle(Guid id)
        {
            using (var dc = this.GetNewDbContext())
            {
                return dc.Sql.Query<Vehicle>("Select * from Vehicle where Id = ?", id)?.FirstOrDefault();
            }
        }


        /// <summary>
        /// Add one <seealso cref="Vehicle"/> element
        /// </summary>
        /// <param name="vehicle">Element we want to add</param>
        public void AddVehicle(Vehicle vehicle, IDisposable context)
        {
            using (var dc = this.GetNewDbContext())
            {
                dc.Sql.Insert(vehicle);
            }
        }

        /// <summary>
        /// Update a <seealso cref="Vehicle"/> element matching the <paramref name="vehicle"/> given.
        /// </summary>
        /// <param name="vehicle">Element we want to update</param>
        public void UpdateVehicle(Vehicle vehicle, IDisposable context)
        {
            using (var dc = this.GetNewDbContext())
            {
                dc.Sql.Update(vehicle);
            }
        }

        /// <summary>
        /// Delete a <seealso cref="Vehicle"/> element matching the <paramref name="vehicle"/> specified
        /// </summary>
        /// <param name="vehicle">Element we want to delete</param>
        public void DeleteVehicle(Vehicle vehicle, IDisposable context)
        {
            using (var dc = this.GetNewDbContext())
            {
                dc.Sql.Delete(vehicle);
            }
        }

        #endregion

        #region VehicleAssignment

        /// <summary>
        ///     Bring all VehicleAssignments from database
        /// </summary>
        /// <returns>A collection of VehicleAssignments in local database</returns>
        public List<VehicleAssignment> GetVehicleAssignments()
        {
            using (var dc = this.GetNewDbContext())
            {
                return dc.Sql.Query<VehicleAssignment>("Select * from VehicleAssignment");
            }
        }

        /// <summary>
        /// Bring a VehicleAssignment depending on the Id given
        /// </summary>
        /// <param name="id">Guid of the VehicleAssignment to bring</param>
        /// <returns>Null if not found, a VehicleAssignment if found</returns>
        public VehicleAssignment GetVehicleAssignment(Guid id)
        {
            using (var dc = this.GetNewDbContext())
            {
                return dc.Sql.Query<VehicleAssignment>("Select * from VehicleAssignment where Id = ?", id)?.FirstOrDefault();
            }
        }

        /// <summary>
        ///     Bring a List of VehicleAssignment from database : filtered by VehicleAssignmentIds : <paramref name="vehicleAssignmentIds"/>
        /// </summary>
        public List<VehicleAssignment> GetVehicleAssignmentsByIds(IEnumerable<Guid> vehicleAssignmentIds)
        {
            using (var dc = this.GetNewDbContext())
            {
                return dc.Sql.Query<VehicleAssignment>("Select * from VehicleAssignment where Id IN ('" + string.Join("','", vehicleAssignmentIds.Select(VehicleAssignmentId => VehicleAssignmentId.ToString())) + "')");
            }
        }

        /// <summary>
        /// Add one <seealso cref="VehicleAssignment"/> element
        /// </summary>
        /// <param name="vehicleAssignment">Element we want to add</param>
        public void AddVehicleAssignment(VehicleAssignment vehicleAssignment, IDisposable context)
        {
            using (var dc = this.GetNewDbContext())
            {
                dc.Sql.Insert(vehicleAssignment);
            }
        }

        /// <summary>
        /// Update a <seealso cref="VehicleAssignment"/> element matching the <paramref name="vehicleAssignment"/> given.
        /// </summary>
        /// <param name="vehicleAssignment">Element we want to update</param>
        public void UpdateVehicleAssignment(VehicleAssignment vehicleAssignment, IDisposable context)
        {
            using (var dc = this.GetNewDbContext())
            {
                dc.Sql.Update(vehicleAssignment);
            }
        }

        /// <summary>
        /// Delete a <seealso cref="VehicleAssignment"/> element matching the <paramref name="vehicleAssignment"/> specified
        /// </summary>
        /// <param name="vehicleAssignment">Element we want to delete</param>
        public void DeleteVehicleAssignment(VehicleAssignment vehicleAssignment, IDisposable context)
        {
            using (var dc = this.GetNewDbContext())
            {
                dc.Sql.Delete(vehicleAssignment);
            }
        }

        #endregion

        #region VirtualCard

        /// <summary>
        ///     Bring all VirtualCards from database
        /// </summary>
        /// <returns>A collection of VirtualCards in local database</returns>
        public List<VirtualCard> GetVirtualCards()
        {
            using (var dc = this.GetNewDbContext())
            {
                return dc.Sql.Query<VirtualCard>("Select * from VirtualCard");
            }
        }

        /// <summary>
        /// Bring a VirtualCard depending on the Id given
        /// </summary>
        /// <param name="id">Guid of the VirtualCard to bring</param>
        /// <returns>Null if not found, a VirtualCard if found</returns>
        public VirtualCard GetVirtualCard(Guid id)
        {
            using (var dc = this.GetNewDbContext())
            {
                return dc.Sql.Query<VirtualCard>("Select * from VirtualCard where Id = ?", id)?.FirstOrDefault();
            }
        }

        /// <summary>
        /// Get element from database with its id
        /// </summary>
        /// <typeparam name="T">Type of the class we want to have</typeparam>
        /// <param name="id">Guid of the T class we want to get</param>
        /// <returns>Null if not found, a element if found</returns>
        public T GetElementById<T>(Guid id) where T : class, new()
        {
            using (var dc = this.GetNewDbContext())
            {
                // Only types listed in TypeToTableName can be used. Any other T throws
                // KeyNotFoundException.
                return dc.Sql.Query<T>(string.Format(CultureInfo.InvariantCulture, "Select * from {0} where Id = ?", this.TypeToTableName[typeof(T)]), id)?.FirstOrDefault();
            }
        }

        /// <summary>
        ///     Bring a List of VirtualCard from database : filtered by VirtualCardIds : <paramref name="virtualCardIds"/>
        /// </summary>
        public List<VirtualCard> GetVirtualCardsByIds(IEnumerable<Guid> virtualCardIds)
        {
            using (var dc = this.GetNewDbContext())
            {
                return dc.Sql.Query<VirtualCard>("Select * from VirtualCard where Id IN ('" + string.Join("','", virtualCardIds.Select(virtualCardId => virtualCardId.ToString())) + "')");
            }
        }

        /// <summary>
        /// Add one <seealso cref="VirtualCard"/> element
        /// </summary>
        /// <param name="virtualCard">Element we want to add</param>
        public void AddVirtualCard(VirtualCard virtualCard, IDisposable context)
        {
            using (var dc = this.GetNewDbContext())
            {
                dc.Sql.Insert(virtualCard);
            }
        }

        /// <summary>
        /// Update a <seealso cref="VirtualCard"/> element matching the <paramref name="virtualCard"/> given.
        /// </summary>
        /// <param name="virtualCard">Element we want to update</param>
        public void UpdateVirtualCard(VirtualCard virtualCard, IDisposable context)
        {
            using (var dc = this.GetNewDbContext())
            {
                dc.Sql.Update(virtualCard);
            }
        }

        /// <summary>
        /// Delete a <seealso cref="VirtualCard"/> element matching the <paramref name="virtualCard"/> specified
        /// </summary>
        /// <param name="virtualCard">Element we want to delete</param>
        public void DeleteVirtualCard(VirtualCard virtualCard, IDisposable context)
        {
            using (var dc = this.GetNewDbContext())
            {
                dc.Sql.Delete(virtualCard);
            }
        }

        #endregion

        #region Rule

        /// <summary>
        ///     Bring a collection of Rules depending on a list of Ids given in parameter
        /// </summary>
        /// <returns>A collection of Rules in local database</returns>
        public List<Rule> GetRules(IEnumerable<Guid> ids)
        {
            using (var dc = this.GetNewDbContext())
            {
                return dc.Sql.Query<Rule>("Select * from Rule where Id IN ('" + string.Join("','", ids.Select(id => id.ToString())) + "')");
            }
        }

        /// <summary>
        ///     Bring all Rules from database depending on ruleElementType given in parameter
        /// </summary>
        /// <returns>A collection of Rules in local database</returns>
        public List<Rule> GetRules(RuleElementType ruleElementType = RuleElementType.Invoices)
        {
            // The context is disposed before filtering, which is fine because Query returns a
            // materialised list.
            List<Rule> result = null;
            using (var dc = this.GetNewDbContext())
            {
                result = dc.Sql.Query<Rule>("Select * from Rule");
            }

            // The filter runs in memory after every rule is loaded. The context is already
            // disposed at this point, which is fine because the list is fully materialised.
            return result?.Where(r => r.RuleElementType == ruleElementType)?.ToList();
        }

        /// <summary>
        ///     Bring a Rule depending on the Id given
        /// </summary>
        /// <returns>Null if not found, a Rule if found</returns>
        public Rule GetRule(Guid id)
        {
            using (var dc = this.GetNewDbContext())
            {
                // Only invoice-type rules are returned by id, so a rule of another element type
                // gives null even though it exists.
                return dc.Sql.Query<Rule>("Select * from Rule where Id = ?", id)?.Where(i => i.IsInvoiceRuleElementType())?.FirstOrDefault();
            }
        }


        /// <summary>
        /// Add one <seealso cref="Rule"/> element
        /// </summary>
        /// <param name="rule">Element we want to add</param>
        public void AddRule(Rule rule, IDisposable context)
        {
            using (var dc = this.GetNewDbContext())
            {
                dc.Sql.Insert(rule);
            }
        }

        /// <summary>
        /// Update a <seealso cref="Rule"/> element matching the <paramref name="rule"/> given.
        /// </summary>
        /// <param name="rule">Element we want to update</param>
        public void UpdateRule(Rule rule, IDisposable context)
        {
            using (var dc = this.GetNewDbContext())
            {
                dc.Sql.Update(rule);
            }
        }

        /// <summary>
        /// Delete a <seealso cref="Rule"/> element matching the <paramref name="rule"/> specified
        /// </summary>
        /// <param name="rule">Element we want to delete</param>
        public void DeleteRule(Rule rule, IDisposable context)
        {
            using (var dc = this.GetNewDbContext())
            {
                dc.Sql.Delete(rule);
            }
        }
        #endregion
        #region Contact
        /// <summary>
        ///     Bring a collection of Contacts depending on a list of Ids given in parameter
        /// </summary>
        /// <returns>A collection of Contacts in local database</returns>
        public List<Contact> GetContacts(IEnumerable<Guid> ids)
        {
            using (var dc = this.GetNewDbContext())
            {
                return dc.Sql.Query<Contact>("Select * from Contact where Id IN ('" + string.Join("','", ids.Select(id => id.ToString())) + "')");
            }
        }

        /// <summary>
        /// Bring all contacts from the contact DB
        /// </summary>
        /// <param name="shouldTrancateResult">Boolean that indicate if we want to limit the number of elements brought. If true will only bring 50 contacts</param>
        /// <param name="bringSyncableContactsOnly">Should bring contacts that aren't deleted only</param>
        /// <returns>The list of contacts fitting criterias</returns>
        public List<Contact> GetContacts(bool shouldTrancateResult, bool bringSyncableContactsOnly)
        {
            using (var dc = this.GetNewDbContext())
            {
                string extraFilterOnSql = string.Empty;
                // The value 3 is compared as a raw SyncState number in SQL, so it has to stay in
                // line with the enum's numeric values.
                if (bringSyncableContactsOnly)
                    extraFilterOnSql = "WHERE SyncState <> 3 ";

                // The ORDER BY and LIMIT text is appended straight after the optional WHERE, which
                // is why the WHERE text ends with a space. The limit is fixed at 50 rows.
                if (shouldTrancateResult)
                    extraFilterOnSql += $"Order by FirstName, LastName LIMIT {50}";

                return dc.Sql.Query<Contact>("Select * from Contact " + extraFilterOnSql);
            }
        }

        /// <summary>
        /// Bring all contacts from the contact DB
        /// </summary>
        /// <param name="nameFilter">Filter using the first name and / or last name search query sent by user </param>
        /// <param name="currentUserId">Id of the user currently connected to the app</param>
        /// <param name="currentUserMail">Mail of the user currently connected to the app</param>
        /// <returns>The list of contacts fitting criterias</returns>
        public List<Contact> SearchContacts(string nameFilter, Guid currentUserId, string currentUserMail)
        {
            using (var dc = this.GetNewDbContext())
            {
                // The current user is excluded by Id, and only the user's own contacts or shared
                // contacts are kept. The Guid is written into the SQL text; that works because
                // Guid.ToString contains no quote.
                string queryStartAndEnd = $"Select * from Contact WHERE '{currentUserId}' <> Id AND ( '{currentUserId}' = User_Id Or IsShared = 1 )";
                string queryLimit = $" Order by FirstName, LastName LIMIT {50}";
                string queryFilterByCurrentUser = string.Empty;
                string queryFilterByString = string.Empty;
                List<string> ListParameters = new List<string>();

                // Filter by user Mail to not suggest basic login contact as contact
                if (!string.IsNullOrWhiteSpace(currentUserMail))
                {
                    // "Mail IS NULL" keeps contacts without a mail, because "? <> Mail" is NULL
                    // for them and would drop them.
                    queryFilterByCurrentUser = " AND ( Mail IS NULL OR ? <> Mail )";
                    ListParameters.Add(currentUserMail);
                }

                if (!string.IsNullOrWhiteSpace(nameFilter))
                {
                    // Each word adds its own AND clause, so every word must appear in the first or
                    // last name. For example, "ann smi" needs both "ann" and "smi". Each word is
                    // passed twice, once per LIKE placeholder, in the order the placeholders
                    // appear.
                    var wordsToFilterBy = nameFilter.Trim().Split(' ').Where(word => !string.IsNullOrWhiteSpace(word));
                    foreach (var word in wordsToFilterBy)
                    {
                        queryFilterByString += " AND (FirstName LIKE ? OR LastName LIKE ?)";
                        var parameter = "%" + word + "%";
                        ListParameters.AddRange(new List<string>() { parameter, parameter });
                    }
                }
                // The parameters are in placeholder order: the mail first when it is present, then
                // two per word.
                return dc.Sql.Query<Contact>(queryStartAndEnd + queryFilterByCurrentUser + queryFilterByString + queryLimit, ListParameters.ToArray());
            }
        }


        /// <summary>
        /// Bring all contacts from the contact DB filtered by parameters
        /// </summary>
        /// <param name="firstName">string parameter to filter the firstName</param>
        /// <param name="lastName">string parameter to filter the lastName</param>
        /// <param name="mail">string parameter to filter the email</param>
        /// <returns>The list of contacts fitting criterias</returns>
        public List<Contact> GetFiltredContacts(string firstName, string lastName, string mail)
        {
            using (var dc = this.GetNewDbContext())
            {
                string queryStart = "Select * from Contact ";
                string queryLimit = " Order by FirstName, LastName LIMIT " + 50;

                // The mail takes priority. When it is given, the names are ignored, and the match
                // ignores case.
                if (!string.IsNullOrWhiteSpace(mail))
                    return dc.Sql.Query<Contact>(queryStart + " where Mail = ? " + "COLLATE NOCASE" + queryLimit, mail);

                if (!string.IsNullOrWhiteSpace(firstName) && !string.IsNullOrWhiteSpace(lastName))
                    return dc.Sql.Query<Contact>(queryStart + " where FirstName  = ? COLLATE NOCASE And LastName = ? COLLATE NOCASE" + queryLimit, firstName, lastName);

                // With no usable filter, the first 50 contacts by name are returned instead of an
                // empty list.
                return dc.Sql.Query<Contact>(queryStart + queryLimit);
            }
        }

        /// <summary>
        ///     Bring a Contact depending on the Id given
        /// </summary>
        /// <returns>Null if not found, a Contact if found</returns>
        public Contact GetContact(Guid id)
        {
            using (var dc = this.GetNewDbContext())
            {
                return dc.Sql.Query<Contact>("Select * from Contact where Id = ?", id)?.FirstOrDefault();
            }
        }


        /// <summary>
        /// Add one <seealso cref="Contact"/> element
        /// </summary>
        /// <param name="contact">Element we want to add</param>
        public void AddContact(Contact contact, IDisposable context)
        {
            using (var dc = this.GetNewDbContext())
            {
                dc.Sql.Insert(contact);
            }
        }

        /// <summary>
        /// Update a <seealso cref="Contact"/> element matching the <paramref name="contact"/> given.
        /// </summary>
        /// <param name="contact">Element we want to update</param>
        public void UpdateContact(Contact contact, IDisposable context)
        {
            using (var dc = this.GetNewDbContext())
            {
                dc.Sql.Update(contact);
            }
        }

        /// <summary>
        /// Delete a <seealso cref="Contact"/> element matching the <paramref name="contact"/> specified
        /// </summary>
        /// <param name="contact">Element we want to delete</param>
        public void DeleteContact(Contact contact, IDisposable context)
        {
            using (var dc = this.GetNewDbContext())
            {
                dc.Sql.Delete(contact);
            }
        }
        #endregion
        #region ContactCompany
        /// <summary>
        ///     Bring a collection of ContactCompanies depending on a list of Ids given in parameter
        /// </summary>
        /// <returns>A collection of ContactCompanies in local database</returns>
        public List<ContactCompany> GetContactCompanies(IEnumerable<Guid> ids)
        {
            using (var dc = this.GetNewDbContext())
            {
                return dc.Sql.Query<ContactCompany>("Select * from ContactCompany where Id IN ('" + string.Join("','", ids.Select(id => id.ToString())) + "')");
            }
        }

        /// <summary>
        /// Bring all contacts companies from the Local Contact Company DB
        /// </summary>
        /// <param name="shouldTrancateResult">Boolean that indicate if we want to limit the number of elements brought. If true will only bring 50 contacts</param>
        /// <param name="bringSyncableContactsOnly">Should bring contacts that aren't deleted only</param>
        /// <returns>The list of contactsCompanies fitting criterias</returns>
        public List<ContactCompany> GetContactCompanies(bool shouldTrancateResult, bool bringSyncableContactsOnly)
        {
            using (var dc = this.GetNewDbContext())
            {
                string extraFilterOnSql = string.Empty;
                if (bringSyncableContactsOnly)
                    extraFilterOnSql = "WHERE SyncState <> 3 ";

                if (shouldTrancateResult)
                    extraFilterOnSql += $"Order by Name LIMIT {50}";

                return dc.Sql.Query<ContactCompany>("Select * from ContactCompany " + extraFilterOnSql);
            }
        }

        /// <summary>
        ///     Bring a ContactCompany depending on the Id given
        /// </summary>
        /// <returns>Null if not found, a ContactCompany if found</returns>
        public ContactCompany GetContactCompany(Guid id)
        {
            using (var dc = this.GetNewDbContext())
            {
                return dc.Sql.Query<ContactCompany>("Select * from ContactCompany where Id = ?", id)?.FirstOrDefault();
            }
        }

        public ContactCompany GetContactCompany(string name)
        {
            using (var dc = this.GetNewDbContext())
            {
                return dc.Sql.Query<ContactCompany>("Select * from ContactCompany where Name = ? COLLATE NOCASE", name)?.FirstOrDefault();
            }
        }


        /// <summary>
        /// Add one <seealso cref="ContactCompany"/> element
        /// </summary>
        /// <param name="contactCompany">Element we want to add</param>
        public void AddContactCompany(ContactCompany contactCompany, IDisposable context)
        {
            using (var dc = this.GetNewDbContext())
            {
                dc.Sql.Insert(contactCompany);
            }
        }

        /// <summary>
        /// Update a <seealso cref="ContactCompany"/> element matching the <paramref name="contactCompany"/> given.
        /// </summary>
        /// <param name="contactCompany">Element we want to update</param>
        public void UpdateContactCompany(ContactCompany contactCompany, IDisposable context)
        {
            using (var dc = this.GetNewDbContext())
            {
                dc.Sql.Update(contactCompany);
            }
        }

        /// <summary>
        /// Delete a <seealso cref="ContactCompany"/> element matching the <paramref name="contactCompany"/> specified
        /// </summary>
        /// <param name="contactCompany">Element we want to delete</param>
        public void DeleteContactCompany(ContactCompany contactCompany, IDisposable context)
        {
            using (var dc = this.GetNewDbContext())
            {
                dc.Sql.Delete(contactCompany);
            }
        }
        #endregion

        #region CustomField
        /// <summary>
        ///     Bring a collection of CustomFields depending on a list of Ids given in parameter
        /// </summary>
        /// <returns>A collection of CustomFields in local database</returns>
        public List<CustomField> GetCustomFields(IEnumerable<Guid> ids)
        {
            using (var dc = this.GetNewDbContext())
            {
                return dc.Sql.Query<CustomField>("Select * from CustomField where Id IN ('" + string.Join("','", ids.Select(id => id.ToString())) + "')");
            }
        }

        /// <summary>
        ///     Bring all CustomFields from database
        /// </summary>
        /// <returns>A collection of CustomFields in local database</returns>
        public List<CustomField> GetCustomFields()
        {
            using (var dc = this.GetNewDbContext())
            {
                return dc.Sql.Query<CustomField>("Select * from CustomField");
            }
        }

        /// <summary>
        ///     Bring a CustomField depending on the Id given
        /// </summary>
        /// <returns>Null if not found, a CustomField if found</returns>
        public CustomField GetCustomField(Guid id)
        {
            using (var dc = this.GetNewDbContext())
            {
                return dc.Sql.Query<CustomField>("Select * from CustomField where Id = ?", id)?.FirstOrDefault();
            }
        }


        /// <summary>
        /// Add one <seealso cref="CustomField"/> element
        /// </summary>
        /// <param name="customField">Element we want to add</param>
        public void AddCustomField(CustomField customField, IDisposable context)
        {
            using (var dc = this.GetNewDbContext())
            {
                dc.Sql.Insert(customField);
            }
        }

        /// <summary>
        /// Update a <seealso cref="CustomField"/> element matching the <paramref name="customField"/> given.
        /// </summary>
        /// <param name="customField">Element we want to update</param>
        public void UpdateCustomField(CustomField customField, IDisposable context)
        {
            using (var dc = this.GetNewDbContext())
            {
                dc.Sql.Update(customField);
            }
        }

        /// <summary>
        /// Delete a <seealso cref="CustomField"/> element matching the <paramref name="customField"/> specified
        /// </summary>
        /// <param name="customField">Element we want to delete</param>
        public void DeleteCustomField(CustomField customField, IDisposable context)
        {
            using (var dc = this.GetNewDbContext())
            {
                dc.Sql.Delete(customField);
            }
        }
        #endregion
        #region CustomFieldValue
        /// <summary>
        ///     Bring all CustomFieldValues from database
        /// </summary>
        /// <returns>A collection of CustomFieldValues in local database</returns>
        public List<CustomFieldValue> GetCustomFieldValues()
        {
            using (var dc = this.GetNewDbContext())
            {
                return dc.Sql.Query<CustomFieldValue>("Select * from CustomFieldValue");
            }
        }

        /// <summary>
        ///     Bring a collection of CustomFieldValues depending on a filter (customFieldIds)
        /// </summary>
        /// <param name="customFieldIds">List of a CustomFieldId to filter</param>
        /// <returns>A collection of CustomFieldValues in local database</returns>
        public List<CustomFieldValue> GetCustomFieldValuesByCustomFieldIds(IEnumerable<Guid> customFieldIds)
        {
            using (var dc = this.GetNewDbContext())
            {
                return dc.Sql.Query<CustomFieldValue>("Select * from CustomFieldValue where CustomField_Id IN ('" + string.Join("','", customFieldIds.Select(customFieldId => customFieldId.ToString())) + "')");
            }
        }

        /// <summary>
        ///     Bring a collection of CustomFieldValues depending on a filter (customFieldValueIds)
        /// </summary>
        /// <param name="customFieldValueIds">List of a CustomFieldValue Id to filter</param>
        /// <returns>A collection of CustomFieldValues in local database</returns>
        public List<CustomFieldValue> GetCustomFieldValuesByIds(IEnumerable<Guid> customFieldValueIds)
        {
            using (var dc = this.GetNewDbContext())
            {
                return dc.Sql.Query<CustomFieldValue>("Select * from CustomFieldValue where Id IN ('" + string.Join("','", customFieldValueIds.Select(customFieldValueId => customFieldValueId.ToString())) + "')");
            }
        }
        

        /// <summary>
        ///     Bring a CustomFieldValue depending on the Id given
        /// </summary>
        /// <param name="id">Id of the CustomFieldValue we want to bring</param>
        /// <returns>Null if not found, a CustomFieldValue if found</returns>
        public CustomFieldValue GetCustomFieldValues(Guid id)
        {
            using (var dc = this.GetNewDbContext())
            {
                return dc.Sql.Query<CustomFieldValue>("Select * from CustomFieldValue where Id = ?", id)?.FirstOrDefault();
            }
        }


        /// <summary>
        /// Add one <seealso cref="CustomFieldValue"/> element
        /// </summary>
        /// <param name="customFieldValue">Element we want to add</param>
        public void AddCustomFieldValue(CustomFieldValue customFieldValue, IDisposable context)
        {
            using (var dc = this.GetNewDbContext())
            {
                dc.Sql.Insert(customFieldValue);
            }
        }

        /// <summary>
        /// Update a <seealso cref="CustomFieldValue"/> element matching the <paramref name="customFieldValue"/> given.
        /// </summary>
        /// <param name="customFieldValue">Element we want to update</param>
        public void UpdateCustomFieldValue(CustomFieldValue customFieldValue, IDisposable context)
        {
            using (var dc = this.GetNewDbContext())
            {
                dc.Sql.Update(customFieldValue);
            }
        }

        /// <summary>
        /// Delete a <seealso cref="CustomFieldValue"/> element matching the <paramref name="customFieldValue"/> specified
        /// </summary>
        /// <param name="customFieldValue">Element we want to delete</param>
        public void DeleteCustomFieldValue(CustomFieldValue customFieldValue, IDisposable context)
        {
            using (var dc = this.GetNewDbContext())
            {
                dc.Sql.Delete(customFieldValue);
            }
        }
        #endregion

        #region Tag
        /// <summary>
        ///     Bring all <seealso cref="Tag"/> from database
        /// </summary>
        public List<Tag> GetTags()
        {
            using (var dc = this.GetNewDbContext())
            {
                return dc.Sql.Query<Tag>("Select * from Tag");
            }
        }

        /// <summary>
        ///     Bring a Tag depending on the Id given
        /// </summary>
        /// <param name="id">Guid of the Tag to bring</param>
        /// <returns>Null if not found, a Tag if found</returns>
        public Tag GetTag(Guid id)
        {
            using (var dc = this.GetNewDbContext())
            {
                return dc.Sql.Query<Tag>("Select * from Tag where Id = ?", id)?.FirstOrDefault();
            }
        }

        /// <summary>
        ///     Bring a List of Tag from database : filtered by TagIds : <paramref name="tagsIds"/>
        /// </summary>
        public List<Tag> GetTagsByIds(IEnumerable<Guid> tagsIds)
        {
            using (var dc = this.GetNewDbContext())
            {
                return dc.Sql.Query<Tag>("Select * from Tag where Id IN ('" + string.Join("','", tagsIds.Select(tagId => tagId.ToString())) + "')");
            }
        }

        /// <summary>
        /// Add one <seealso cref="Tag"/> element
        /// </summary>
        /// <param name="tag">Element we want to add</param>
        public void AddTag(Tag tag, IDisposable context)
        {
            using (var dc = this.GetNewDbContext())
            {
                dc.Sql.Insert(tag);
            }
        }

        /// <summary>
        /// Update a <seealso cref="Tag"/> element matching the <paramref name="tag"/> given.
        /// </summary>
        /// <param name="tag">Element we want to update</param>
        public void UpdateTag(Tag tag, IDisposable context)
        {
            using (var dc = this.GetNewDbContext())
            {
                dc.Sql.Update(tag);
            }
        }

        /// <summary>
        /// Delete a <seealso cref="Tag"/> element matching the <paramref name="tag"/> specified
        /// </summary>
        /// <param name="tag">Element we want to delete</param>
        public void DeleteTag(Tag tag, IDisposable context)
        {
            using (var dc = this.GetNewDbContext())
            {
                dc.Sql.Delete(tag);
            }
        }
        #endregion

        #region TagAssignment
        /// <summary>
        ///     Bring all TagAssignment from database
        /// </summary>
        public List<TagAssignment> GetTagAssignments()
        {
            using (var dc = this.GetNewDbContext())
            {
                // Like GetProjects, the list is filled inside the using block so the lazy raw
                // reader finishes before the context closes. 8192 is only an initial capacity.
                var tagAssignment = new List<TagAssignment>(8192);
                tagAssignment.AddRange(ExecuteRAWDeferredQuery(dc, "Select * from TagAssignment", (cols, stmt, innerDc) =>
                {
                    var ta = new TagAssignment();
                    ta.FillFromSqliteStatement(cols, stmt, innerDc);
                    return ta;
                }));
                return tagAssignment;
            }
        }

        /// <summary>
        ///     Bring one TagAssignment with filtered with Id <paramref name="id"/> given in parameter
        /// </summary>
        public TagAssignment GetTagAssignment(Guid id)
        {
            using (var dc = this.GetNewDbContext())
            {
                return dc.Sql.Query<TagAssignment>("Select * from TagAssignment where Id = ?", id)?.FirstOrDefault();
            }
        }

        /// <summary>
        ///     Bring a List of TagAssignment from database : filtered by TagAssignmentIds : <paramref name="tagAssignmentIds"/>
        /// </summary>
        public List<TagAssignment> GetTagAssignmentsByIds(IEnumerable<Guid> tagAssignmentIds)
        {
            using (var dc = this.GetNewDbContext())
            {
                return dc.Sql.Query<TagAssignment>("Select * from TagAssignment where Id IN ('" + string.Join("','", tagAssignmentIds.Select(tagId => tagId.ToString())) + "')");
            }
        }

        /// <summary>
        ///     Bring a List of TagAssignment from database : filtered by element Ids : <paramref name="elementIds"/>
        /// </summary>
        public List<TagAssignment> GetTagAssignmentsByElementIds(IEnumerable<Guid> elementIds)
        {
            using (var dc = this.GetNewDbContext())
            {
                return dc.Sql.Query<TagAssignment>("Select * from TagAssignment where Element_Id IN ('" + string.Join("','", elementIds.Select(elementId => elementId.ToString())) + "')");
            }
        }

        /// <summary>
        /// Add one <seealso cref="TagAssignment"/> element
        /// </summary>
        /// <param name="tagAssignment">Element we want to add</param>
        public void AddTagAssignment(TagAssignment tagAssignment, IDisposable context)
        {
            using (var dc = this.GetNewDbContext())
            {
                dc.Sql.Insert(tagAssignment);
            }
        }

        /// <summary>
        /// Update a <seealso cref="TagAssignment"/> element matching the <paramref name="tagAssignment"/> given.
        /// </summary>
        /// <param name="tagAssignment">Element we want to update</param>
        public void UpdateTagAssignment(TagAssignment tagAssignment, IDisposable context)
        {
            using (var dc = this.GetNewDbContext())
            {
                dc.Sql.Update(tagAssignment);
            }
        }

        /// <summary>
        /// Delete a <seealso cref="TagAssignment"/> element matching the <paramref name="tagAssignment"/> specified
        /// </summary>
        /// <param name="tagAssignment">Element we want to delete</param>
        public void DeleteTagAssignment(TagAssignment tagAssignment, IDisposable context)
        {
            using (var dc = this.GetNewDbContext())
            {
                dc.Sql.Delete(tagAssignment);
            }
        }
        #endregion
        #region IKRatesAssignments

        /// <summary>
        /// Delete a <seealso cref="IkRatesAssignment"/> element matching the <paramref name="ikRateAssignment"/> specified
        /// </summary>
        /// <param name="ikRateAssignment">Element we want to delete</param>
        public void DeleteIKRateAssignment(IkRatesAssignment ikRateAssignment)
        {
            using (var dc = this.GetNewDbContext())
            {
                dc.Sql.Delete(ikRateAssignment);
            }
        }
        #endregion
        #region Transaction

        /// <summary>
        /// Bring the only transaction that matches the <paramref name="id"/>
        /// </summary>
        /// <param name="id">Id of the transaction to bring</param>
        public Transaction GetTransaction(Guid id)
        {
            using (var dc = this.GetNewDbContext())
            {
                // Transaction is an SQL keyword, so the table name is bracketed in every query
                // here.
                return dc.Sql.Query<Transaction>(
                    "Select * from [Transaction] where Id = ?", id)?.FirstOrDefault();
            }
        }

        /// <summary>
        ///     Bring all transactions that matches the id in the list <paramref name="transactionsIds"/>
        /// </summary>
        /// <param name="transactionsIds">List of transactions id we want to bring</param>
        internal List<Transaction> GetTransactionsByIds(IEnumerable<Guid> transactionsIds)
        {
            using (var dc = this.GetNewDbContext())
            {
                return dc.Sql.Query<Transaction>("Select * from [Transaction] where Id IN ('" + string.Join("','", transactionsIds.Select(t => t.ToString())) + "')");
            }
        }

        internal List<Transaction> GetTransactions()
        {
            using (var dc = this.GetNewDbContext())
            {
                return dc.Sql.Query<Transaction>("Select * from [Transaction]");
            }
        }

        internal void AddTransaction(Transaction transaction)
        {
            using (var dc = this.GetNewDbContext())
            {
                dc.Sql.Insert(transaction);
            }
        }

        internal void UpdateTransaction(Transaction transactionToUpdate)
        {
            using (var dc = this.GetNewDbContext())
            {
                dc.Sql.Update(transactionToUpdate);
            }
        }

        internal void DeleteTransaction(Transaction transaction)
        {
            using (var dc = this.GetNewDbContext())
            {
                dc.Sql.Delete(transaction);
            }
        }
        #endregion
        #region InvoiceTransaction

        /// <summary>
        /// Bring the only invoiceTransaction that matches the <paramref name="id"/>
        /// </summary>
        /// <param name="id">Id of the invoiceTransaction to bring</param>
        public InvoiceTransaction GetInvoiceTransaction(Guid id)
        {
            using (var dc = this.GetNewDbContext())
            {
                return dc.Sql.Query<InvoiceTransaction>(
                    "Select * from InvoiceTransaction where Id = ?", id)?.FirstOrDefault();
            }
        }

        /// <summary>
        /// Bring the only invoiceTransaction that matches the transaction ID <paramref name="transactionId"/>
        /// </summary>
        /// <param name="transactionId">Transaction Id of the invoiceTransaction to bring</param>
        public InvoiceTransaction GetInvoiceTransactionByTransactionId(Guid transactionId)
        {
            using (var dc = this.GetNewDbContext())
            {
                return dc.Sql.Query<InvoiceTransaction>(
                    "Select * from InvoiceTransaction where Transaction_Id= ?", transactionId)?.FirstOrDefault();
            }
        }


        /// <summary>
        /// Bring list of InvoiceTransactions that matches the ids in the param <paramref name="invoiceTransactionsIds"/>
        /// </summary>
        /// <param name="invoiceTransactionsIds">List of invoiceTransactions ids we want to bring</param>
        internal List<InvoiceTransaction> GetInvoiceTransactionsByIds(IEnumerable<Guid> invoiceTransactionsIds)
        {
            using (var dc = this.GetNewDbContext())
            {
                return dc.Sql.Query<InvoiceTransaction>("Select * from InvoiceTransaction where Id IN ('" + string.Join("','", invoiceTransactionsIds.Select(invTransactionId => invTransactionId.ToString())) + "')");
            }
        }

        internal List<InvoiceTransaction> GetInvoiceTransactions()
        {
            using (var dc = this.GetNewDbContext())
            {
                return dc.Sql.Query<InvoiceTransaction>("Select * from InvoiceTransaction");
            }
        }

        internal void AddInvoiceTransaction(InvoiceTransaction invoiceTransaction)
        {
            using (var dc = this.GetNewDbContext())
            {
                dc.Sql.Insert(invoiceTransaction);
            }
        }

        internal void UpdateInvoiceTransaction(InvoiceTransaction invoiceTransactionToUpdate)
        {
            using (var dc = this.GetNewDbContext())
            {
                dc.Sql.Update(invoiceTransactionToUpdate);
            }
        }

        internal void DeleteInvoiceTransaction(InvoiceTransaction invoiceTransaction)
        {
            using (var dc = this.GetNewDbContext())
            {
                dc.Sql.Delete(invoiceTransaction);
            }
        }

        #endregion        

        #region Absence

        /// <summary>
        ///     Bring a collection of Absences depending on a list of Ids given in parameter
        /// </summary>
        internal List<Absence> GetAbsencesByIds(IEnumerable<Guid> absencesIds)
        {
            using (var dc = this.GetNewDbContext())
            {
                return dc.Sql.Query<Absence>("Select * from Absence where Id IN ('" + string.Join("','", absencesIds.Select(id => id.ToString())) + "')");
            }
        }

        /// <summary>
        /// Bring the only Absence that matches the <paramref name="id"/>
        /// </summary>
        /// <param name="id">Id of the Absence to bring</param>
        public Absence GetAbsence(Guid id)
        {
            using (var dc = this.GetNewDbContext())
            {
                return dc.Sql.Query<Absence>(
                    "Select * from Absence where Id = ?", id)?.FirstOrDefault();
            }
        }

        internal List<Absence> GetAbsences()
        {
            using (var dc = this.GetNewDbContext())
            {
                return dc.Sql.Query<Absence>("Select * from Absence");
            }
        }

        internal void AddAbsence(Absence absence)
        {
            using (var dc = this.GetNewDbContext())
            {
                dc.Sql.Insert(absence);
            }
        }

        internal void UpdateAbsence(Absence absenceToUpdate)
        {
            using (var dc = this.GetNewDbContext())
            {
                dc.Sql.Update(absenceToUpdate);
            }
        }

        internal void DeleteAbsence(Absence absence)
        {
            using (var dc = this.GetNewDbContext())
            {
                dc.Sql.Delete(absence);
            }
        }
        #endregion

        internal void DeleteContactCompany(ContactCompany contactCompany)
        {
            using (var dc = this.GetNewDbContext())
            {
                dc.Sql.Delete(contactCompany);
            }
        }
        #endregion

        #region Local Database

        /// <summary>
        ///  Delete database and create data base a new
        /// </summary>
        public void DeleteDataBaseAndRecreate()
        {
            Logger.Trace(nameof(DeleteDataBaseAndRecreate));
            // Deleting runs before creating and each step uses its own context, so the new
            // database does not reuse the context that held the old file.
            DeleteDatabase();
            CreateDatabase();
        }

        public void CreateDatabase()
        {
            using (var dc = this.GetNewDbContext())
            {
                dc.CreateDataBase();
                CreateTables(dc);
            }
        }

        /// <summary>
        /// Every table type here must also appear in TypeToTableName, or GetElementById and
        /// TruncateTablesByName cannot reach it.
        /// </summary>
        private void CreateTables(ILocalDbContext dc)
        {
            dc.Sql.CreateTable<Invoice>();
            dc.Sql.CreateTable<Mission>();
            dc.Sql.CreateTable<PaymentInstrument>();
            dc.Sql.CreateTable<Category>();
            dc.Sql.CreateTable<UserProject>();
            dc.Sql.CreateTable<Project>();
            dc.Sql.CreateTable<Vehicle>();
            dc.Sql.CreateTable<Rule>();
            dc.Sql.CreateTable<Contact>();
            dc.Sql.CreateTable<ContactCompany>();
            dc.Sql.CreateTable<CustomField>();
            dc.Sql.CreateTable<CustomFieldValue>();
            dc.Sql.CreateTable<Tag>();
            dc.Sql.CreateTable<TagAssignment>();
            dc.Sql.CreateTable<Transaction>();
            dc.Sql.CreateTable<InvoiceTransaction>();
            dc.Sql.CreateTable<VehicleAssignment>();
            dc.Sql.CreateTable<VirtualCard>();
            dc.Sql.CreateTable<IkRatesAssignment>();
            dc.Sql.CreateTable<Absence>();
        }

        public void DeleteDatabase()
        {
            using (var dc = this.GetNewDbContext())
            {
                dc.DeleteDataBase();
            }
        }


        #endregion
        #region Bratera Kernel

        /// <summary>
        /// Add to the cache an image
        /// </summary>
        /// <param name="imageId">Name of the image</param>
        /// <param name="imageStream">Stream of the image to copy trought all local function</param>
        /// <returns>Return true if the save image has been done</returns>
        public virtual async Task<bool> AddImage(Guid imageId, Stream imageStream)
        {
            var fileName = imageId.ToString();
            // The stream is rewound so a stream that was already read is still copied in full. It
            // must therefore be seekable.
            imageStream.Seek(0, SeekOrigin.Begin);

            var imageAdded = false;

            // A newer image is being added so we already remove the previous image from cache
            // so no risk that we return wrong file to users
            this.invoicesSmallImageCache.Remove(fileName);
            using (var lockedFile = await new LockWriterFileStream(fileManager.CreateFileAndGetStreamAsync("Factures", fileName, FileAccess.ReadWrite, CollisionOptions.OverwriteFile, CollisionOptions.FailIfExists), fileName).LoadStream())
            {
                // A null stream means the locked file could not be opened. False is returned and
                // nothing is written, although the cache entry has already been removed.
                if (lockedFile.Stream != null)
                {
                    await imageStream.CopyToAsync(lockedFile.Stream);
                    imageAdded = true;
                }
                else
                {
                    imageAdded = false;
                }
            }
            return imageAdded;
        }

        /// <summary>
        ///     The method is used to check if the export file has succesfully been downloaded to the temporary path
        /// </summary>
        /// <param name="fileName">Name of the file to check</param>
        public virtual async Task<bool> CheckDownloadedFileExists(string fileName)
        {
            return await fileManager.CheckFileExistsAsync("BrateraDownloads", fileName);
        }

        /// <summary>
        /// Add to the cache an image
        /// </summary>
        /// <param name="invoiceId">InvoiceId, needed to make a folder for the invoice</param>
        /// <param name="fileName">Name of the image</param>
        /// <param name="imageStream">Stream of the image to copy trought all local function</param>
        /// <returns></returns>
        public virtual async Task AddInvoiceAttachedFile(Guid invoiceId, string fileName, Stream imageStream)
        {
            imageStream.Seek(0, SeekOrigin.Begin);

            // Each invoice gets its own subfolder named by its Guid, so files with the same name
            // on different invoices do not collide.
            string folderName = Path.Combine("Attached Files", invoiceId.ToString());

            using (Stream st = await fileManager.CreateFileAndGetStreamAsync(folderName, fileName, FileAccess.ReadWrite, CollisionOptions.OpenOrCreate, CollisionOptions.OverwriteFile))
            {
                await imageStream.CopyToAsync(st);
            }
        }

        /// <summary>
        /// Get an attached file of the invoice <paramref name="invoiceId"/>
        /// </summary>
        /// <param name="invoiceId">Id of the invoice that hold those files</param>
        /// <returns>Stream of the file, null if the invoice folder does not exist</returns>
        public virtual async Task<Stream> GetInvoiceAttachedFile(Guid invoiceId, string fileName)
        {
            string folderName = Path.Combine("Attached Files", invoiceId.ToString());

            if (await fileManager.CheckFolderExistsAsync(folderName).ConfigureAwait(false))
            {
                var attachedFileStream = await fileManager.GetFileStreamFromLocalStorageAsync(folderName, fileName, FileAccess.Read);
                return attachedFileStream;
            }

            return null;
        }

        /// <summary>
        /// Get the size (Bytes) of the files related to the invoice
        /// </summary>
        /// <param name="invoiceId">Id of the invoice</param>
        /// <returns>File Sizes as Dictionary of Name/LengthInBytes</returns>
        public virtual async Task<Dictionary<string, long>> GetInvoiceAttachedFilesSizeByName(Guid invoiceId)
        {
            string folderName = Path.Combine("Attached Files", invoiceId.ToString());

            var streamsWithName = new Dictionary<string, long>();
            if (await fileManager.CheckFolderExistsAsync(folderName).ConfigureAwait(false))
            {
                var files = await fileManager.GetFilesFromLocalStorageAsync(folderName);

                // When the folder has no files, the method falls through to null rather than
                // returning an empty dictionary, so callers must handle null for both a missing
                // folder and an empty one.
                if (!files.IsNullOrEmpty())
                {
                    foreach (var file in files)
                    {
                        using (var attachedFileStream = await fileManager.GetFileStreamFromLocalStorageAsync(folderName, file.Name, FileAccess.Read))
                        {
                            // Each file is opened only to read its length. The stream is disposed
                            // right away.
                            streamsWithName[file.Name] = attachedFileStream.Length;
                        }
                    }
                    return streamsWithName;
                }
            }

            return null;
        }

        public virtual async Task<Stream> CreateImageAndGetStream(Guid imageId, string suffix = null)
        {
            // With a suffix, the file and cache key differ from the bare Guid, so a suffixed
            // variant is removed from the cache under its own key only.
            var fileName = imageId.ToString() + suffix;
            this.invoicesSmallImageCache.Remove(fileName);
            return await fileManager.CreateFileAndGetStreamAsync("Factures", fileName, FileAccess.ReadWrite, CollisionOptions.OverwriteFile, CollisionOptions.FailIfExists);
        }

        public virtual async Task<Stream> CreateFileAndGetStream(string fileName)
        {
            return await fileManager.CreateFileAndGetStreamAsync("BrateraDownloads", fileName, FileAccess.ReadWrite, CollisionOptions.OverwriteFile, CollisionOptions.FailIfExists);
        }

        public virtual Task DeleteImage(Guid imageId)
        {
            string imageName = imageId.ToString();
            // The cache entry is removed before the file is deleted, so the cache cannot return an
            // image whose file is already gone. Only the unsuffixed file is deleted.
            this.invoicesSmallImageCache.Remove(imageName);
            return DeleteFile("Factures", imageName);
        }

        public async Task DeleteFile(string folderName, string fileName)
        {
            await fileManager.DeleteFileAsync(folderName, fileName);
        }

        public virtual async Task<Stream> GetImage(Guid imageId, string suffix = null)
        {
            return await GetLocalFile("Factures", imageId.ToString() + suffix, FileAccess.Read);
        }

        /// <summary>
        ///     Check if the file in parameter exists locally
        /// </summary>
        public async Task<bool> LocalFileExists(string folderName, string fileName)
        {
            return await fileManager.CheckFileExistsAsync(folderName, fileName);
        }

        /// <summary>
        ///     Returns the file specified from local storage
        /// </summary>
        public async Task<Stream> GetLocalFile(string folderName, string fileName, FileAccess access)
        {
            return await fileManager.GetFileStreamFromLocalStorageAsync(folderName, fileName, access);
        }

        /// <summary>
        ///     Creates new file and gets a stream, if existing file then it will be overwritten
        /// </summary>
        public async Task<Stream> CreateLocalFileAndGetStream(string folderName, string fileName)
        {
            return await fileManager.CreateFileAndGetStreamAsync(folderName, fileName, FileAccess.ReadWrite, CollisionOptions.OverwriteFile, CollisionOptions.FailIfExists);
        }

        /// <summary>
        ///     Gets the file in the specified path
        /// </summary>
        public async Task<Stream> GetFileFromExternalStorage(string folderName, string fileName, FileAccess access)
        {
            return await fileManager.GetFileStreamFromExternalStorageAsync(folderName, fileName, access);
        }

        public virtual async Task<string> GetImagePath(Guid imageId)
        {
            return await GetFilePathFromLocalStorage("Factures", imageId.ToString());
        }

        /// <summary>
        ///     Gets the full path of the file specified from local storage
        /// </summary>
        public async Task<string> GetFilePathFromLocalStorage(string folderName, string fileName)
        {
            var fileInfo = await fileManager.GetFileInfoFromLocalStorageAsync(folderName, fileName);
            return fileInfo?.FullName;
        }

        /// <summary>
        ///     Saves the file specified and returns the created file path
        /// </summary>
        /// <param name="fileName">File name that will be use</param>
        /// <param name="fileStream">Stream of bytes</param>
        /// <returns>Full path of created file</returns>
        public virtual async Task<string> SaveAndGetFileDestination(string fileName, Stream fileStream, string destination, bool isCache = false)
        {
            fileStream.Seek(0, SeekOrigin.Begin);

            if (ViewModel.Current?.Device != null)
            {
                // When a device is available, destination is replaced by the device's directory
                // path for that name. Without one, the name passed in is used as the folder.
                destination = ViewModel.Current.Device.GetFilesDirectoryPath(destination, isCache);
            }

            using (var fs = await fileManager.CreateFileAndGetStreamAsync(destination, fileName, FileAccess.ReadWrite, CollisionOptions.OverwriteFile, CollisionOptions.FailIfExists))
            {
                await fileStream.CopyToAsync(fs);
            }
            // The path is joined with "/", not Path.Combine, so the result always uses a forward
            // slash.
            return destination + "/" + fileName;
        }
        #endregion

        #region IkRatesAssignments

        /// <summary>
        ///     Bring a List of IkRateAssignment from database : filtered by IkRateAssignmentIds : <paramref name="ikRateAssignmentsIds"/>
        /// </summary>
        public List<IkRatesAssignment> GetIkRateAssignmentsByIds(IEnumerable<Guid> ikRateAssignmentsIds)
        {
            using (var dc = this.GetNewDbContext())
            {
                return dc.Sql.Query<IkRatesAssignment>("Select * from IkRatesAssignment where Id IN ('" + string.Join("','", ikRateAssignmentsIds.Select(ikRateAssignmentId => ikRateAssignmentId.ToString())) + "')");
            }
        }

        /// <summary>
        /// Add one <seealso cref="IkRatesAssignment"/> element
        /// </summary>
        /// <param name="ikRatesAssignment">Element we want to add</param>
        internal void AddIkRatesAssignment(IkRatesAssignment ikRatesAssignment)
        {
            using (var dc = this.GetNewDbContext())
            {
                dc.Sql.Insert(ikRatesAssignment);
            }
        }

        /// <summary>
        /// Update a <seealso cref="IkRatesAssignment"/> element matching the <paramref name="ikRatesAssignmentToUpdate"/> given.
        /// </summary>
        /// <param name="ikRatesAssignmentToUpdate">Element we want to update</param>
        internal void UpdateIkRatesAssignment(IkRatesAssignment ikRatesAssignmentToUpdate)
        {
            using (var dc = this.GetNewDbContext())
            {
                dc.Sql.Update(ikRatesAssignmentToUpdate);
            }
        }

        internal List<IkRatesAssignment> GetIkRatesAssignments()
        {
            using (var dc = this.GetNewDbContext())
            {
                return dc.Sql.Query<IkRatesAssignment>("Select * from IkRatesAssignment");
            }
        }
        #endregion
    }
}
