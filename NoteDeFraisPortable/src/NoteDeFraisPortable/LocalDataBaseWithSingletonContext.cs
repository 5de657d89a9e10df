/*
 * Gives each database object one cached context, built lazily from the base class's factory and
 * returned by every GetNewDbContext call. The context is wrapped so that callers disposing it do
 * not close it for others.
 */
using System;

namespace NoteDeFraisPortable
{
    public abstract class LocalDataBaseWithSingletonContext : CommonLocalDataBase, IDisposable
    {
        /// <summary>
        /// Static: one lock serves every instance, though each instance caches its own context.
        /// </summary>
        private static readonly object FactoryLock = new object();
        private ILocalDbContext dbContextInstance;

        protected LocalDataBaseWithSingletonContext(Bratera.Service.Common.Storage.IFileManager fileManager,
            Func<ILocalDbContext> dbContextFactory) : base(fileManager, dbContextFactory)
        {
        }

        public override ILocalDbContext GetNewDbContext()
        {
            // A missing context, or one whose Sql connection is null, is rebuilt; the second check
            // inside the lock stops two threads from each building one.
            if(dbContextInstance == null || dbContextInstance.Sql == null)
            {
                lock(FactoryLock)
                {
                    if(dbContextInstance == null || dbContextInstance.Sql == null)
                        dbContextInstance = new NotDisposableDbContext(DbContextFactory());
                }
            }
            return dbContextInstance;
        }

        public void Dispose()
        {
            dbContextInstance?.Dispose();
        }

        /// <summary>
        /// Forwards every member to the wrapped context except Dispose, which does nothing.
        /// </summary>
        private class NotDisposableDbContext : ILocalDbContext
        {
            private readonly ILocalDbContext actualContext;

            public NotDisposableDbContext(ILocalDbContext actualContext)
            {
                this.actualContext = actualContext;
            }

            public void Dispose()
            {

            }

            public SQLite.Net.SQLiteConnection Sql { get{ return actualContext.Sql; } }
            public SQLite.Net.Interop.ISQLitePlatform SqlitePlatform { get { return actualContext.SqlitePlatform; } }
            public string DataBasePath { get { return actualContext.DataBasePath; } }

            public bool DatabaseExists() => actualContext.DatabaseExists();
            public void CreateDataBase() => actualContext.CreateDataBase();
            public void DeleteDataBase() => actualContext.DeleteDataBase();
    }
}
}
