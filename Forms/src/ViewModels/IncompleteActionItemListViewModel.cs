/*
 * Lists the unfinished action items of one serviceable item within the order held in
 * ViewModelCache: inspection order lines with no completed result and, for repair items, segment
 * tasks not marked completed. LoadDataAction calls FindSegemntTasksAndInspections, which fills the
 * two private collections from the database. It then turns them into cell view models and hands
 * those to PerformGrouping, which builds one section per kind. While the page is visible it
 * reloads after each "SyncEnded" message, and it pops itself when nothing is left to show.
 */
using Common;
using Common.Database;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;
using Forms.Controls;
using Forms.Providers;
using Forms.Views;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ViewModels;

namespace Forms.ViewModels
{
    [Common.Attributes.ViewType(typeof(IncompleteActionItemListPage), null, headerType: typeof(HeaderCellWithExtraText))]
    class IncompleteActionItemListViewModel : MultiEntityListViewModel
    {
        /// <summary>
        /// "Equipment" or "RepairItem" selects a query branch in FindSegemntTasksAndInspections;
        /// any other value leaves both lists empty.
        /// </summary>
        private string ServicableItemType;
        private ModelEntity ServicableItem;
        /// <summary>
        /// Starts empty so LoadDataAction can call Any() even when FindSegemntTasksAndInspections
        /// returns early on a null item.
        /// </summary>
        private IEnumerable<OrderLine> inspectionOrderLines = new List<OrderLine>();
        private IEnumerable<OrderSegmentTask> segmentTasks = new List<OrderSegmentTask>();

        public IncompleteActionItemListViewModel(ModelEntity serviceableItem, string servicableItemType) : base()
        {
            LocalizationKey = LLR.Instance.ActionItems;
            SearchEnabled = false;
            ServicableItem = serviceableItem;
            ServicableItemType = servicableItemType;
        }

        protected override async Task LoadDataAction()
        {
            await FindSegemntTasksAndInspections();
            List<EntityCellViewModel> cellVms = new List<EntityCellViewModel>();
            if (inspectionOrderLines.Any() && inspectionOrderLines != null)
            {
                List<EntityCellViewModel> inspectionCells = new List<EntityCellViewModel>();
                foreach (OrderLine orderLine in inspectionOrderLines)
                {                    
                    // Awaited one at a time, so the cells keep the order of the order lines.
                    var cellVm = await CellProvider.Instance.GetInspectionLineCellViewModel(orderLine);
                    inspectionCells.Add(cellVm);
                }
                cellVms.AddRange(inspectionCells);
            }

            if (segmentTasks.Any() && segmentTasks != null)
            {
                // Select is deferred; AddRange below enumerates it and creates the cells.
                var segmentTaskCells = segmentTasks.Select(x => CellProvider.Instance.GetOrderSegmentTaskCellViewModel(x));
                cellVms.AddRange(segmentTaskCells);
            }

            // With nothing left, the page closes itself; grouping below still runs, with an empty
            // list.
            if (!inspectionOrderLines.Any() && !segmentTasks.Any())
            {
                await FormsNavigator.Instance.PopAsync();
            }                


            await PerformGrouping(cellVms);
        }

        protected async override Task PerformGrouping(IEnumerable<ICellViewModel> cells)
        {
            List<SectionViewModel<ICellViewModel, global::ViewModels.Infos.SectionInfo<ICellViewModel>>> sections = CreateSectionCollection().ToList();

            // Cast throws InvalidCastException for any cell that is not an EntityCellViewModel,
            // and cells whose ItemTypeString is neither "inspection" nor "order segment task" land
            // in no section.
            var castedCells = cells.Cast<EntityCellViewModel>();

            var inspectionLines = castedCells.Where(x => x.ItemTypeString == "inspection");
            int inspectionCount = inspectionLines.Count();
            if (inspectionCount > 0)
            {
                var section = CreateSection(LLR.Instance.Inspections, inspectionLines);
                // The format gets an empty first argument, the count and a plural suffix: 3
                // inspections pass ("", 3, "s"), a single one passes ("", 1, "").
                section.Subtitle = String.Format(LLR.Instance.MobileTopOrDefaultResult, string.Empty, inspectionCount, inspectionCount > 1 ? "s" : string.Empty);
                sections.Add(section);
            }

            var segmentTaskLines = castedCells.Where(x => x.ItemTypeString == "order segment task");
            int segmentTaskLineCount = segmentTaskLines.Count();
            if (segmentTaskLineCount > 0)
            {
                var section = CreateSection(LLR.Instance.SegmentTasks, segmentTaskLines);
                section.Subtitle = String.Format(LLR.Instance.MobileTopOrDefaultResult, string.Empty, segmentTaskLineCount, segmentTaskLineCount > 1 ? "s" : string.Empty);
                sections.Add(section);
            }

            // Empty kinds never get a section, so a list with only segment tasks shows one
            // section.
            await ResetAsync(sections);
        }

