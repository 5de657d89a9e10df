/*
 * Base for local SQLite database contexts that keeps the platform and file path and holds at most
 * one connection in Sql. Open creates the connection only while Sql is null; Close disposes it and
 * clears Sql so a later Open starts a fresh one, and Dispose only calls Close. Subclasses supply
 * the checks for, creation and deletion of the database itself.
 */
using System;
using SQLite.Net;
using SQLite.Net.Interop;

namespace NoteDeFraisPortable.DB
{
	public abstract class AbstractDbContext : ILocalDbContext, IDisposable
	{
		public SQLiteConnection Sql { get; private set; }

		public virtual void Dispose()
		{
			this.Close();
		}

		public abstract bool DatabaseExists();
		public abstract void CreateDataBase();
		public abstract void DeleteDataBase();

		public ISQLitePlatform SqlitePlatform { get; private set; }

		public string DataBasePath { get; private set; }

		protected AbstractDbContext(ISQLitePlatform sqlitePlatform, string dataBasePath, bool openImmediately)
		{
			this.SqlitePlatform = sqlitePlatform;
			this.DataBasePath = dataBasePath;

			// With openImmediately false, Sql stays null until Open is called.
			if(openImmediately)
				this.Open();
		}

		public virtual void Open()
		{
			if (this.Sql == null)
				this.Sql = new SQLiteConnection(this.SqlitePlatform, this.DataBasePath, SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create | SQLiteOpenFlags.FullMutex);
		}

		public virtual void Close()
		{
			this.Sql?.Dispose();
			this.Sql = null;
		}
	}
}
