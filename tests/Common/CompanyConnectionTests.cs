/*
 * Integration tests of the company database layer. They cover inserting and reading models,
 * merging edits into local change records, recording deletions, and the queries for labour time
 * and revenue codes. One CompanyDatabase fixture is shared by every test in the class, and each
 * test opens a database under its own name. The collection attribute groups the class with the
 * others named after DependencyManager, which xUnit runs one at a time instead of in parallel.
 */
using System.Linq;
using System.Threading.Tasks;
using Common.Database;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;
using Xunit;
using Task = System.Threading.Tasks.Task;

namespace ServicePro.Tests.CommonData
{
    [Collection(nameof(DependencyManager))]
    public class CompanyConnectionTests : IClassFixture<CompanyDatabase>
    {
        readonly CompanyDatabase _databases;

        public CompanyConnectionTests(CompanyDatabase databases) => _databases = databases;

        [Fact]
        public async Task SavesAndReadsModelsAndKeepsOneChangePerEditedField()
        {
            var db = await _databases.Open("saves");
            await db.InsertAsync(new Order { Id = 5, OrderNumber = "WO-5", Description = "Leak" });

            var order = await db.GetByIdAsync<Order>(5);
            Assert.Equal("WO-5", order.OrderNumber);

            order.Description = "Leak fixed";
            await db.UpdateAsync(order);
            await db.SaveLocalChangeAsync(new LocalChange(order, nameof(Order.Description), "Leak", "Leak fixed"));
            // A second change to the same field is expected to merge into the first record: the
            // old value stays "Leak" from the first change and the new value becomes "Leak fixed
            // twice" from the second.
            await db.SaveLocalChangeAsync(new LocalChange(order, nameof(Order.Description), "Leak fixed", "Leak fixed twice"));

            // The file is reopened, so what follows was read back from disk.
            db = await _databases.Open("saves");
            Assert.Equal("Leak fixed", (await db.GetByIdAsync<Order>(5)).Description);
            var change = Assert.Single(await db.GetAllWhereAsync<LocalChange>(x => x.EntityType == nameof(Order) && x.EntityId == 5));
            Assert.Equal(nameof(Order.Description), change.EntityField);
            Assert.Equal("Leak", change.OldValue);
            Assert.Equal("Leak fixed twice", change.NewValue);
            Assert.Equal("STRING", change.ValueType);
            Assert.True(change.IsReadyToSend);
        }

        [Fact]
        public async Task DeletingAModelDropsItsChangesAndRecordsTheDeletionOfServerRecordsOnly()
        {
            var db = await _databases.Open("deletes");
            var served = new Order { Id = 7, OrderNumber = "WO-7" };
            // The test treats the positive id as a server record and the negative one as made on
            // the device; only the positive one should leave a DeletedItem.
            var local = new Order { Id = -1, OrderNumber = "NEW" };
            await db.InsertAsync(served);
            await db.InsertAsync(local);
            await db.SaveLocalChangeAsync(new LocalChange(served, nameof(Order.OrderNumber), "WO-7", "WO-7A"));
            await db.SaveLocalChangeAsync(new LocalChange(local, nameof(Order.OrderNumber), null, "NEW-1"));

            await db.DeleteModelAsync(served);
            await db.DeleteModelAsync(local);

            Assert.Empty(await db.Table<Order>().ToListAsync());
            Assert.Empty(await db.Table<LocalChange>().ToListAsync());
            var deleted = Assert.Single(await db.Table<DeletedItem>().ToListAsync());
            Assert.Equal((nameof(Order), 7), (deleted.EntityType, deleted.EntityId));
        }

        [Fact]
        public async Task LabourOfAnOrderIsFilteredByTechUserLineAndSegment()
        {
            var db = await _databases.Open("labour");
            await db.InsertAllAsync(new object[]
            {
                new OrderSegment { Id = 1, OrderId = 10 }, new OrderSegment { Id = 2, OrderId = 10 }, new OrderSegment { Id = 3, OrderId = 11 },
                new OrderLine { Id = 21, OrderSegmentId = 1 }, new OrderLine { Id = 22, OrderSegmentId = 2 }, new OrderLine { Id = 23, OrderSegmentId = 3 },
                new ActualTime { Id = 31, ActualOrderLineId = 21, ServiceTechId = 5, CreatedUserId = 8 },
                new ActualTime { Id = 32, ActualOrderLineId = 22, ServiceTechId = 6, CreatedUserId = 9 },
                new ActualTime { Id = 33, ActualOrderLineId = 21, ServiceTechId = 6, CreatedUserId = 9 },
                new ActualTime { Id = 34, ActualOrderLineId = 23, ServiceTechId = 5, CreatedUserId = 8 }
            });

            // Ids are sorted so the checks ignore the order in which the queries return rows.
            int[] Ids(System.Collections.Generic.List<ActualTime> times) => times.Select(x => x.Id).OrderBy(x => x).ToArray();
            Assert.Equal(new[] { 31, 32, 33 }, Ids(await db.GetActualTimesOnOrder(10)));
            Assert.Equal(new[] { 31 }, Ids(await db.GetActualTimesForTechOnOrder(10, 5)));
            Assert.Equal(new[] { 32, 33 }, Ids(await db.GetActualTimesForUserOnOrder(10, 9)));
            Assert.Equal(new[] { 31, 33 }, Ids(await db.GetActualTimeForOrderLineOnOrder(10, 21, null)));
            Assert.Equal(new[] { 33 }, Ids(await db.GetActualTimeForOrderLineOnOrder(10, 21, 6)));
            Assert.Equal(new[] { 32 }, Ids(await db.GetActualTimesOnSegment(2)));
            // One entry a line: line 21's two entries stand as one that can't be deleted alone.
            var perLine = await db.GetActualTimesOnOrderLines(10, new System.Collections.Generic.List<OrderLine> { new OrderLine { Id = 21 } }, distinctByOrderLine: true);
            Assert.False(Assert.Single(perLine).CanDelete);
        }

        [Fact]
        public async Task ARevenueCodeComesFromTheResourcesRateBeforeItsCategorysInItsCompany()
        {
            var db = await _databases.Open("revenue");
            // Resource 7 has rates in companies 2 and 1, and category 4 has one in company 1.
            await db.InsertAllAsync(new object[]
            {
                new EMRR { Id = 1, ResourceCategoryId = 4, RevenueCodeId = 100, VistaEMCo = 1 },
                new EMRR { Id = 2, ResourceId = 7, RevenueCodeId = 200, VistaEMCo = 2 },
                new EMRR { Id = 3, ResourceId = 7, RevenueCodeId = 300, VistaEMCo = 1 }
            });

            // Resource 7 in company 1 gives 300 from its own rate, ahead of category 4's 100 and
            // passing over the company 2 rate of 200. Resource 8 has no rate, so category 4 gives
            // 100, and category 5 has none either, so that result is null.
            Assert.Equal(300, await db.GetFirstRevenueIdByResource(7, 4, 1, null));
            Assert.Equal(100, await db.GetFirstRevenueIdByResource(8, 4, 1, null));
            Assert.Null(await db.GetFirstRevenueIdByResource(8, 5, 1, null));
        }
    }
}
