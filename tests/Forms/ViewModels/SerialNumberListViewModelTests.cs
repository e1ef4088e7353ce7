/*
 * Checks that the serial picker for an inventory line lists only the item's serials in the line's
 * warehouse that no order line holds, in serial order, using a company database opened through the
 * class fixture.
 */
using System.Linq;
using Common.Models.Generated;
using Forms.ViewModels;
using ServicePro.Tests.CommonData;
using ViewModels;
using Xunit;
using Task = System.Threading.Tasks.Task;

namespace ServicePro.Tests.Forms.ViewModels
{
    [Collection(nameof(Common.Helpers.DependencyManager))]
    public class SerialNumberListViewModelTests : IClassFixture<CompanyDatabase>
    {
        readonly CompanyDatabase _databases;

        public SerialNumberListViewModelTests(CompanyDatabase databases)
        {
            _databases = databases;
            // xUnit builds a new instance for each test, so the app is started again before every
            // test in the class.
            FormsApp.Start();
        }

        /// <summary>
        /// Adding serials to an inventory line offers only the item's serials in the line's
        /// warehouse that no order line holds yet, in serial order.
        /// </summary>
        [Fact]
        public async Task OnlyFreeSerialsOfTheItemInTheWarehouseAreOffered()
        {
            var db = await _databases.Open("serial-pick");
            await db.InsertAsync(new Warehouse { Id = 1, WarehouseName = "Van 1", WarehouseNumber = "V1" });
            await db.InsertAllAsync(new[]
            {
                new SerialNumber { Id = 11, Serial = "B-200", InventoryId = 5, WarehouseId = 1 },
                new SerialNumber { Id = 12, Serial = "A-100", InventoryId = 5, WarehouseId = 1 },
                new SerialNumber { Id = 13, Serial = "A-150", InventoryId = 5, WarehouseId = 1, OrderLineId = 9 },
                new SerialNumber { Id = 14, Serial = "A-160", InventoryId = 5, WarehouseId = 2 },
                new SerialNumber { Id = 15, Serial = "A-170", InventoryId = 6, WarehouseId = 1 },
            });

            // Settings are reloaded after the rows are inserted and before the view model is
            // built.
            await Common.Helpers.SettingsAbstraction.ReloadSettings();
            // The 5 and the 1 match the InventoryId and WarehouseId given to the rows above.
            var list = new SerialNumberListViewModel(5, 1, 10);
            await list.LoadData();

            Assert.Equal(new[] { 12, 11 }, list.Contents.Cast<EntityCellViewModel>().Select(x => x.EntityId));
        }
    }
}
