/*
 * Shows the tasks of one order as a grouped list with one section per order segment, and opens a
 * task's detail screen when a cell is tapped. LoadData fetches the order and its segment tasks,
 * keeps the tasks in a field, turns each into a cell view model and passes the cells to
 * PerformGrouping. PerformGrouping reads the segments from that field while matching cells by
 * segment id, so the field must be loaded first. After grouping, the text search is reapplied, and
 * pull-to-refresh simply reruns LoadData.
 */
using System.Collections.Generic;
using System.Linq;
using Common.Attributes;
using Common.Database;
using Common.Extensions;
using Common.Factory;
using Common.Helpers;
using Common.Models.Generated;
using Forms.Providers;
using Forms.Views;
using Pelravel.MobileServices;
using System.Threading;
using System.Threading.Tasks;
using ViewModels;
using ViewModels.Infos;

namespace Forms.ViewModels
{
    [ViewType(typeof(EntityListPage), null, typeof(Controls.HeaderCellWithExtraText), 1, true, null, false, false, true, false, false, true, true)]
    public class OrderSegmentTaskListViewModel : GroupedListViewModel<SectionViewModel<ICellViewModel, SectionInfo<ICellViewModel>>, SectionInfo<ICellViewModel>, ICellViewModel, CollectionPageInfo<SectionViewModel<ICellViewModel, SectionInfo<ICellViewModel>>>>
    {
        private int _orderId;
        /// <summary>
        /// Filled by LoadData before PerformGrouping runs; grouping takes its distinct segments
        /// from here rather than from the cells.
        /// </summary>
        private IEnumerable<OrderSegmentTask> _segmentTasks;

        public OrderSegmentTaskListViewModel(int orderId) : base(DependencyManager.GetInfo(x => x.CreateCollectionPage<SectionViewModel<ICellViewModel, SectionInfo<ICellViewModel>>>()))
        {
            _orderId = orderId;
            LocalizationKey = LLR.Instance.SegmentTasks;
            Icon = ImagesHelper.Instance.TaskMenu;
            AddEnabled = false;
            BarCodeScanEnabled = false;
            // The refresh gesture is offered only when the new sync is turned on.
            RefreshEnabled = AppSettings.UseNewSync;
        }

        public override async Task LoadData()
        {
            using (CrossAnalytics.Current.TrackTime("LoadData_OrderSegmentTaskList"))
            {
                var order = await DM.CDB.GetByIdAsync<Order>(_orderId);

                _orderId = order.Id;

                _segmentTasks = await DM.CDB.GetOrderSegmentTasks(_orderId);


                await PerformGrouping(_segmentTasks.Select(ost => CellProvider.Instance.GetOrderSegmentTaskCellViewModel(ost)));

                await Task.Delay(100);

                await PerformTextSearch();
            }
        }

        protected override Task PerformGrouping(IEnumerable<ICellViewModel> cellViewModels)
        {
            // Every cell is assumed to be an OrderSegmentTaskCellViewModel; Cast throws on any
            // other type, and the segment filter below needs SegmentTask.
            var tasksCellViewModels = cellViewModels.Cast<OrderSegmentTaskCellViewModel>();
            var sections = CreateSectionCollection().ToList();

            // One candidate section per distinct OrderSegment of the loaded tasks; the Any check
            // drops segments left with no cells.
            foreach (var segment in _segmentTasks.SelectDistinct(x => x.OrderSegment))
            {
                var segmentTasks = tasksCellViewModels.Where(t => t.SegmentTask.OrderSegmentId == segment.Id);

                if (segmentTasks.Any())
                {
                    // On Vista, a segment never integrated (LastIntegratedDateTime null) shows the
                    // new-segment text instead of its number. A missing SortOrder becomes
                    // int.MaxValue so that section sorts last. Open tasks come first because false
                    // orders before true, then by TaskSort: a completed task with sort 1 and an
                    // open one with sort 5 list as the open task, then the completed one.
                    sections.Add(CreateSection(
                        (SettingsAbstraction.Instance.IsVista && segment.LastIntegratedDateTime == null) ? LLR.Instance.MobileNewSegment : segment.SegmentNumber, 
                        segment.SortOrder ?? int.MaxValue,
                        segmentTasks
                            .OrderBy(cvm => cvm.SegmentTask.IsCompleted)
                            .ThenBy(cvm => cvm.SegmentTask.TaskSort)
                        ));
                }
            }
            // Sections are ordered by SortOrder and then replace the list contents.
            return ResetAsync(sections.OrderBy(section => section.SortOrder));
        }

        protected override async Task OnBaseViewModelSelected(ICellViewModel o)
        {
            // Cells that are not entity cells are ignored.
            if (!(o is EntityCellViewModel cell)) return;

            // Navigation happens only with the tap right for OrderSegmentTask, and the detail
            // screen is keyed by the tapped cell's EntityId.
            if (await CheckHasTapRight<OrderSegmentTask>())
            {
                var vm = new OrderSegmentTaskViewModel(cell.EntityId);
                await FormsNavigator.Instance.PushAsync(ViewFactory.CreatePage(vm));
            }
        }

        /// <summary>
        /// A new command is built on each read of the property.
        /// </summary>
        public override IAsyncCommand RefreshCommand { get => new AsyncRelayCommand(PullToRefresh); }
        private async Task PullToRefresh(CancellationToken token = new CancellationToken())
        {
            await LoadData();
        }
    }
}
