/*
 * Drives ValueHandler through a test subclass over an in-memory database that records what it is
 * asked to do. The tests check how an edited cell value becomes a saved local change and when that
 * change is also uploaded. They also check how a property save builds its SQL, how rapid edits to
 * one cell are filtered, and when two values count as different. The database keeps saves and
 * executed statements, while the handler keeps generated values and uploads; its Syncs flag sets
 * what IsPerformingSync reports.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Pelravel.Common.Models;
using Plugin.Connectivity;
using ViewModels;
using ViewModels.Infos;
using Xunit;

namespace ServicePro.Tests.ViewModels
{
    // The phone's device state is shared with the start tests, which run one after another in this collection.
    [Collection(nameof(Common.Helpers.DependencyManager))]
    public class ValueHandlerTests
    {
        private class Change : ILocalChange
        {
            public int Id { get; set; }
            public DateTime CreatedDateTime { get; set; }
            public int CreatedUserId { get; set; }
            public DateTime LastUpdatedDateTime { get; set; }
            public int LastUpdatedUserId { get; set; }
            public DateTime? DeletedDateTime { get; set; }
            public bool IsDeleted { get; set; }
            public bool IsReadyToSend { get; set; } = true;
            public int EntityId { get; set; }
            public string EntityType { get; set; }
            public string EntityField { get; set; }
            public string ValueType { get; set; }
            public string OldValue { get; set; }
            public string NewValue { get; set; }
            public bool IsUDFChange { get; set; }
            /// <summary>
            /// Starts true, so the false seen after an offline change shows that HandleChange
            /// itself cleared it.
            /// </summary>
            public bool ShouldBypassIntegrationEvents { get; set; } = true;
            public bool HasPositiveId => EntityId > 0;
        }

        private class Database : IDatabaseConnection
        {
            public List<ILocalChange> Saved { get; } = new List<ILocalChange>();
            public List<(string Query, object[] Args)> Executed { get; } = new List<(string, object[])>();

            public Task<int> ExecuteAsync(string query, params object[] args)
            {
                Executed.Add((query, args));
                // Reports one affected row; the property-save test expects SaveEntityProperty to
                // return this count unchanged.
                return Task.FromResult(1);
            }

            public Task SaveLocalChange(ILocalChange localChange)
            {
                Saved.Add(localChange);
                return Task.CompletedTask;
            }

            /// <summary>
            /// Every read method throws, so a handler path that reaches one fails the test instead
            /// of returning made-up data.
            /// </summary>
            public Task<T> FindAsync<T>(object pk) where T : new() => throw new NotSupportedException();
            public Task<T> FindAsync<T>(Expression<Func<T, bool>> predicate) where T : new() => throw new NotSupportedException();
            public Task<T> FindWithQueryAsync<T>(string query) where T : new() => throw new NotSupportedException();
            public Task<T> GetByIdAsync<T>(int? id) where T : class, IIdentifiableObject, new() => throw new NotSupportedException();
            public Task<int> TranslateId(string et, int eid) => throw new NotSupportedException();
            public Task<List<T>> QueryAsync<T>(string sql, params object[] args) where T : new() => throw new NotSupportedException();
            public Task InsertOrUpdateAsync<T>(T obj) where T : class, IIdentifiableObject, new() => throw new NotSupportedException();
        }

        /// <summary>Supplies the hooks that the app's entity handlers fill in.</summary>
        private class Handler : ValueHandler<int?>
        {
            public Handler(Database database) : base(database)
            {
            }

            public bool Syncs { get; set; }
            /// <summary>
            /// Holds the newValue that HandleChange passed on, so the zero test can see whether 0
            /// was turned into null.
            /// </summary>
            public object GeneratedNewValue { get; private set; }
            public List<ILocalChange> Uploaded { get; } = new List<ILocalChange>();

            public override ILocalChange GenerateLocalChange<TInfo>(TInfo propertyInfo, object oldValue, object newValue)
            {
                GeneratedNewValue = newValue;
                return new Change { EntityId = propertyInfo.EntityId, EntityType = propertyInfo.EntityType, EntityField = propertyInfo.PropertyName };
            }

            /// <summary>
            /// Answers with Syncs, letting a test decide whether a sync is treated as already
            /// handling the change.
            /// </summary>
            public override Task<bool> IsPerformingSync<TInfo>(ILocalChange change, TInfo propertyInfo, object value) => Task.FromResult(Syncs);

            public override Task UploadChange(ILocalChange change)
            {
                Uploaded.Add(change);
                return Task.CompletedTask;
            }
        }

        /// <summary>
        /// Builds the info for one OrderLine's Quantity cell. The entity id picks the row, and a
        /// negative id is the new-entity case in the upload test.
        /// </summary>
        private static PropertyCellInfo<int?> Quantity(int entityId)
            => new PropertyCellInfo<int?> { EntityId = entityId, EntityType = "OrderLine", PropertyName = "Quantity" };

        [Fact]
        public async Task AnOnlineChangeIsSavedAndUploadedUnlessASyncTakesItOrTheEntityIsNew()
        {
            var database = new Database();
            var handler = new Handler(database);

            // Id 7 online with no sync is saved and uploaded. Id -3 is saved but not uploaded, as
            // a new entity. Id 8 with Syncs on is saved but not uploaded. That gives three saves
            // and a single upload, which is the first save.
            await handler.HandleChange(Quantity(7), 1, 2, true);
            await handler.HandleChange(Quantity(-3), 1, 2, true);
            handler.Syncs = true;
            await handler.HandleChange(Quantity(8), 1, 2, true);

            Assert.Equal(3, database.Saved.Count);
            Assert.Equal(database.Saved[0], Assert.Single(handler.Uploaded));
            Assert.True(database.Saved[0].ShouldBypassIntegrationEvents);
        }

        [Fact]
        public async Task AnOfflineChangeIsKeptWithItsIntegrationEventsAndNotUploaded()
        {
            var database = new Database();
            var handler = new Handler(database);
            // Connectivity is process-wide state. The finally puts it back even if HandleChange
            // throws, so later tests in the collection run online.
            CrossConnectivity.Current.IsConnected = false;
            try
            {
                await handler.HandleChange(Quantity(7), 1, 2, true);
            }
            finally
            {
                CrossConnectivity.Current.IsConnected = true;
            }

            Assert.False(Assert.Single(database.Saved).ShouldBypassIntegrationEvents);
            Assert.Empty(handler.Uploaded);
        }

        [Fact]
        public async Task ZeroInAnOptionalFieldIsSavedAsNoValue()
        {
            var handler = new Handler(new Database());

            // With the last argument false, a new value of 0 reaches GenerateLocalChange as null;
            // with true, the 0 is passed on as is.
            await handler.HandleChange(Quantity(7), 1, 0, false);
            Assert.Null(handler.GeneratedNewValue);

            await handler.HandleChange(Quantity(7), 1, 0, true);
            Assert.Equal(0, handler.GeneratedNewValue);
        }

        [Fact]
        public async Task APropertySaveUpdatesTheEntityRowWithTheValueAsParameters()
        {
            var database = new Database();
            var info = Quantity(7);

            // Value 5 and timestamp 42L go in as ordered ? parameters, while the table, column and
            // id 7 are written into the statement text.
            var rows = await new Handler(database).SaveEntityProperty(info, 5, 42L);

            Assert.Equal(1, rows);
            var (query, args) = Assert.Single(database.Executed);
            Assert.Equal("UPDATE 'OrderLine' SET 'Quantity' = ?, LastUpdatedDateTime = ? WHERE Id = 7", query);
            Assert.Equal(new object[] { 5, 42L }, args);
        }

        [Fact]
        public async Task AnEntryWithNoLaterOneIsSavedOnceTheFilterWindowEnds()
        {
            // Each cell has its own handler. The window's wait may end a little early by the wall clock; each cell's
            // entry is saved all the same.
            var entries = Enumerable.Range(0, 40).Select(async i =>
            {
                // Staggers the 40 starts by 0 to 39 ms. Item1 comes back false for an entry that
                // is saved and true for one that a later entry replaced.
                await Task.Delay(i);
                return (await new Handler(new Database()).ShouldPerformValueSave(1, 2, Quantity(i + 1))).Item1;
            });
            Assert.DoesNotContain(true, await Task.WhenAll(entries));

            // A later entry of the same cell within the window skips the earlier one's save.
            var handler = new Handler(new Database());
            var first = handler.ShouldPerformValueSave(1, 2, Quantity(1));
            // The second entry for the same cell arrives 200 ms in, inside the first one's window.
            // So the first reports true, and the second, with nothing after it, reports false.
            await Task.Delay(200);
            Assert.False((await handler.ShouldPerformValueSave(2, 3, Quantity(1))).Item1);
            Assert.True((await first).Item1);
        }

        [Fact]
        public void AValueChangesOnlyWhenItDiffers()
        {
            var handler = new Handler(new Database());

            // A change is wanted when exactly one side is null or the values differ. Two nulls or
            // two equal values are not a change.
            Assert.True(handler.ShouldChange(null, 1));
            Assert.True(handler.ShouldChange(1, null));
            Assert.False(handler.ShouldChange(null, null));
            Assert.False(handler.ShouldChange(1, 1));
        }
    }
}
