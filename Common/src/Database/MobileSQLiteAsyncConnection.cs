using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Common.Models;
using Common.Models.Generated;
using Pelravel.Common.Models;

using SQLite;

using ViewModels;

namespace Common.Database
{
    /// <summary>
    /// Local SQLite connection opened with the shared flags below; it also serves as
    /// IDatabaseConnection by forwarding to the base async methods.
    /// </summary>
    public class MobileSQLiteAsyncConnection : SQLiteAsyncConnection, IDatabaseConnection
    {
        /// <summary>
        /// A custom set of flags to ensure we are following a multi-threaded pattern
        /// </summary>
        const SQLiteOpenFlags OpenFlags = SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create | SQLiteOpenFlags.FullMutex | SQLiteOpenFlags.SharedCache;

        /// <param name="sqlConnectionString">
        /// Sql connection string.
        /// </param>
        public MobileSQLiteAsyncConnection(SQLiteConnectionString sqlConnectionString)
            : base(sqlConnectionString.DatabasePath, OpenFlags, sqlConnectionString.StoreDateTimeAsTicks)
        {
            // sqlite-net skips its connection lock for a FullMutex connection, but SQLite's mutex
            // guards single calls only: the batches and transactions here hold the lock so that
            // two of them don't interleave on the one connection.
            this.GetConnection().SkipLock = false;
        }

        /// <summary>
        /// Comes from the underlying locked connection, so it reports the path that connection was
        /// actually opened with.
        /// </summary>
        public string DatabasePath => this.GetConnection().DatabasePath;

#pragma warning disable RECS0165 // Asynchronous methods should return a Task instead of void
        /// <summary>
        /// Expose the underlying SQLiteConnectionWithLock for when we only need the synchronous methods
        /// of SQLiteConnectionWithLock. This has been done to work around issues with iOS app extensions
        /// that are compiled in debug mode.
        /// </summary>
        /// <remarks>
        /// Calling SQLiteConnectionWithLock.Table{T} via a debug mode iOS extension would hit an
        /// underlying reflection issue that was fixed in 3.9.3. This hack allows us to not need
        /// SQLiteAsyncConnection for the sync case in an extension (where we can't be multi-threaded 
        /// anyway).
        /// </remarks>
        [Obsolete]
        protected internal SQLiteConnectionWithLock SyncConnection => this.GetConnection();

        /// <summary>
        /// Deletes one row at a time, each in its own awaited call; an empty sequence does nothing,
        /// and a failure part way leaves the earlier rows deleted.
        /// </summary>
        public async Task DeleteAllAsync(IEnumerable<ISQLiteModel> objs)
        {
            foreach (var obj in objs)
            {
                await DM.CDB.DeleteAsync(obj);
            }
        }

        /// <summary>
        /// Dropping and recreating the table removes every row and resets the schema to the current
        /// mapping of T; it does not log DeletedItem rows for sync.
        /// </summary>
        public async Task DeleteAllAsync<T>()
           where T : class, new()
        {
            await DM.CDB.DropTableAsync<T>();
            await DM.CDB.CreateTableAsync<T>();
        }

        /// <summary>
        /// Mark all items in a specific entity table as 'deleted'
        /// </summary>
        /// <param name="entityName">Name of the entity to delete</param>
        /// <param name="ids">All affected identifiers</param>
        public Task MarkAsDeleted(string entityName, IEnumerable<int> ids)
        {
            // The ids are joined straight into the IN list, so an empty sequence yields "IN ()".
            // The table name goes in backquotes, and the same UTC time is stamped on every row.
            return this.ExecuteAsync("UPDATE `" + entityName + "` SET IsDeleted = 1, DeletedDateTime = ? WHERE Id IN (" + string.Join(", ", ids) + ")", DateTime.UtcNow);
        }

        /// <summary>
        /// The table is taken from the runtime type name, so a derived entity resolves to its own
        /// table, not the one for T.
        /// </summary>
        public Task SoftDeleteAsync<T>(T entity)
            where T : ModelEntity
        {
            return this.SoftDeleteAsync(entity.Id, entity.GetType().Name);
        }

        /// <summary>
        /// Soft delete a row from the sqlite database
        /// </summary>
        /// <param name="id">The primary key of the row being deleted</param>
        /// <param name="sqliteTableName">The name of the table where the row is found</param>
        /// <returns></returns>
        public Task SoftDeleteAsync(int id, string sqliteTableName)
        {
            // Three statements are started without awaiting between them, so their order is not
            // guaranteed; the returned task fails if any one fails.
            var tasks = new List<Task>();

            //insert a record for the item being deleted
            if (id > 0)
            {
                var insertDeleteQueryString = string.Format(
                "INSERT INTO {0} ({1}, {2}) VALUES (?, ?)",
                "DeletedItem",
                "EntityId",
                "EntityType");
                // Only positive ids are logged; ids of zero or below have never been synced, so
                // the server has nothing to delete.
                tasks.Add(DM.CDB.ExecuteAsync(insertDeleteQueryString, id, sqliteTableName));
            }

            //delete all local changes for the item being deleted
            var deleteLocalChangesQueryString = string.Format(
                "DELETE FROM {0} WHERE {1} = ? AND {2} = ?",
                "LocalChange",
                "EntityType",
                "EntityId");
            // Pending edits are dropped so no update is sent for a row that is gone.
            tasks.Add(DM.CDB.ExecuteAsync(deleteLocalChangesQueryString, sqliteTableName, id));

            //delete the main table entry
            var deleteQueryString = string.Format(
                "DELETE FROM {0} WHERE Id = ?",
                sqliteTableName);
            tasks.Add(DM.CDB.ExecuteAsync(deleteQueryString, id));

            //return a single task that encompasses all 3 queries
            return Task.WhenAll(tasks);
        } 

