/*
 * Shows the inspection order lines of the order held in ViewModelCache as a searchable list of
 * cells, sorted by completion time and then by a chosen order-line field. Tapping a cell opens
 * that line's page. Pull-to-refresh syncs the cells that lack data and then reloads the list. The
 * add action creates inspections on the order's first open segment. A barcode scan finds a repair
 * item by serial number, can attach configured inspections to it, and then opens one of its
 * inspections.
 */
using Common.Attributes;
using Common.Extensions;
using System.Threading.Tasks;
using Common.Models.Generated;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Common.Helpers;
using Pelravel.MobileServices;
using System.Threading;
using Common.Sync;
using Common.Database;
using Newtonsoft.Json;
using System;
using ViewModels;
using Common;
using Common.Factory;
using ViewModels.Infos;
using Xamarin.Forms;
using Forms.Views;
using Forms.Helpers;
using Forms.Providers;

namespace Forms.ViewModels
{
    [ViewType(typeof(EntityListPage))]
    public class InspectionLineListViewModel : ListViewModel<ICellViewModel>
    {
        /// <summary>
        /// Scanning needs both the launch-on-scan setting and a rear camera. Adding needs the Add
        /// right on Inspection. Refresh is offered only with the new sync.
        /// </summary>
        public InspectionLineListViewModel(int orderId) : base(DependencyManager.GetInfo((IInfoFactory x) => x.CreateCollectionPage<ICellViewModel>()))
        {
            LocalizationKey = LLR.Instance.InspectionsKey;
            BarCodeScanEnabled = SettingsAbstraction.Instance.LaunchInspectionOnBarcodeScan && CrossHardwareInfo.Current.HasRearCamera;
            Icon = ImagesHelper.Instance.InspectionMenu;
            AddEnabled = PermissionManager.Instance.HasRight<Inspection>(RightAction.Add, RightState.Any);
            RefreshEnabled = AppSettings.UseNewSync;
        }

        public override async Task LoadData()
        {
            try
            {
                //get orderline and source info
                bool sortAscP = true;
                // CreatedDateTime is passed as the default field. The direction starts ascending
                // and comes back through the ref flag.
                var sortP = GetOrderLineSortField(nameof(OrderLine.CreatedDateTime), ref sortAscP);

                // Lines with no result, or a result with no completion time, map to
                // DateTime.MaxValue, so ascending order puts completed inspections first, earliest
                // first. For example, lines completed at 9:00 and 10:00 and one still open come
                // out as 9:00, 10:00, open. The field from above is passed after this as the
                // second sort.
                SortColumn repPrior = new SortColumn((Expression<Func<OrderLine, DateTime>>)(p => (p.InspectionResult == null ? DateTime.MaxValue :
                                                        (p.InspectionResult.CompletedDateTime == null ? DateTime.MaxValue :
                                                        p.InspectionResult.CompletedDateTime.Value))), true);

                SortColumn firstSort = new SortColumn(sortP, sortAscP);
                var lines = await DM.CDB.GetInspectionOrderLines(ViewModelCache.Instance.OrderId, true);
                var list = new List<EntityCellViewModel>();

                // Cells are built one at a time and each is awaited, so the list keeps the sorted
                // order.
                foreach (var t in lines.OrderByHelper(repPrior, firstSort).AsEnumerable())
                {
                    var cell = await CellProvider.Instance.GetInspectionLineCellViewModel(t);
                    list.Add(cell);
                }

                // The cells are replaced in one step, and the text search is then run against the
                // new contents.
                Reset(list);
                await PerformTextSearch();

                repPrior = null;
                firstSort = null;
                list = null;
            }
            catch (Exception)
            {
                // Any exception shows a generic load-failure alert and is not rethrown. If it
                // happens before Reset, the list keeps its previous cells.
                await FormsDialoger.Instance.DisplayAlert(LLR.Instance.MobileDataLoadFailedHeader, LLR.Instance.MobileDataLoadFailedError, LLR.Instance.Ok);
            }

        }

        /// <summary>
        /// Only cells flagged as missing data are synced, by their entity ids. If none are flagged,
        /// the refresh is finished at once. The refresh state is reset and the list reloaded
        /// whether or not the refresh started.
        /// </summary>
        private async Task PullToRefresh(CancellationToken token = default)
        {
            if (await SyncHelper.InitiatePullToRefresh(this))
            {
                var cells = Source.SelectWhere<ICellViewModel, EntityCellViewModel>(x => x as EntityCellViewModel, x => x.IsDataMissing);
                if (cells.Any())
                {
                    await SyncDataController.Instance.InspectionLineListPullToRefresh(cells.Select(x => x.EntityId).ToList(), true);
                }
                else
                {
                    //Finish PTR if no cells have missing data
                    SyncDataController.Instance.FinishPullToRefresh();
                }
            }
            //Call here in the case when no records need syncing after the PTR and no live event is fired
            SyncHelper.ResetPullToRefresh(this);

            await LoadData();
        }

