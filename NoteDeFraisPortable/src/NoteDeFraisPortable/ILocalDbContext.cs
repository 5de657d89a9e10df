using PCLStorage;
using SQLite.Net;
using SQLite.Net.Interop;
using System;

namespace NoteDeFraisPortable
{
    /// <summary>
    /// Database context for executing all sql transactions
    /// </summary>
    public interface ILocalDbContext : IDisposable
    {
        /// <summary>
        /// Sql connection of this session
        /// </summary>
        SQLiteConnection Sql { get; }

        /// <summary>
        /// Platform access information
        /// </summary>
        ISQLitePlatform SqlitePlatform { get; }

        /// <summary>
        /// Path to the database
        /// </summary>
        string DataBasePath { get; }

        /// <summary>
        /// Check this before CreateDataBase so an existing file is not created again.
        /// </summary>
        bool DatabaseExists();

        /// <summary>
        /// Creates the file at DataBasePath.
        /// </summary>
        void CreateDataBase();

        /// <summary>
        /// Deletes the local store, so all data kept offline is lost.
        /// </summary>
        void DeleteDataBase();
    }
}