        /// <summary>
        /// Count all rows in an Entity table and return the total
        /// </summary>
        public Task<int> CountRowsAsync<T>()
            where T : class, ISQLiteModel
        {
            // Counts the table named after T.
            return CountRowsAsync(typeof(T).Name);
        }

        /// <summary>
        /// Count all rows in an Entity table and return the total
        /// </summary>
        /// <param name="entityName">The name of the exact entity table to count</param>
        public Task<int> CountRowsAsync(string entityName)
        {
            // The name goes in backquotes so reserved words work as table names. A missing table
            // makes this query fail rather than return 0.
            return this.ExecuteScalarAsync<int>("SELECT COUNT(1) FROM `" + entityName + "`");
        }

        /// <summary>
        /// Insert or update the specified obj.
        /// </summary>
        /// <param name="obj">The object to save.</param>
        /// <typeparam name="T">The type of object that we are saving.</typeparam>
        /// <returns>The or update.</returns>
        public async Task InsertOrUpdateAsync<T>(T obj)
            where T : class, IIdentifiableObject, new()
        {
            // "exists" actually means "needs insert": true when Id is 0, or when no row with that
            // key is found.
            var exists = obj.Id == 0;
            if (!exists)
            {
                exists = await DM.CDB.FindAsync<T>(obj.Id) == null;
            }

            if (exists)
            {
                await DM.CDB.InsertAsync(obj);
            }
            else
            {
                // A row with a matching key is updated in place.
                await DM.CDB.UpdateAsync(obj);
            }
        }

        /// <summary>
        /// Insert or Update the items specified using a single database call
        /// </summary>
        /// <returns>The or replace all.</returns>
        /// <param name="items">Items.</param>
        public Task InsertOrReplaceAllAsync(System.Collections.IEnumerable items)
        {
            if (items == null)
            {
                // Rejected up front so the failure happens on the caller's thread and not inside
                // the background task.
                throw new System.ArgumentNullException("items");
            }

            // Runs on the default scheduler holding the connection lock, so the whole batch is one
            // locked unit against other users of this connection.
            return Task.Factory.StartNew(() =>
            {
                var conn = this.GetConnection();
                using (conn.Lock())
                {
                    conn.InsertOrReplaceAll(items);
                }
            },
            System.Threading.CancellationToken.None,
            TaskCreationOptions.DenyChildAttach,
            TaskScheduler.Default);
        }

        /// <summary>
        /// Insert the items and finds any changes that were made for ids
        /// </summary>
        /// <returns>The and update all.</returns>
        /// <param name="items">Items.</param>
        public async Task<IEnumerable<OrderLine>> InsertAllGetCorrectIdsAsync(IEnumerable<OrderLine> items, string lineType)
        {
            // Rows saved with a temporary negative id are read back because the stored id can
            // differ from what the objects held.
            await DM.CDB.InsertAllAsync(items);

            // Assumes the newest N negative-id rows of this line type are the ones just inserted,
            // where N is items.Count(); e.g. 3 items return the 3 latest rows. Rows inserted at
            // the same time by others would mix in.
            return await DM.CDB.QueryAsync<OrderLine>(string.Format(
                "SELECT * FROM {0} WHERE {1} < 0 AND {2} = ? ORDER BY {3} DESC LIMIT {4}",
                "OrderLine",
                "Id",
                "LineType",
                nameof(OrderLine.CreatedDateTime),
                items.Count()),
                lineType);
        }

        /// <summary>
        /// Insert the item and finds any changes that were made for ids
        /// </summary>
        /// <returns>The and update all.</returns>
        /// <param name="line">Line.</param>
        public async Task<OrderLine> InsertGetCorrectIdAsync(OrderLine line, string lineType)
        {
            // Same approach for a single line: the newest negative-id row of this type is taken to
            // be the one inserted.
            await DM.CDB.InsertAsync(line);

            //return the inserted orderline by querying for the last inserted negative order line
            return await DM.CDB.FindWithQueryAsync<OrderLine>(
                "SELECT * FROM OrderLine WHERE Id < 0 AND LineType = '" + (lineType ?? string.Empty).Replace("'", "''") + "' ORDER BY CreatedDateTime DESC LIMIT 1");
        }

