/*
 * Shows a single resource order line, looked up by id, as a list of property cells, with search
 * turned off. LoadData reads the line, then its segment with the segment's status, the cached
 * current order and the line's resource. It then builds cells that follow the field visibility
 * settings and are editable only when the segment allows line changes. Setting OrderLine updates
 * the page title to the item number. Pull-to-refresh pulls the ids of missing lookup values from
 * the cells, syncs them with the resource and then reloads.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using ViewModels;
using ViewModels.Infos;
using Common.Helpers;
using static Common.Database.DM;
using Common.Sync;
using Forms.FieldProviders;
using Forms.Providers;
using Forms.Views;
using Forms.Extensions;
using Forms.Helpers;
using Common.Attributes;
using Common.Models.Generated;
using Common.Extensions;


namespace Forms.ViewModels
{
    [ViewType(typeof(EntityListPage))]
    public class ResourceLineViewModel : ListViewModel<ICellViewModel>
    {
        /// <summary>
        /// Only the line id is fixed. The order, segment, line and resource are read again on every
        /// LoadData.
        /// </summary>
        private readonly int _orderLineId;
        private Common.Models.Generated.Order _order;
        private OrderSegment _orderSegment;
        private OrderLine _orderLine;
        private Resource _resource;

        private EntityDecimalCellViewModel _quantityCell;
        private EntityDecimalCellViewModel _unitCostCell;

        public OrderLine OrderLine
        {
            get => _orderLine;
            set => SetProperty(ref _orderLine, value, OnOrderLineChanged);
        }

        /// <summary>
        /// A null line gives an empty title.
        /// </summary>
        void OnOrderLineChanged(OrderLine newValue) => this.SetTitle(OrderLine == null ? string.Empty : OrderLine.ItemNumber);

        public ResourceLineViewModel(int orderLineId) : base(DependencyManager.GetInfo<CollectionPageInfo<ICellViewModel>>(x => x.CreateCollectionPage<ICellViewModel>()), null)
        {
            _orderLineId = orderLineId;
            SearchEnabled = false;
            RefreshEnabled = AppSettings.UseNewSync;
        }

        /// <summary>
        /// Loads the line with its segment and resource and shows the resource fields; they are
        /// editable while the segment takes changes.
        /// </summary>
        public override async Task LoadData()
        {
            OrderLine = await CDB.GetByIdAsync<OrderLine>(_orderLineId);
            // If the line is missing, an alert is shown and the existing cells stay as they are.
            if (OrderLine == null)
            {
                await FormsDialoger.Instance.DisplayAlert(LLR.Instance.MobileDataLoadFailedHeader, LLR.Instance.MobileDataLoadFailedError, LLR.Instance.Ok);
                return;
            }

            _orderSegment = await CDB.GetByIdAsync<OrderSegment>(OrderLine.OrderSegmentId);
            if (_orderSegment != null)
            {
                // The status is attached to the segment before the edit check below is made on
                // that segment.
                _orderSegment.OrderSegmentStatus = await CDB.GetByIdAsync<OrderSegmentStatus>(_orderSegment.OrderSegmentStatusId);
            }
            // The order comes from the cached current order id, not from the line.
            _order = await CDB.GetByIdAsync<Common.Models.Generated.Order>(ViewModelCache.Instance.OrderId);
            _resource = await CDB.GetByIdAsync<Resource>(OrderLine.ResourceId);

            var visibilitySettings = await OrderLine.GetFieldVisibilitySettingsForModel();
            // Without a segment, the cells are built as read-only because the edit flag falls back
            // to false.
            var cells = await OrderLine.ResourceLineCellViewModels(ViewModelCache.Instance.OrderId, _resource, visibilitySettings, _orderSegment?.CanEditAndAddOrderLines() ?? false);
            Reset(cells);
        }

        public override IAsyncCommand RefreshCommand => new AsyncRelayCommand(PullToRefresh);

        private async Task PullToRefresh(System.Threading.CancellationToken token = default(System.Threading.CancellationToken))
        {
            if (await SyncHelper.InitiatePullToRefresh(this))
            {
                // Finds the property cells whose referenced value is missing locally.
                var itemsMissingData = Source.SelectWhere(x => x as IPropertyCellViewModel, x => x.IsDataMissing);

                if (itemsMissingData.Any())
                {
                    // Each lookup takes the first missing cell for that property. When no cell for
                    // that property is missing, it yields the default value.
                    var repairItemId = itemsMissingData.Where(x => x.PropertyName == nameof(OrderLine.RepairItemId)).Select(x => x.MissingDataId).FirstOrDefault();
                    var orderLineStatusId = itemsMissingData.Where(x => x.PropertyName == nameof(OrderLine.OrderLineStatusId)).Select(x => x.MissingDataId).FirstOrDefault();
                    var costTypeId = itemsMissingData.Where(x => x.PropertyName == nameof(OrderLine.SMCostTypeId)).Select(x => x.MissingDataId).FirstOrDefault();
                    var revenueCodeId = itemsMissingData.Where(x => x.PropertyName == nameof(OrderLine.RevenueCodeId)).Select(x => x.MissingDataId).FirstOrDefault();

                    await SyncDataController.Instance.ResourceLineDetailScreenPullToRefresh(_resource, repairItemId, orderLineStatusId, costTypeId, revenueCodeId);
                }
                else
                {
                    SyncDataController.Instance.FinishPullToRefresh();
                }
            }

            // The refresh state is reset and the data reloaded even when the sync was not started.
            SyncHelper.ResetPullToRefresh(this);
            await LoadData();
        }
    }
}
