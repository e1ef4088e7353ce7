using System.Linq;
using System.Threading.Tasks;
using Common.Database;
using Common.Helpers;
using Common.Models;
using Forms;
using Forms.Helpers;
using ServicePro.Tests.CommonData;
using ViewModels.Infos;
using Xunit;
using Task = System.Threading.Tasks.Task;

namespace ServicePro.Tests.Forms.ViewModels
{
    [Collection(nameof(DependencyManager))]
    public class EntityValueHandlerTests : IClassFixture<CompanyDatabase>
    {
        readonly CompanyDatabase _databases;

        public EntityValueHandlerTests(CompanyDatabase databases) => _databases = databases;

        /// <summary>
        /// A property cell's edit goes through its value handler, which keeps the change for the
        /// sync to send; the entity is a local one (negative id), so nothing is sent at once.
        /// </summary>
        [Fact]
        public async Task AnEditedFieldIsKeptAsALocalChange()
        {
            var db = await _databases.Open("field-save");
            DatabaseHelper.Instance.InitalizeConnection(db);
            var info = new PropertyCellInfo<string> { EntityId = -7, EntityType = "Customer", PropertyName = "CustomerName" };

            await new EntityValueHandler<string>().HandleChange(info, "Acme", "Acme Ltd", false);

            LocalChange change = null;
            for (var attempt = 0; attempt < 100 && change == null; attempt++)
            {
                change = (await db.GetAllWhereAsync<LocalChange>(x => x.EntityType == "Customer" && x.EntityId == -7)).SingleOrDefault();
                if (change == null)
                    await Task.Delay(20);
            }

            Assert.NotNull(change);
            Assert.Equal(("CustomerName", "Acme", "Acme Ltd"), (change.EntityField, change.OldValue, change.NewValue));
        }

        /// <summary>
        /// A status syncs at once only when the MobileStatusesTriggeringSync option names it as a
        /// whole entry: with "12" listed, status 1 is not one of them.
        /// </summary>
        [Fact]
        public async Task AStatusTriggersTheSyncOnlyWhenTheOptionNamesIt()
        {
            var db = await _databases.Open("status-sync");
            DatabaseHelper.Instance.InitalizeConnection(db);
            await db.InsertAsync(new Common.Models.Generated.Options { Id = 1, OptionNumber = "MobileStatusesTriggeringSync", Value = "12|ONSITE" });
            var info = new PickerCellInfo<Common.Models.Generated.AppointmentStatus> { EntityId = 1, EntityType = "Appointment", PropertyName = "AppointmentStatusId" };
            var change = new LocalChange { IsReadyToSend = true };

            Assert.False(await new EntityPickerValueHandler<Common.Models.Generated.AppointmentStatus>().IsPerformingSync(change, info, new Common.Models.Generated.AppointmentStatus { Id = 1, CodeNumber = "SITE" }));
            Assert.True(change.IsReadyToSend);
        }
    }
}
