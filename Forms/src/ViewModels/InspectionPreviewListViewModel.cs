/*
 * Lists the inspections as one cell per inspection number, syncs on pull-to-refresh and opens the
 * preview list for a tapped inspection. LoadData reads the non-deleted inspections, turns each
 * into a cell through CellProvider and hands the whole set to the list. PullToRefresh runs one of
 * three sync requests and then always reloads through LoadData. Selecting a cell is guarded by
 * _isSelectingInspection, so only one lookup and page push can run at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using Common.Attributes;
using Common.Database;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;
using Forms.Providers;
using Forms.Views;
using ViewModels;
using ViewModels.Infos;

namespace Forms.ViewModels
{
    [ViewType(typeof(EntityListPage))]
    public class InspectionPreviewListViewModel : ListViewModel<ICellViewModel>
    {
        public InspectionPreviewListViewModel() : base(DependencyManager.GetInfo<CollectionPageInfo<ICellViewModel>>(x => x.CreateCollectionPage<ICellViewModel>()))
        {
            LocalizationKey = LLR.Instance.InspectionsKey;
            Icon = ImagesHelper.Instance.InspectionMenu;
            DisplayOrderHeader = false;
            SetTitle(LLR.Instance.MobileSelectInspection);
            // Pull-to-refresh is offered only when the new sync setting is on.
            RefreshEnabled = AppSettings.UseNewSync;
        }

        /// <summary>
        /// Set while a tapped inspection is being looked up and pushed, so repeated taps are
        /// ignored until the finally block clears it.
        /// </summary>
        bool _isSelectingInspection;

        public override IAsyncCommand RefreshCommand =>
            new AsyncRelayCommand(PullToRefresh);

        async Task PullToRefresh(CancellationToken token = default)
        {
            // If the sync helper refuses to start, no sync request is made, but the reset and
            // reload below still run.
            if (await Helpers.SyncHelper.InitiatePullToRefresh(this))
            {
                // Cells flagged as missing data decide the request: their ids are synced if there
                // are any. Otherwise an empty list asks for inspections with null, and a complete
                // list just ends the refresh.
                var cvmsWithMissingData = Source.Where(x => x.IsDataMissing);
                if (cvmsWithMissingData.Any())
                {
                    await Common.Sync.SyncDataController.Instance.InspectionDataPullToRefresh(cvmsWithMissingData.Select(x => x.EntityId).ToList());
                }
                else
                {
                    //They must want to pull down more inspections.
                    if (Source.Count == 0)
                    {
                        await Common.Sync.SyncDataController.Instance.InspectionDataPullToRefresh(null);
                    }
                    else
                    {
                        Common.Sync.SyncDataController.Instance.FinishPullToRefresh();
                    }
                }
            }

            // Runs on every path, so the refresh state is cleared and the list reloaded even when
            // no sync was started.
            Helpers.SyncHelper.ResetPullToRefresh(this);
            await LoadData();
        }

        public override async Task LoadData()
        {
            var neededColumns = new List<string>() { nameof(Inspection.Id), nameof(Inspection.InspectionName), nameof(Inspection.InspectionNumber) };
            // GROUP BY InspectionNumber yields one row per number, so an inspection stored in
            // several rows shows as a single cell. Only the Id, name and number columns are read.
            var inspectionTests = await DM.CDB.QueryAsync<Inspection>("SELECT " + string.Join(",", neededColumns) + $" FROM {nameof(Inspection)} WHERE {nameof(Common.Models.ISPXModel.IsDeleted)} = 0 GROUP BY {nameof(Inspection.InspectionNumber)}");
            var cells = new List<EntityCellViewModel>();
            foreach (var inspection in inspectionTests)
            {
                // Cells are built one at a time, in query order.
                cells.Add(await CellProvider.Instance.GetInspectionCellViewModel(inspection));
            }

            Reset(cells);
        }

        protected override async Task OnBaseViewModelSelected(ICellViewModel o)
        {
            if (o is EntityCellViewModel entityCell)
            {
                if (_isSelectingInspection)
                {
                    return;
                }

                // Cells whose data is missing only show an alert and never navigate.
                if (entityCell.IsDataMissing)
                {
                    await FormsDialoger.Instance.DisplayAlert(LLR.Instance.MissingData, LLR.Instance.MissingDataDetails, LLR.Instance.Ok);
                    return;
                }

                try
                {
                    _isSelectingInspection = true;
                    // The tapped cell's id is turned back into its inspection number, and the next
                    // page is built from that number rather than from the id.
                    var invNumResult = await DM.CDB.FindWithQueryAsync<SingleColumnSelector<string>>($"SELECT {nameof(Inspection.InspectionNumber)} AS Result FROM {nameof(Inspection)} WHERE {nameof(Inspection.Id)} = {entityCell.EntityId}");
                    await FormsNavigator.Instance.PushPageAsync(ViewFactory.CreatePage(new InspectionVersionPreviewListViewModel(invNumResult.Result))).ConfigureAwait(false);
                }
                finally
                {
                    // Clears the guard even when the lookup or navigation throws, so later taps
                    // work again.
                    _isSelectingInspection = false;
                }
            }
        }
    }
}