        private async Task FindSegemntTasksAndInspections()
        {
            // A null item returns before the collections are reset, so earlier results stay in
            // place.
            if (ServicableItem == null)
            {
                return;
            }
            Equipment equipment = null;
            // Reset on each load so results from a previous load don't linger; the equipment
            // branch never fills segmentTasks.
            inspectionOrderLines = new List<OrderLine>();
            segmentTasks = new List<OrderSegmentTask>();
            switch (ServicableItemType)
            {
                case "Equipment":
                    equipment = await ((MobileSQLiteAsyncConnection)DM.CDB).GetByIdAsync<Equipment>(ServicableItem.Id);
                    var eiol = await DM.CDB.GetInspectionOrderLinesForEquipment(equipment, ViewModelCache.Instance.OrderId);
                    // Results are attached first because the filter below reads
                    // InspectionResult.CompletedDateTime.
                    foreach (var oLine in eiol.Where(x => x.InspectionResultId != null))
                    {
                        oLine.InspectionResult = await ((MobileSQLiteAsyncConnection)DM.CDB).GetByIdAsync<InspectionResult>(oLine?.InspectionResultId);
                    }
                    // Keeps lines tied to an inspection whose result is missing or has no
                    // completion time. The query is deferred and runs again each time the field is
                    // enumerated.
                    var equipmentInspectionLines = eiol.Where(x => x.InspectionId != null && (x.InspectionResultId == null || x.InspectionResult?.CompletedDateTime == null));
                    if (equipmentInspectionLines.Any())
                    {
                        this.inspectionOrderLines = equipmentInspectionLines;
                    }
                    break;
                case "RepairItem":
                    var repairItem = await ((MobileSQLiteAsyncConnection)DM.CDB).GetByIdAsync<RepairItem>(ServicableItem.Id);
                    var ols = await DM.CDB.GetAllOrderLines(ViewModelCache.Instance.OrderId, "REPAIR_ITEM", ServicableItem.Id, null);
                    var ost = await DM.CDB.GetOrderSegmentTasks(ViewModelCache.Instance.OrderId, null, repairItem);
                    // Only lines whose result is not already attached are fetched.
                    foreach (var oLine in ols.Where(x => x.InspectionResultId != null && x?.InspectionResult == null))
                    {
                        oLine.InspectionResult = await ((MobileSQLiteAsyncConnection)DM.CDB).GetByIdAsync<InspectionResult>(oLine.InspectionResultId);
                    }
                    var inspectionLines = ols.Where(x => x.InspectionId != null && (x.InspectionResultId == null || x.InspectionResult?.CompletedDateTime == null));
                    // An IsCompleted of null counts as not completed, since only true is excluded.
                    var segTasks = ost.Where(x => x.IsCompleted != true);

                    if (inspectionLines.Any())
                    {
                        inspectionOrderLines = inspectionLines;
                    }

                    if (segTasks.Any())
                    {
                        segmentTasks = segTasks;
                    }
                    break;
                default:
                    break;
            }
        }

        public override Task OnViewAppearing()
        {
            // Returning from a picker screen clears the flag and skips both resubscribing and the
            // base handling.
            if (MobileApp.CurrentApp.IsPickerScreenShowing)
            {
                MobileApp.CurrentApp.IsPickerScreenShowing = false;
                return Task.CompletedTask;
            }

            ToggleMenuMessage(this, "SyncEnded", m =>
            {
                // The reload is not awaited, so the handler returns at once.
                Reload(false).ConfigureAwait(false);
                return;
            });

            return base.OnViewAppearing();
        }

        public override Task OnViewDisappearing()
        {
            if (MobileApp.CurrentApp.IsPickerScreenShowing)
            {
                return Task.CompletedTask;
            }
            // Same message with a null handler, the counterpart of the subscription made in
            // OnViewAppearing.
            ToggleMenuMessage(this, "SyncEnded", null).ConfigureAwait(false);
            return base.OnViewDisappearing();
        }

        public override async Task OnBackPressed()
        {
            await base.OnBackPressed();
            // After the base back handling, the page removes itself from the navigation stack.
            await FormsNavigator.Instance.PopAsync();
        }
    }
}
