/*
 * Loads the order lines that still have an unfinished checklist and shows them as checklist cells
 * on a list page where adding, deleting and barcode scanning are off. When the constructor gets
 * line ids, LoadData reads only those rows and attaches their related entities itself. Otherwise
 * it asks the database for inventory and task lines with incomplete checklists, and
 * IncludeNonRequiredChecklists widens that query. Completed lines are dropped and the rest are
 * sorted, turned into cells and passed to Reset before the text search runs again; if none remain,
 * the page closes itself.
 */
using Common.Attributes;
using static Common.Database.DM;
using Common.Extensions;
using Common.Helpers;
using Common.Models.Generated;
using Forms.Providers;
using Forms.Views;
using Pelravel.MobileServices.Abstractions;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace Forms.ViewModels
{
    [ViewType(typeof(EntityListPage), null, null, 1)]
    public class ChecklistListViewModel : InspectionLineListViewModel
    {
        /// <summary>
        /// Ids chosen by the caller; null or empty makes LoadData fall back to the order-wide query
        /// for incomplete checklists.
        /// </summary>
        private List<int> _filteredOrderLineIds;

#pragma warning disable IDE1006
        public List<int> filteredOrderLineIds
        {
            get => _filteredOrderLineIds;
            set
            {
                SetProperty(ref _filteredOrderLineIds, value, propertyName: nameof(filteredOrderLineIds));
            }
        }
#pragma warning restore IDE1006

        /// <summary>
        /// Read only in the fallback branch of LoadData, where it is passed to both
        /// incomplete-checklist queries.
        /// </summary>
        private bool _includeNonRequiredChecklists;
        public bool IncludeNonRequiredChecklists
        {
            get => _includeNonRequiredChecklists;
            set
            {
                SetProperty(ref _includeNonRequiredChecklists, value, propertyName: nameof(IncludeNonRequiredChecklists));
            }
        }

        public ChecklistListViewModel(int orderId, IEnumerable<int> orderLineIds) : base(orderId)
        {
            this.LocalizationKey = LLR.Instance.Checklists;
            BarCodeScanEnabled = false;
            Icon = ImagesHelper.Instance.InspectionMenu;
            AddEnabled = false;
            DeleteEnabled = false;
            // ToList copies the ids, so later changes to the caller's sequence don't affect the
            // filter; a null argument throws here.
            filteredOrderLineIds = orderLineIds.ToList();
        }

        public override async Task LoadData()
        {
            try
            {
                var completedDateTimeSortAscending = true;
                // The flag is passed by ref so the helper can replace the ascending default along
                // with the field it returns.
                var completedDateTimeSortField = GetOrderLineSortField("CreatedDateTime", ref completedDateTimeSortAscending);

                // A line with no result or no completion time maps to DateTime.MaxValue; since the
                // filter below keeps only such lines, every item gets the same key and the
                // secondary column decides the order.
                Expression<Func<OrderLine, DateTime>> completedDateTimeSortColumn = p => p.InspectionResult == null ? DateTime.MaxValue : p.InspectionResult.CompletedDateTime == null ? DateTime.MaxValue : p.InspectionResult.CompletedDateTime.Value; //Incompleted results go last.
                var sortColumns = new SortColumn(completedDateTimeSortColumn, false);

                var secondarySortColumns = new SortColumn(completedDateTimeSortField, completedDateTimeSortAscending);
                IEnumerable<OrderLine> orderLines = new List<OrderLine>();

                if (filteredOrderLineIds == null || !filteredOrderLineIds.Any())
                {
                    var inventoryOrderLinesWithIncompleteChecklists = await CDB.GetInventoryOrderLinesWithIncompleteChecklists(ViewModelCache.Instance.OrderId, IncludeNonRequiredChecklists);
                    var taskOrderLinesWithIncompleteChecklists = await CDB.GetTaskOrderLinesWithIncompleteChecklists(ViewModelCache.Instance.OrderId, IncludeNonRequiredChecklists);

                    orderLines = inventoryOrderLinesWithIncompleteChecklists.Union(taskOrderLinesWithIncompleteChecklists);
                }
                else
                {
                    var orderLineIds = string.Join(",", filteredOrderLineIds);
                    // The raw query fills only the OrderLine columns, so the loop below loads each
                    // related entity with a separate lookup.
                    orderLines = (await CDB.QueryAsync<OrderLine>($"SELECT * FROM OrderLine WHERE Id IN ({orderLineIds})")).ToList();

                    foreach (var line in orderLines)
                    {
                        // The inspection is looked up for every line, while result, inventory,
                        // task and segment are loaded only when their id is set and stay null
                        // otherwise.
                        var inspection = await CDB.GetByIdAsync<Inspection>(line.InspectionId);
                        InspectionResult inspectionResult = null;
                        if (line.InspectionResultId  != null)
                        {
                            inspectionResult = await CDB.GetByIdAsync<InspectionResult>(line.InspectionResultId);
                        } 

                        if (line.InventoryId != null)
                        {
                            line.Inventory = await CDB.GetByIdAsync<Inventory>(line.InventoryId);
                        }

                        if (line.TaskId != null)
                        {
                            line.Task = await CDB.GetByIdAsync<Common.Models.Generated.Task>(line.TaskId);
                        }

                        if (line.OrderSegmentId != null)
                        {
                            line.OrderSegment = await CDB.GetByIdAsync<OrderSegment>(line.OrderSegmentId);
                        }
                        line.Inspection = inspection;
                        line.InspectionResult = inspectionResult;
                    }
                }

                // A line counts as incomplete when it has no result or its result lacks a
                // completion time; a result with any completion time is removed here.
                var items = orderLines.Where(ol => ol.InspectionResult == null || !ol.InspectionResult.CompletedDateTime.HasValue).OrderByHelper(sortColumns, secondarySortColumns).AsEnumerable();

                // With nothing left, the page pops itself without animation and returns before
                // Reset, so the previous cells are never replaced.
                if (!items.Any())
                {
                    await FormsNavigator.Instance.PopPageAsync(false);
                    return;
                }

                // The required flag comes from the line's inventory or task and defaults to false
                // when that entity wasn't loaded; lines with neither id get no cell.
                var ibOrderLines = items.WhereSelect(ol => ol.InventoryId.HasValue, ol => CellProvider.Instance.GetChecklistCellViewModel(ol, ol.Inventory?.IsChecklistInspectionRequired ?? false));
                var taskLines = items.WhereSelect(ol => ol.TaskId.HasValue, ol => CellProvider.Instance.GetChecklistCellViewModel(ol, ol.Task?.IsChecklistInspectionRequired ?? false));

                Reset(ibOrderLines.Union(taskLines));
                // Runs after Reset so any current search text is applied to the new cells.
                await PerformTextSearch();
            }
            catch (Exception)
            {
                // Any failure while loading or popping the page shows a generic data-load alert
                // instead of propagating.
                await FormsDialoger.Instance.DisplayAlert(LLR.Instance.MobileDataLoadFailedHeader, LLR.Instance.MobileDataLoadFailedError, LLR.Instance.Ok);
            }
        }
    }
}