        /// <summary>
        /// Finds the first row given a query that has a limit of one
        /// </summary>
        /// <remarks>
        /// This method is currently wrapping the base call to remove bad exception handling in sqlite.net 3.16
        /// </remarks>
        /// <param name="query">The select query with Limit 1 and any other conditions for the select</param>
        /// <typeparam name="T">The type of item that is expected to be returned</typeparam>
        public Task<T> FindWithQueryAsync<T>(string query)
            where T : new()
        {
            // Whitespace-only queries are rejected too, not just null.
            if (string.IsNullOrWhiteSpace(query))
            {
                throw new ArgumentNullException("query");
            }

            // Runs under the connection lock on the default scheduler, mirroring
            // InsertOrReplaceAllAsync.
            return Task<T>.Factory.StartNew(() => {
                var conn = this.GetConnection();
                using (conn.Lock())
                {
                    return conn.FindWithQuery<T>(query);
                }
            }, System.Threading.CancellationToken.None, TaskCreationOptions.DenyChildAttach, TaskScheduler.Default);
        }

        /// <summary>
        /// Translate the specified Id to be used to save objects
        /// </summary>
        /// <returns>The identifier.</returns>
        /// <param name="et">Et.</param>
        /// <param name="eid">Eid.</param>
        public async Task<int> TranslateId(string et, int eid)
        {
            // Positive ids are already server ids. Zero and negative ids go through IdChanges.
            if (eid > 0)
            {
                return eid;
            }

            var idChange = await DM.CDB.FindAsync<IdChanges>(x => x.EntityType == et && x.OldId == eid).ConfigureAwait(false);
            if (idChange == null)
            {
                // No mapping yet means the temporary id is still the current key.
                return eid;
            }
            return idChange.NewId;
        }

        /// <summary>
        /// Synchronous twin for use inside a transaction or lock that already holds conn.
        /// </summary>
        public int TranslateId(SQLiteConnection conn, string et, int eid)
        {
            if (eid > 0)
            {
                return eid;
            }

            var idChange = conn.Find<IdChanges>(x => x.EntityType == et && x.OldId == eid);
            if (idChange == null)
            {
                return eid;
            }
            return idChange.NewId;
        }

#pragma warning restore RECS0165 // Asynchronous methods should return a Task instead of void

        public async Task<T> GetByIdAsync<T>(int? id)
            where T : class, IIdentifiableObject, new()
        {
            if (!id.HasValue)
            {
                return null;
            }

            var idValue = id.Value;
            var ret = await DM.CDB.FindAsync<T>(idValue);
            // A temporary id may already have been replaced by a server id, so the mapped row wins
            // over any row still under the old id.
            if (idValue < 0)
            {
                var change = await DM.CDB.FindAsync<IdChanges>(x => x.EntityType == typeof(T).Name && x.OldId == idValue);
                if (change != null)
                {
                    ret = await DM.CDB.FindAsync<T>(change.NewId);
                }
            }

            return ret;
        }

        public async Task<T> GetByIdAsyncRunInTransaction<T>(int? id)
            where T : class, IIdentifiableObject, new()
        {
            if (!id.HasValue)
            {
                return null;
            }

            var idValue = id.Value;
            var ret = default(T);
            // Doing both lookups in one transaction stops a sync that remaps ids from landing
            // between them.
            return await this.RunInTransactionAsync(conn =>
            {
                ret = conn.Find<T>(idValue);
                if (idValue < 0)
                {
                    var change = conn.Find<IdChanges>(x => x.EntityType == typeof(T).Name && x.OldId == idValue);
                    if (change != null)
                    {
                        ret = conn.Find<T>(change.NewId);
                    }
                }
            }).ContinueWith(t =>
            {
                // ret is captured and read after the transaction finishes; an exception in the
                // transaction is rethrown here, otherwise the last assigned value, possibly null, is
                // returned.
                t.GetAwaiter().GetResult();
                return ret;
            });
        }

        public async Task SaveLocalChange(ILocalChange localChange)
        {
            //check if there is a candidate to merge with otherwise save the object
            var merge = await DM.CDB.FindAsync<LocalChange>(
                x => x.EntityType == localChange.EntityType && x.EntityField == localChange.EntityField && x.EntityId == localChange.EntityId);
            // Only one change is kept per entity, field and id; a later edit overwrites NewValue
            // so just the latest value is synced.
            if (merge != null)
            {
                merge.NewValue = localChange.NewValue;
                await DM.CDB.UpdateAsync(merge);
            }
            else
            {
                await DM.CDB.InsertAsync(localChange);
            }
        }

        Task<int> IDatabaseConnection.ExecuteAsync(string query, object[] args) => base.ExecuteAsync(query, args);

        Task<T> IDatabaseConnection.FindAsync<T>(object pk) => base.FindAsync<T>(pk);

        Task<T> IDatabaseConnection.FindAsync<T>(Expression<Func<T,bool>> predicate) => base.FindAsync<T>(predicate);

        Task<List<T>> IDatabaseConnection.QueryAsync<T>(string sql, params object[] args) => base.QueryAsync<T>(sql, args);
    }
}