        /// <summary>
        /// A new command object is returned on every read of the property.
        /// </summary>
        public override IAsyncCommand RefreshCommand => new AsyncRelayCommand(PullToRefresh);

        /// <summary>
        /// The checks run in order: cell type, then the tap right, then missing data. Each one
        /// returns early, so no page is built for a cell that fails a check.
        /// </summary>
        protected override async Task OnBaseViewModelSelected(ICellViewModel c)
        {
            if (!(c is InspectionLineCellViewModel ecvm))
            {
                return;
            }
            if (!await this.CheckHasTapRight<Inspection>())
            {
                return;
            }
            if(ecvm.IsDataMissing)
            {
                await FormsDialoger.Instance.DisplayAlert(LLR.Instance.MissingData, LLR.Instance.MissingDataDetails, LLR.Instance.Ok);
                return;
            }
            var oll = await DM.CDB.TranslateId(nameof(OrderLine), ecvm.EntityId); 
            var lineInfo = new InspectionLineViewModel(oll, ecvm, true);
            var inspectionLinePage = ViewFactory.CreatePage(lineInfo);
            // In bypass mode the inspection opens first. The line page is then inserted beneath
            // the top page of the navigation stack, so going back lands on it. The insert is
            // skipped while a modal is showing.
            if (SettingsAbstraction.Instance.MobileBypassInspectionLanding)
            {
                //no need to navigate to full list because the back button on the first screen takes you back to the full list
                await lineInfo.OpenInspectionAsync();
                if (!FormsNavigator.Instance.ShowingModal)
                {
                    FormsNavigator.Instance.InsertPageBefore(inspectionLinePage, FormsNavigator.Instance.NavigationStack[FormsNavigator.Instance.NavigationStack.Count - 1]);
                }
            }
            else
            {
                await FormsNavigator.Instance.PushPageAsync(inspectionLinePage, false);
            }
            return;
        }

        private Task OnClose()
        {
            return base.OnViewAppearing();
        }

        /// <summary>
        /// Inspections are added only to the current order's first open segment. With no open
        /// segment, an alert is shown and nothing is created.
        /// </summary>
        protected override async Task ExecuteAddAction()
        {
            var os = await ViewModelCache.Instance.CurrentOrder.GetFirstOpenOrderSegment();
            if (os == null)
            {
                await FormsDialoger.Instance.AlertNoOpenSegment();
                return;
            }
            await EntityCreator.AddInspections(os.Id);
        }

