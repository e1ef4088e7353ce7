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
    }
}
