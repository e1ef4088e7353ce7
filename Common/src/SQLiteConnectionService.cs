/*
 * Builds sqlite-net connections to database files under one base directory, given either as an
 * explicit path or as a special folder resolved on first use. Each Get method creates a new
 * connection that the caller owns. The plain and async ones open in read/write, create, full-mutex
 * and shared-cache mode, and store DateTime values as ticks.
 */
using System;
using System.IO;
using SQLite;

namespace Common
{
    public class SQLiteConnectionService : ISQLiteConnectionService
    {
        private string _defaultPath;
        private Environment.SpecialFolder _folderIdentifier;

        /// <summary>
        /// The path is resolved once and cached, so calling Initialize(SpecialFolder) after the
        /// first read has no effect, while Initialize(string) still replaces it. If neither is
        /// called, the enum's default folder is used.
        /// </summary>
        public string DefaultPath =>
            _defaultPath ?? (_defaultPath = Environment.GetFolderPath(FolderIdentifier));
        public Environment.SpecialFolder FolderIdentifier => _folderIdentifier;

        private const SQLiteOpenFlags OpenFlags =
                // open the database in read/write mode
                SQLiteOpenFlags.ReadWrite |
                // create the database if it doesn't exist
                SQLiteOpenFlags.Create |
                // enable multi-threaded database access
                SQLiteOpenFlags.FullMutex |
                // share the cache between connections
                SQLiteOpenFlags.SharedCache;

        public void Initialize(string defaultPath)
        {
            _defaultPath = defaultPath;
        }

        public void Initialize(Environment.SpecialFolder specialFolder)
        {
            _folderIdentifier = specialFolder;
        }

        public SQLiteConnectionString GetConnectionString(string filename)
        {
            return new SQLiteConnectionString(Path.Combine(DefaultPath, filename), true);
        }

        public SQLiteConnection GetConnection(string filename)
        {
            var connectionString = GetConnectionString(filename);
            return new SQLiteConnection(connectionString.DatabasePath, OpenFlags,
                connectionString.StoreDateTimeAsTicks);
        }

        public SQLiteConnectionWithLock GetConnectionWithLock(string filename)
        {
            var connectionString = GetConnectionString(filename);
            // Built from the connection string alone, so OpenFlags is not passed here.
            return new SQLiteConnectionWithLock(connectionString);
        }

        public SQLiteAsyncConnection GetAsyncConnection(string filename)
        {
            var connectionString = GetConnectionString(filename);
            return new SQLiteAsyncConnection(connectionString.DatabasePath, OpenFlags,
                connectionString.StoreDateTimeAsTicks);
        }
    }
}
