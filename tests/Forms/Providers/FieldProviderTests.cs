/*
 * Builds the order section's cell view models over a company database, as the order page does, and
 * checks each cell's property name, title and value. The fixture's database, the Forms app started
 * once per process and the order field provider registered in the constructor must all be in place
 * first. Dispose initializes the settings again with nulls, so the loaded company settings don't
 * carry over.
 */
using System;
using System.Linq;
using Common.Helpers;
using Common.Models.Generated;
using Forms.FieldProviders;
using Forms.ViewModels;
using ServicePro.FieldProviders;
using ServicePro.Tests.CommonData;
using ViewModels;
using Xamarin.Forms;
using Xunit;
using Task = System.Threading.Tasks.Task;

namespace ServicePro.Tests.Forms.Providers
{
    [Collection(nameof(DependencyManager))]
    public class FieldProviderTests : IClassFixture<CompanyDatabase>, IDisposable
    {
        readonly CompanyDatabase _databases;

        public FieldProviderTests(CompanyDatabase databases)
        {
            _databases = databases;
            FormsApp.Start();
            // Permissions come from options unless the settings say to use the roles and rights
            // configuration.
            PermissionManager.Instance.ShouldUseOptions = !SettingsAbstraction.Instance.UseRolesAndRightsConfiguration;
            // As the app head registers it.
            DependencyService.Register<IOrderFieldProvider, ServiceProOrderFieldProvider>();
        }

        public void Dispose() => SettingsAbstraction.Initialize(null, null);

        /// <summary>
        /// The order page's order section: the customer's and order's fields in their places,
        /// those the company hides left out, those it shows put in, each with its label and value.
        /// </summary>
        [Fact]
        public async Task AnOrdersCellsAreItsVisibleFieldsWithTheirValues()
        {
            var db = await _databases.Open("order-cells");
            var orderDate = new DateTime(2026, 3, 2, 0, 0, 0, DateTimeKind.Utc);
            // The visibility rows decide the cells: CustomerName and Description are shown, while
            // JobNumber and OrderedBy are hidden.
            await db.InsertAllAsync(new object[]
            {
                new Settings { Id = 1, MobileOrdersEnabled = true },
                new Customer { Id = 1, CustomerNumber = "C100", CustomerName = "Acme Foods" },
                new Order { Id = 1, OrderNumber = "1001", CustomerId = 1, CustomerPO = "PO-77", OrderDate = orderDate, JobNumber = "J-9", Description = "Rooftop unit not cooling" },
                new FieldVisibilitySettings { Id = 1, EntityType = nameof(Customer), FieldName = nameof(Customer.CustomerName), ShowOnMobile = true },
                new FieldVisibilitySettings { Id = 2, EntityType = nameof(Order), FieldName = nameof(Order.JobNumber), ShowOnMobile = false },
                new FieldVisibilitySettings { Id = 3, EntityType = nameof(Order), FieldName = nameof(Order.OrderedBy), ShowOnMobile = false },
                new FieldVisibilitySettings { Id = 4, EntityType = nameof(Order), FieldName = nameof(Order.Description), ShowOnMobile = true },
            });
            // Settings are reloaded after the Settings row is inserted, so MobileOrdersEnabled
            // takes effect.
            await SettingsAbstraction.ReloadSettings();
            // As the order page reads its order and settings.
            var order = await db.GetByIdAsync<Order>(1);
            // Linking gives the order its customer, whose name the first cell shows.
            await ObjectLinkHelper.LinkCustomerToOrderAsync(order);
            // Customer's settings are asked for along with the order's, so the CustomerName row
            // counts.
            var settings = await order.GetFieldVisibilitySettingsForModel("", false, new[] { nameof(Customer) });

            var cells = (await order.CellViewModels(settings)).ToList();

            // Titles are property names split before each capital, so CustomerPO reads Customer P
            // O and SLADate reads S L A Date. SLADate is never set and is expected with a null
            // value, and JobNumber, hidden, is absent.
            Assert.Equal(new (string, string, object)[]
            {
                ("CustomerName", "Customer Name", "Acme Foods"),
                ("CustomerPO", "Customer P O", "PO-77"),
                ("OrderDate", "Order Date", orderDate),
                ("OrderNumber", "Order Number", "1001"),
                ("SLADate", "S L A Date", null),
                ("Description", "Description", "Rooftop unit not cooling"),
            }, cells.Select(c => (c.PropertyName, c.Title, c.GetPropertyValue())));
        }
    }
}