        protected async override Task ExecuteScanCommand(CancellationToken token = default)
        {
            // The scanned value also becomes SearchText. A null or empty scan returns with nothing
            // opened.
            BarcodeScannerActive = true;
            var serial = SearchText = await BarcodeScannerHelper.ScanBarcode();
            BarcodeScannerActive = false;

            if (string.IsNullOrEmpty(serial))
            {
                return;
            }

            // With this setting off, a scan only fills the search text.
            if (SettingsAbstraction.Instance.LaunchInspectionOnBarcodeScan)
            {
                // The repair item must match the serial number and belong to the current order.
                var repairItem = await DM.CDB.FindAsync<RepairItem>(x => x.SerialNumber == serial && x.OrderId == ViewModelCache.Instance.OrderId);
                if (repairItem == null)
                {
                    await FormsDialoger.Instance.DisplayAlert(LLR.Instance.MobileNoRepairItemFound, string.Format(LLR.Instance.MobileNoRepairItemWithThisSerialNumberFormat, serial), LLR.Instance.Ok);
                    return;
                }

                // Loads only Id, InspectionId and InspectionResultId for lines that have an
                // inspection and belong to this repair item. Both the lines and their segments
                // must be non-deleted and within the current order.
                var inspectionsOnRepairItem = await DM.CDB.QueryAsync<OrderLine>($@"SELECT Id, InspectionId, InspectionResultId FROM {nameof(OrderLine)} " + 
                    $@"WHERE OrderSegmentId IN " +
                    $@"(SELECT {nameof(OrderSegment.Id)} FROM {nameof(OrderSegment)} WHERE {nameof(OrderSegment.OrderId)} = {ViewModelCache.Instance.OrderId} " +
                    $@"AND {nameof(Common.Models.ISPXModel.IsDeleted)} = 0) " +
                    $@"AND {nameof(Common.Models.ISPXModel.IsDeleted)} = 0 AND " +
                    $@"{nameof(OrderLine.InspectionId)} IS NOT NULL AND {nameof(OrderLine.RepairItemId)} = {repairItem.Id}");
                if (SettingsAbstraction.Instance.InspectionsToAddOnBarCodeScan.Any())
                {
                    // One "?" placeholder is written per configured inspection number, and the
                    // numbers are passed as the matching parameters. Only active, published,
                    // non-deleted inspections qualify.
                    var newInspections = await DM.CDB.QueryAsync<Inspection>("SELECT * FROM " + nameof(Inspection) + " WHERE " +
                    nameof(Inspection.Active) + " AND " + nameof(Inspection.Published) + " AND IsDeleted = 0 AND " +
                    $@"{nameof(Inspection.InspectionNumber)} IN ({string.Join(", ", SettingsAbstraction.Instance.InspectionsToAddOnBarCodeScan.Select(x => "?"))})",
                    SettingsAbstraction.Instance.InspectionsToAddOnBarCodeScan.Cast<object>().ToArray());

                    List<OrderLine> newLines = new List<OrderLine>();
                    var factory = DependencyManager.GetService<IModelFactory>();
                    foreach (var inspection in newInspections)
                    {
                        // An inspection that is already on the repair item is skipped, so a scan
                        // never adds it twice.
                        if (inspectionsOnRepairItem.Select(x => x.InspectionId).Contains(inspection.Id))
                        {
                            continue;
                        }
                        var newLine = await EntityCreator.AddInspectionToRepairItem(factory, inspection, repairItem);
                        if (newLine != null)
                        {
                            newLines.Add(newLine);
                        }
                    }
                    // The first newly created line opens with result id 0 and the method returns.
                    // If nothing was added, control falls through to the lines found before the
                    // adds.
                    if (newLines.Any())
                    {
                        await PushInspection(newLines.FirstOrDefault().Id, newLines.FirstOrDefault().InspectionId.Value, 0);
                        return;
                    }
                }

                // With no lines an alert is shown, with one line it opens directly, and with
                // several the user picks one from a sheet.
                if (!inspectionsOnRepairItem.Any())
                {
                    await FormsDialoger.Instance.DisplayAlert(LLR.Instance.MobileNoInspectionFound, LLR.Instance.MobileNoInspectionFoundOnRepairItem, LLR.Instance.Ok);
                }
                else if (inspectionsOnRepairItem.Count == 1)
                {
                    var line = inspectionsOnRepairItem.First();
                    if (!line.InspectionId.HasValue)
                    {
                        return;
                    }
                    await PushInspection(line.Id, line.InspectionId.Value, line.InspectionResultId ?? 0);
                }
                else
                {
                    List<Tuple<OrderLine, int, string>> tuples = new List<Tuple<OrderLine, int, string>>();
                    // Inspection ids are written inline into the IN list. Labels read "n. number -
                    // name". Numbering uses tuples.Count, so a line whose inspection is not found
                    // is left out without a gap: three lines with the second missing give labels 1
                    // and 2.
                    var inspectionsOnLines = await DM.CDB.QueryAsync<Inspection>($@"SELECT * FROM {nameof(Inspection)} WHERE {nameof(Inspection.Id)} IN ({string.Join(", ", inspectionsOnRepairItem.Select(ol => ol.InspectionId))})");

                    foreach (var line in inspectionsOnRepairItem)
                    {
                        var inspection = inspectionsOnLines.FirstOrDefault(x => x.Id == line.InspectionId.Value);
                        if (inspection != null)
                        {
                            tuples.Add(new Tuple<OrderLine, int, string>(line, inspection.Id, $@"{tuples.Count + 1}. {inspection.InspectionNumber} - {inspection.InspectionName}"));
                        }
                    }
                    var result = await FormsDialoger.Instance.DisplayActionSheet(LLR.Instance.MobileSelectInspectionToOpen, LLR.Instance.Cancel, null, tuples.Select(x => x.Item3).ToArray());
                    if (string.IsNullOrEmpty(result))
                    {
                        return;
                    }
                    // A null or empty result and the Cancel text both end the scan without opening
                    // anything.
                    if (result == LLR.Instance.Cancel)
                    {
                        return;
                    }

                    // The chosen label is mapped back to its line. The numbering keeps labels
                    // distinct even when two inspections share a number and name.
                    var tuple = tuples.FirstOrDefault(x => x.Item3 == result);
                    // A line with no result passes 0 as the result id.
                    await PushInspection(tuple.Item1.Id, tuple.Item2, tuple.Item1.InspectionResultId ?? default);
                }
            }
        }

        /// <summary>
        /// The view model is initialized before its page is created and pushed. Callers pass result
        /// id 0 for a line that has no result yet.
        /// </summary>
        private async Task PushInspection(int orderLineId, int inspectionId, int resultId)
        {
            var inspectViewModel = new InspectionResultViewModel(orderLineId, inspectionId, resultId, false, false);
            await inspectViewModel.Initialize();
            var inspectPage = ViewFactory.CreatePage(inspectViewModel);
            await FormsNavigator.Instance.PushPageAsync(inspectPage, false);
        }
    }
}
