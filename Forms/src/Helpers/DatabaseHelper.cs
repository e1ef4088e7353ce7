/*
 * Wraps a MobileSQLiteAsyncConnection behind IDatabaseConnection, passing every query, lookup and
 * save call unchanged to the Connection property and returning its task. A shared instance is
 * built on first access to Instance. The constructor takes its connection from DM.CDB, and
 * InitalizeConnection can swap it later. Releasing resources clears Connection, so later calls on
 * that instance fail.
 */
using System;
using System.Threading.Tasks;
using SQLite;
using System.Collections.Generic;
using System.Linq.Expressions;
using ViewModels;
using Common.Database;
using Pelravel.Common.Models;

namespace Forms.Helpers
{
    public class DatabaseHelper
            :
            Disposable, IDatabaseConnection
    {
        #region Singelton Bits
        
        private static DatabaseHelper _instance;
        public static DatabaseHelper Instance
        {
            get {
                // The instance is created on the first read and reused for every later read;
                // disposing it does not clear _instance, so Instance keeps returning the disposed
                // object.
                return _instance ?? (_instance = new DatabaseHelper());
            }
        }

        public MobileSQLiteAsyncConnection Connection { get; private set; }

        #endregion

        protected override void ReleaseUnmanagedResources()
        {
            // Once cleared, any forwarding method throws NullReferenceException, because none of
            // them checks Connection for null.
            this.Connection = null;

            base.ReleaseUnmanagedResources();
        }

        public void InitalizeConnection( MobileSQLiteAsyncConnection connection )
        {
            // Replaces the connection used by all following calls; tasks already started keep
            // running on the old connection.
            this.Connection = connection;
        }
        
        #region Instance Methods

        /// <summary>
        /// The constructor is public, so instances other than Instance can exist, each starting on
        /// DM.CDB.
        /// </summary>
        public DatabaseHelper()
        {
            this.InitalizeConnection(DM.CDB);
        }

        public Task<int> ExecuteAsync( string query, params object[] args )
        {
            return this.Connection.ExecuteAsync( query, args );
        }

        public Task<T> FindAsync<T>(object pk) where T : new()
        {
            return this.Connection.FindAsync<T>( pk );
        }

        public Task<T> FindAsync<T>(Expression<Func<T, bool>> predicate) where T : new()
        {
            return this.Connection.FindAsync<T>( predicate );
        }

        public Task<T> FindWithQueryAsync<T>(string query) where T : new()
        {
            return Connection.FindWithQueryAsync<T>(query);
        }

        public Task SaveLocalChange( ILocalChange tmp )
        {
            return this.Connection.SaveLocalChange( tmp );
        }

        public Task<int> TranslateId( string et, int eid )
        {
            return this.Connection.TranslateId( et, eid );
        }

        public Task<T> GetByIdAsync<T>( int? id ) where T : class, IIdentifiableObject, new()
        {
            return this.Connection.GetByIdAsync<T>( id );
        }

        public Task<List<T>> QueryAsync<T>( string sql, params object[] args ) where T : new()
        {
            return this.Connection.QueryAsync<T>( sql, args );
        }
        #endregion

        public Task InsertOrUpdateAsync<T>( T obj ) where T : class, IIdentifiableObject, new()
        {
            return this.Connection.InsertOrUpdateAsync<T>( obj );
        }
    }
}
