using System.Linq;
using System.Threading.Tasks;
using Common.Database;
using Common.Helpers;
using Common.Models.Generated;
using Forms;
using Forms.ViewModels;
using ServicePro.Tests.CommonData;
using Xamarin.Forms;
using Xunit;
using Task = System.Threading.Tasks.Task;

namespace ServicePro.Tests.Forms.ViewModels
{
    /// <summary>
    /// A field's visibility setting opened in developer mode, as Edit FVS opens it: saved first,
    /// then its page shown modally with only its id.
    /// </summary>
    [Collection(nameof(DependencyManager))]
    public class FieldVisibilitySettingsDetailViewModelTests : IClassFixture<CompanyDatabase>
    {
        readonly CompanyDatabase _databases;

        public FieldVisibilitySettingsDetailViewModelTests(CompanyDatabase databases)
        {
            _databases = databases;
            FormsApp.Start();
        }

        async Task<FieldVisibilitySettingsDetailViewModel> Open(string name)
        {
            var db = await _databases.Open(name);
            await db.InsertAsync(new FieldVisibilitySettings { Id = 7, EntityType = nameof(OrderLine), FieldName = nameof(OrderLine.Quantity), Platform = "M", ShowOnMobile = true, ScreenName = "" });
            var vm = new FieldVisibilitySettingsDetailViewModel(7);
            await vm.LoadData();
            return vm;
        }

        /// <summary>Saving the opened setting updates its row rather than inserting it again.</summary>
        [Fact]
        public async Task SavingTheOpenedSettingUpdatesItsRow()
        {
            var vm = await Open("fvs-save");
            Application.Current.MainPage = new ContentPage();
            await FormsNavigator.Instance.PushModalAsync(new ContentPage());

            await vm.SaveChanges(default);

            var row = Assert.Single(await DM.CDB.Table<FieldVisibilitySettings>().ToListAsync());
            Assert.Equal(7, row.Id);
            Assert.Null(row.ScreenName);
            Assert.False(FormsNavigator.Instance.ShowingModal);
        }

        /// <summary>
        /// Given screens, the setting keeps the first as its screen name and each other screen gets
        /// a setting of its own.
        /// </summary>
        [Fact]
        public async Task EachScreenGivenIsStoredOnASetting()
        {
            var vm = await Open("fvs-screens");

            await vm.CreateFVSForAllProvided(new[] { "Inspection", "Task" }, false);

            var rows = await DM.CDB.Table<FieldVisibilitySettings>().ToListAsync();
            Assert.Equal(new[] { "InspectionEntry", "TaskEntry" }, rows.OrderByDescending(x => x.Id).Select(x => x.ScreenName));
        }
    }
}
