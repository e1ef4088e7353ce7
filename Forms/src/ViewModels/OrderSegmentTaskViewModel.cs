/*
 * Shows one order segment task as a list of property cells. LoadData reloads the task by id,
 * attaches its segment, that segment's status and its repair item, reads the field visibility
 * settings and whether the segment allows editing order lines, then builds the cells and replaces
 * the list. Pull-to-refresh first asks the sync helper whether it may run. When it may, it looks
 * for cells flagged as missing data and syncs the repair item they point to, or finishes the
 * refresh when none are missing. The refresh state is then reset and the screen reloaded in every
 * case.
 */
using System.Linq;
using Common.Attributes;
using Common.Database;
using Common.Extensions;
using Common.Helpers;
using Common.Models.Generated;
using Common.Sync;
using Forms.FieldProviders;
using Forms.Helpers;
using Forms.Views;
using Pelravel.MobileServices;
using System.Threading;
using System.Threading.Tasks;
using ViewModels;
using ViewModels.Infos;

namespace Forms.ViewModels
{
    [ViewType(typeof(EntityListPage), null, null, 1, false, null, false, false, false, false, false, true, false)]
    public class OrderSegmentTaskViewModel : ListViewModel<ICellViewModel>
    {
        private int _segmentTaskId;
        private OrderSegmentTask _segmentTask;
        public OrderSegmentTask SegmentTask 
        { 
            get => _segmentTask;
            set => SetProperty(ref _segmentTask, value);
        }

        public OrderSegmentTaskViewModel(int segmentTaskId) : base(DependencyManager.GetInfo(x => x.CreateCollectionPage<ICellViewModel>()), null)
        {
            _segmentTaskId = segmentTaskId;
            SearchEnabled = false;
            RefreshEnabled = AppSettings.UseNewSync;
        }

        public override async Task LoadData()
        {
            using (CrossAnalytics.Current.TrackTime("LoadData_OrderSegmentTask"))
            {
                SegmentTask = null;

                SegmentTask = await DM.CDB.GetByIdAsync<OrderSegmentTask>(_segmentTaskId);

                // Related entities are filled in by separate lookups on their foreign keys; the
                // status is looked up only when the segment was found.
                SegmentTask.OrderSegment = await DM.CDB.GetByIdAsync<OrderSegment>(SegmentTask.OrderSegmentId);

                if (SegmentTask.OrderSegment != null) SegmentTask.OrderSegment.OrderSegmentStatus = await DM.CDB.GetByIdAsync<OrderSegmentStatus>(SegmentTask.OrderSegment.OrderSegmentStatusId);

                SegmentTask.RepairItem = await DM.CDB.GetByIdAsync<RepairItem>(SegmentTask.RepairItemId);

                // Both the visibility settings and the editability flag feed the cell builder
                // below.
                var fields = await SegmentTask.GetFieldVisibilitySettingsForModel("", false, null);
                var setEditableFields = SegmentTask.OrderSegment.CanEditAndAddOrderLines();

                var orderSegmentCellViewModels = await OrderSegmentTaskCellViewModels.SegmentTaskCellViewModels(
                    SegmentTask, fields, setEditableFields);

                // Reset replaces every cell with the newly built ones.
                Reset(orderSegmentCellViewModels);
            }
        }

        public override IAsyncCommand RefreshCommand
        {
            // A new command is built on each read of the property.
            get => new AsyncRelayCommand(PullToRefresh);
        }

        private async Task PullToRefresh(CancellationToken token = new CancellationToken())
        {
            if (await SyncHelper.InitiatePullToRefresh(this))
            {
                // Keeps only cells that are IPropertyCellViewModel and have IsDataMissing set.
                var orderSegmentTaskNavigationCells =
                    Source.SelectWhere(
                        x =>
                            x as IPropertyCellViewModel,
                        x => x.IsDataMissing);

                if (orderSegmentTaskNavigationCells.Any())
                {
                    // Takes the MissingDataId of the first missing cell bound to RepairItemId, or
                    // the default value when no such cell exists.
                    var repairItemId = orderSegmentTaskNavigationCells
                        .WhereSelect(x => x.PropertyName == nameof(SegmentTask.RepairItemId), x => x.MissingDataId)
                        .FirstOrDefault();

                    await SyncDataController.Instance.OrderSegmentTaskDetailScreenPullToRefresh(repairItemId);
                }
                else
                {
                    SyncDataController.Instance.FinishPullToRefresh();
                }
            }

            // Runs whether or not the refresh was allowed, and before the reload.
            SyncHelper.ResetPullToRefresh(this);

            await LoadData();
        }
    }
}
