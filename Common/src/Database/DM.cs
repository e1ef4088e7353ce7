using System;
using System.Threading.Tasks;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;
using SQLite;

namespace Common.Database
{
    public class DM
    {
        #region Static Fields and Properties

        public const string _databaseFileType = ".db3";
        private static DM _instance;

        /// <summary>
        /// Set by OpenCompanyConnectionAsync and cleared by CloseCompanyConnection; callers must
        /// check for null when no company is open.
        /// </summary>
        public static CompanyConnection CDB { get; private set; }

        public static DM Instance
        {
            get
            {
                // Created on first access and reused afterwards.
                if (_instance != null)
                {
                    return _instance;
                }

                _instance = new DM();
                return _instance;
            }
        }

        #endregion 

        #region Static Methods
        public static async Task DeleteDatabases(string companyFileName = null)
        {

            // Tables are dropped and vacuumed through the open connection before it is closed;
            // with no open connection this whole step is skipped.
            if (CDB != null)
            {
                await CDB.DropAllTables();
                await CDB.ExecuteAsync("VACUUM");
                Instance.CloseCompanyConnection();
            }

            DependencyManager.Get<IAppSettings>(x =>
            {
                x.LastLoggedInUserId = -1;
                x.LastLoggedInTechId = -1;
                x.LastLoggedInCompanyId = -1;
                x.LastCompanyVersion = string.Empty;
            });

            Pelravel.MobileServices.CrossFileStorage.Current.DeleteAllFolderAndContents((x) =>
            {
                // True for entries whose extension doesn't end in .db3 and whose name isn't the
                // App Center storage folder.
                return !x.Extension.EndsWith(DM._databaseFileType) && x.Name != "Microsoft.AppCenter.Storage";
            });

            // Passing a name reopens an empty database right away, which DeleteAllTablesIn-style
            // callers can then fill.
            if (!string.IsNullOrWhiteSpace(companyFileName))
            {
                await Instance.OpenCompanyConnectionAsync(companyFileName);
            }
        }
        #endregion

        #region Company and Server Connection Methods

        public DM()
        {
        }

        /// <summary>
        /// Opens the database connection.
        /// </summary>
        public async Task OpenCompanyConnectionAsync(string filename)
        {
            // A name like "company1" becomes "company1.db3", while "company1.db3" is used as is.
            // Because Contains is used, any name that already holds ".db3" anywhere is left
            // unchanged.
            CDB = await CompanyConnection
                .Build(DependencyManager.GetSQLiteConService(x =>
                    x.GetConnectionString(filename.Contains(_databaseFileType) ? filename : filename + _databaseFileType)))
                .ConfigureAwait(false);

            // A memory journal, synchronous OFF and memory temp storage trade crash durability for
            // write speed.
            await CDB.ExecuteScalarAsync<string>("PRAGMA journal_mode = MEMORY;").ConfigureAwait(false);

            await CDB.ExecuteScalarAsync<string>("PRAGMA synchronous = OFF;").ConfigureAwait(false);
            // A negative cache_size is in KiB, so this asks for about 4000 KiB of page cache.
            await CDB.ExecuteScalarAsync<string>("PRAGMA cache_size = -4000;").ConfigureAwait(false);
            await CDB.ExecuteScalarAsync<string>("PRAGMA temp_store = MEMORY;").ConfigureAwait(false);

        }

        /// <summary>
        /// Closes the database connection.
        /// </summary>
        public void CloseCompanyConnection()
        {
            CDB?.GetConnection().Close();
            CDB?.GetConnection().Dispose();
            // Resetting the pool keeps a later open from reusing the closed connection.
            SQLiteAsyncConnection.ResetPool();
            CDB = null;
        }
        #endregion
    }
}
