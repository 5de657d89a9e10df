/*
 * Runs the local SQLite database against a real file in the temp folder, through the
 * LocalDataBaseWithSingletonContext and AbstractDbContext classes. Each test gets its own file
 * path and writes through a FileDataBase. Many tests read back through a second instance on the
 * same path to show the data reached the file. The cases cover round trips with child rows and
 * opening a file made with an older Invoice schema. They also cover how the use type splits the
 * Invoice table, the raw column readers, truncation, the shared context and batched id lookups.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NoteDeFraisPortable.DB;
using NoteDeFraisPortable.Model;
using SQLite.Net.Attributes;
using SQLite.Net.Platform.XamarinAndroid;
using Xunit;

namespace NoteDeFraisPortable.Tests.Storage
{
    /// <summary>
    /// The local database on a file, opened the way the Android app opens its own
    /// (LocalDataBase : LocalDataBaseWithSingletonContext over an AbstractDbContext).
    /// </summary>
    public class LocalDataBaseTests : IDisposable
    {
        /// <summary>
        /// A context bound to one file. Existence means the file is present, CreateDataBase does
        /// nothing, and deletion closes the context before removing the file.
        /// </summary>
        private sealed class FileDbContext : AbstractDbContext
        {
            public FileDbContext(string path) : base(new SQLitePlatformAndroidN(), path, true) { }
            public override bool DatabaseExists() => File.Exists(DataBasePath);
            public override void CreateDataBase() { }
            public override void DeleteDataBase() { Close(); File.Delete(DataBasePath); }
        }

        /// <summary>
        /// Gives the base class a factory that builds a FileDbContext on the test file.
        /// </summary>
        internal sealed class FileDataBase : LocalDataBaseWithSingletonContext
        {
            public FileDataBase(string path) : base(null, () => new FileDbContext(path)) { }
        }

        /// <summary>
        /// A narrower Invoice schema used to write a file the way an older app would. Its class
        /// name Invoice maps it to the same table as the current model.
        /// </summary>
        private static class Version1
        {
            /// <summary>
            /// The Invoice table as an earlier version of the app stored it.
            /// </summary>
            public class Invoice
            {
                [PrimaryKey] public Guid Id { get; set; }
                public string Name { get; set; }
                public Guid Mission_Id { get; set; }
            }
        }

        /// <summary>
        /// xUnit builds a new instance per test, so each test has its own file, and Dispose deletes
        /// it.
        /// </summary>
        private readonly string path = Path.Combine(Path.GetTempPath(), "ndf-" + Guid.NewGuid() + ".db3");

        public void Dispose() => File.Delete(path);

        private static Invoice NewInvoice(Guid missionId, InvoiceUseType useType = InvoiceUseType.Invoice) =>
            new Invoice { Mission_Id = missionId, UseType = useType, Name = "Taxi", Value = 12.5m, Currency = "EUR" };

        [Fact]
        public void Job_StoresAnExpenseWithItsChildrenAndReadsThemBackFromTheFile()
        {
            var mission = new Mission { Name = "Lyon trip" };
            var invoice = NewInvoice(mission.Id);
            // Set with no kind; the read-back below shows the same clock values tagged Utc.
            invoice.DateInvoice = new DateTime(2024, 3, 5, 9, 30, 0);
            var tag = new Tag { Name = "Client A", IsActive = true };
            // Written with Tags_Id and TrackedId, and read back below as Tag_Id and Element_Id
            // through GetTagAssignments.
            var assignment = new TagAssignment { Tags_Id = tag.Id, TrackedId = invoice.Id };

            var db = new FileDataBase(path);
            db.AddMission(mission, null);
            db.AddInvoice(invoice, null);
            db.AddTag(tag, null);
            db.AddTagAssignment(assignment, null);

            // A second instance on the same path shows the rows were written to the file, not only
            // held by the first instance.
            var reopened = new FileDataBase(path);
            var stored = Assert.Single(reopened.GetInvoices(mission.Id));
            Assert.Equal(invoice.Id, stored.Id);
            Assert.Equal("Taxi", stored.Name);
            Assert.Equal(12.5m, stored.Value);
            Assert.Equal(new DateTime(2024, 3, 5, 9, 30, 0, DateTimeKind.Utc), stored.DateInvoice);
            Assert.Equal(DateTimeKind.Utc, stored.DateInvoice.Value.Kind);
            Assert.Equal("Lyon trip", reopened.GetMission(mission.Id).Name);
            Assert.Equal("Client A", reopened.GetTag(tag.Id).Name);
            var storedAssignment = Assert.Single(reopened.GetTagAssignmentsByElementIds(new[] { invoice.Id }));
            Assert.Equal(tag.Id, storedAssignment.Tag_Id);
            var rawAssignment = Assert.Single(reopened.GetTagAssignments());
            // IsActive was never set on the assignment, yet it reads back as true.
            Assert.Equal((assignment.Id, tag.Id, invoice.Id, true), (rawAssignment.Id, rawAssignment.Tag_Id, rawAssignment.Element_Id, rawAssignment.IsActive));
        }

        [Fact]
        public void Opening_AnOlderFileAddsTheMissingColumnsAndKeepsItsRows()
        {
            var missionId = Guid.NewGuid();
            var oldId = Guid.NewGuid();
            // The raw context writes the old table directly and is disposed before FileDataBase
            // opens the file.
            using (var old = new FileDbContext(path))
            {
                old.Sql.CreateTable<Version1.Invoice>();
                old.Sql.Insert(new Version1.Invoice { Id = oldId, Name = "Old receipt", Mission_Id = missionId });
            }

            // Opening through FileDataBase adds the newer Invoice columns. The old row can then be
            // read and updated with a Value, and a full new row fits beside it.
            var db = new FileDataBase(path);
            var oldRow = Assert.Single(db.GetInvoices(missionId));
            Assert.Equal("Old receipt", oldRow.Name);
            oldRow.Value = 3m;
            db.UpdateInvoice(oldRow, null);
            db.AddInvoice(NewInvoice(missionId), null);

            // Ordered by Value: the updated old row (3), then the new invoice (12.5).
            Assert.Equal(new decimal?[] { 3m, 12.5m }, db.GetInvoices(missionId).OrderBy(i => i.Value).Select(i => i.Value));
        }

        [Fact]
        public void UseTypes_MissionOrdersShareTheTableButAreNeverReadAsExpenses()
        {
            var missionId = Guid.NewGuid();
            var order = NewInvoice(missionId, InvoiceUseType.MissionOrder);
            var subscription = NewInvoice(missionId, InvoiceUseType.Subscription);
            var db = new FileDataBase(path);
            db.AddInvoice(order, null);
            db.AddInvoice(subscription, null);

            // Mission orders are left out of the expense reads, and GetMissionOrder ignores other
            // use types. The subscription shows in the unfiltered GetInvoices, but neither row
            // appears in the list for its mission.
            Assert.Null(db.GetInvoice(order.Id));
            Assert.Equal(order.Id, db.GetMissionOrder(order.Id).Id);
            Assert.Null(db.GetMissionOrder(subscription.Id));
            Assert.Equal(subscription.Id, Assert.Single(db.GetInvoices()).Id);
            Assert.Equal(order.Id, Assert.Single(db.GetMissionOrders()).Id);
            Assert.Empty(db.GetInvoices(missionId));
        }

        [Fact]
        public void RawReader_ProjectsAreReadColumnByColumnAndTheReadersFollowTheirRules()
        {
            var project = new Project { Name = "Audit", IsActive = true, StartDate = new DateTime(2024, 1, 2, 0, 0, 0, DateTimeKind.Utc), ProjectUseType = DropDownUseType.ProfessionalVehicle };
            var db = new FileDataBase(path);
            db.AddProject(project, null);

            var read = Assert.Single(db.GetProjects());
            // Projects come back through the column readers with the Utc kind kept and unset
            // nullable columns as null.
            Assert.Equal((project.Id, "Audit", true, project.StartDate, DateTimeKind.Utc, (DateTime?)null, (Guid?)null, DropDownUseType.ProfessionalVehicle),
                (read.Id, read.Name, read.IsActive, read.StartDate, read.StartDate.Value.Kind, read.EndDate, read.Validator_Id, read.ProjectUseType.Value));

            var dc = db.GetNewDbContext();
            var api = dc.SqlitePlatform.SQLiteApi;
            // One raw row of literal columns checks each reader's rule: only 1 reads as true for a
            // bool, and a null int or a zero date gives null. An unparsable Guid also gives null,
            // and a column missing from the row gives null instead of an error.
            var row = db.ExecuteRAWDeferredQuery(dc, "select 2 as Two, 1 as One, null as NullValue, 0 as Zero, 'x' as BadGuid", (cols, stmt, c) => new
            {
                Two = stmt.ReadBool(api, cols, "Two"),
                One = stmt.ReadBool(api, cols, "One"),
                NullValue = stmt.ReadInt(api, cols, "NullValue"),
                Zero = stmt.ReadDateTime(c.Sql, api, cols, "Zero"),
                BadGuid = stmt.ReadGuid(api, cols, "BadGuid"),
                Absent = stmt.ReadString(api, cols, "Absent")
            }).Single();
            Assert.Equal((false, true), (row.Two, row.One));
            Assert.Null(row.NullValue);
            Assert.Null(row.Zero);
            Assert.Null(row.BadGuid);
            Assert.Null(row.Absent);
        }

        [Fact]
        public void Truncate_EmptiesTheNamedTablesAndSkipsUnknownNames()
        {
            var mission = new Mission { Name = "Kept" };
            var db = new FileDataBase(path);
            db.AddMission(mission, null);
            db.AddInvoice(NewInvoice(mission.Id), null);

            // The unknown table name is skipped without an exception and only Invoice is emptied;
            // the mission row stays.
            db.TruncateTablesByName(new[] { "NoSuchTable", nameof(Invoice) });

            Assert.Empty(db.GetInvoices());
            Assert.Equal(mission.Id, Assert.Single(db.GetMissions()).Id);
        }

        [Fact]
        public void Context_DisposingTheSharedContextKeepsItOpenAndARecreatedDataBaseStartsEmpty()
        {
            var missionId = Guid.NewGuid();
            var db = new FileDataBase(path);
            var shared = db.GetNewDbContext();
            // Disposing a context handed out by GetNewDbContext leaves the shared one open, and
            // the same instance is returned again.
            using (var dc = db.GetNewDbContext()) { }
            Assert.NotNull(shared.Sql);
            Assert.Same(shared, db.GetNewDbContext());
            db.AddInvoice(NewInvoice(missionId), null);

            // Dropping and recreating leaves a database that is empty but still accepts writes.
            db.DeleteDataBaseAndRecreate();

            Assert.Empty(db.GetInvoices());
            db.AddInvoice(NewInvoice(missionId), null);
            Assert.Single(db.GetInvoices(missionId));
        }

        [Fact]
        public void Lookups_BatchesOfIdsFindOnlyStoredRowsAndUnknownTypesAreRefused()
        {
            var missionId = Guid.NewGuid();
            var db = new FileDataBase(path);
            var stored = Enumerable.Range(0, 60).Select(_ => NewInvoice(missionId)).ToList();
            stored.ForEach(i => db.AddInvoice(i, null));
            // 120 ids: 60 stored and 60 never written, so the lookup must leave the unknown ones
            // out.
            var ids = stored.Select(i => i.Id).Concat(Enumerable.Range(0, 60).Select(_ => Guid.NewGuid())).ToList();

            // Returns a dictionary keyed by id that holds only the rows found.
            var found = db.GetMultiple(new Invoice(), ids);

            Assert.Equal(stored.Select(i => i.Id).OrderBy(i => i), found.Keys.OrderBy(i => i));
            // Absence has no item getter and throws ArgumentException; GetElementById for Login
            // throws KeyNotFoundException.
            Assert.Throws<ArgumentException>(() => db.GetItemGetter(new Absence()));
            Assert.Throws<KeyNotFoundException>(() => db.GetElementById<Login>(Guid.NewGuid()));
        }
    }
}
