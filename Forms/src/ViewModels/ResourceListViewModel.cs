/*
 * Lists active resources the user can pick to add, with an item counted as picked when its cell is
 * marked added and keyed by the entity id. LoadData first finds the EM company and the distinct
 * resource and category ids from undeleted EMRR rows. It then runs the base query, whose WHERE
 * part comes from CreateWhereSection, and maps the results to cells. CreateWhereSection reads the
 * fields that LoadData fills, so it must run after them.
 */
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;
using ViewModels;
using ViewModels.Infos;
using Common.Helpers;
using static Common.Database.DM;
using Common.Sync;
using Forms.Helpers;
using Forms.Providers;
using Common.Attributes;
using Common.Models.Generated;
using Forms.Views;
using Common.Models;
using Pelravel.MobileServices;
using Resource = Common.Models.Generated.Resource;


namespace Forms.ViewModels
{
    [ViewType(typeof(EntityListPage), typeof(EntityAddCell))]
    public class ResourceListViewModel : PickListViewModel<IEnumerable<int>, int, EntityCellViewModel, Resource>
    {
        List<EMRR> _resourceIds;
        List<EMRR> _resourceCategoryIds;
        byte emco;

        /// <summary>
        /// A null cell counts as not added.
        /// </summary>
        public ResourceListViewModel() : base(x => x?.IsAdded ?? false, x => x.EntityId)
        {
            LocalizationKey = LLR.Instance.MobileAddResources;
            BarCodeScanEnabled = CrossHardwareInfo.Current.HasRearCamera;
            // Only these columns are requested for the resource query.
            DesiredPropertiesForQuery = new List<string> { "Id", "ResourceNumber", "Description" };
            RefreshEnabled = AppSettings.UseNewSync;
        }

        public override async Task LoadData()
        {
            var smco = DependencyManager.GetService<IVistaCompanyFinder>().GetSMCo();
            // The EM company is resolved from the SM company and is used by the Vista filter.
            emco = DependencyManager.GetService<IVistaCompanyFinder>().GetEMCo(smco);
            _resourceIds = await CDB.QueryAsync<EMRR>("SELECT DISTINCT ResourceId FROM EMRR WHERE ResourceId IS NOT NULL AND IsDeleted = 0");
            // Only non-null ids from undeleted rows are read, each one once.
            _resourceCategoryIds = await CDB.QueryAsync<EMRR>("SELECT DISTINCT ResourceCategoryId FROM EMRR WHERE ResourceCategoryId IS NOT NULL AND IsDeleted = 0");

            await ResetAsync((await CDB.QueryAsync<Resource>(CreateQuery())).Select(x => CellProvider.Instance.GetResourceCellViewModel(x)));
        }

        public override string CreateWhereSection()
        {
            // Only on Vista: with emco 1 this gives "AND VistaEMCo = 1".
            var vistaEmCoWhere = SettingsAbstraction.Instance.IsVista ? $"AND {nameof(Resource.VistaEMCo)} = {emco}" : string.Empty;
            // A resource qualifies when its own id or its category id is listed. For example, ids
            // 3 and 7 give "Id IN (3, 7)".
            return $"WHERE IsDeleted = 0 {vistaEmCoWhere} AND IsActive = 1 AND (Id IN ({string.Join(", ", _resourceIds.Select(x => x.ResourceId))}) OR ResourceCategoryId IN ({string.Join(", ", _resourceCategoryIds.Select(x => x.ResourceCategoryId))}))";
        }

        public override IAsyncCommand RefreshCommand => new AsyncRelayCommand(PullToRefresh);

        private async Task PullToRefresh(System.Threading.CancellationToken token = default(System.Threading.CancellationToken))
        {
            if (await SyncHelper.InitiatePullToRefresh(this))
            {
                await SyncDataController.Instance.ResourceListPullToRefresh();
            }

            SyncHelper.ResetPullToRefresh(this);
            // The list is always reloaded, which reads EMRR again.
            await LoadData();
        }
    }
}
