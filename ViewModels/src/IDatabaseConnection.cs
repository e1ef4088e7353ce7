/*
 * Declares the asynchronous database contract: executing and querying SQL with positional
 * arguments, finding one row by key, predicate or query, translating ids, saving local changes and
 * inserting or updating identifiable objects.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;

using Pelravel.Common.Models;
namespace ViewModels
{
    /// <summary>
    /// A interface for querying a db.
    /// </summary>
    public interface IDatabaseConnection
    {
        Task<int> ExecuteAsync(string query, params object[] args);
        Task<T> FindAsync<T>(object pk) where T : new();
        Task<T> FindAsync<T>(Expression<Func<T, bool>> predicate) where T : new();
        Task<T> FindWithQueryAsync<T>(string query) where T : new();
        /// <summary>
        /// The id is nullable, and T must be a class implementing IIdentifiableObject.
        /// </summary>
        Task<T> GetByIdAsync<T>(int? id) where T : class, IIdentifiableObject, new();
        Task<int> TranslateId(string et, int eid);
        Task SaveLocalChange(ILocalChange localChange);
        Task<List<T>> QueryAsync<T>(string sql, params object[] args) where T : new();
        Task InsertOrUpdateAsync<T>(T obj) where T : class, IIdentifiableObject, new();
    }
}
