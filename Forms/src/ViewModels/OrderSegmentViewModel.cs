/*
 * Builds and refreshes the detail list page for one order segment. LoadDataAction loads the
 * segment and its status and decides whether the segment's cells are editable. It then loads the
 * segment's order lines and field visibility settings and builds the sections in a fixed display
 * order. Finally it replaces the page's source in a single Reset. On pull-to-refresh, cells
 * flagged as missing data are collected and their ids passed to the sync controller, and the page
 * is then reloaded.
 */
using Autofac;
using Common;
using Common.Attributes;
using Common.Database;
using Common.Extensions;
using Common.Factory;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;
using Common.Sync;
using Forms.FieldProviders;
using Forms.Helpers;
using Forms.Views;
using Pelravel.MobileServices;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ViewModels;

namespace Forms.ViewModels
{
    [ViewType(typeof(EntityListPage), null, null, 0, true, null, false, false, false, false, true, true, false)]
    public class OrderSegmentViewModel : MultiEntityListViewModel
    {
        private OrderSegment _orderSegment;
        /// <summary>
        /// Only the segment id is kept. LoadDataAction takes the order id from ViewModelCache, and
        /// pull-to-refresh is enabled only when the new sync is on.
        /// </summary>
        public OrderSegmentViewModel(int orderId, int orderSegmentId)
        {
            SegmentId = orderSegmentId;
            SearchEnabled = false;
            RefreshEnabled = AppSettings.UseNewSync;
        }
        protected override async Task LoadDataAction()
        {
            using (CrossAnalytics.Current.TrackTime("LoadData_OrderSegment"))
            {
                _orderSegment = await DM.CDB.GetByIdAsync<OrderSegment>(SegmentId);

                // The status is fetched separately and attached to the segment before the
                // editability check below.
                _orderSegment.OrderSegmentStatus = await DM.CDB.GetByIdAsync<OrderSegmentStatus>(_orderSegment.OrderSegmentStatusId);

                //Used to pass to the cell viewmodel factory method
                bool cellEditable = _orderSegment.CanEditAndAddOrderLines();
                // On Vista, a segment with no LastIntegratedDateTime is titled with the localized
                // new-segment label. Otherwise its segment number is used.
                SetTitle((SettingsAbstraction.Instance.IsVista && !_orderSegment.LastIntegratedDateTime.HasValue) ? LLR.Instance.MobileNewSegment : _orderSegment.SegmentNumber);

                // The order lines are fetched once and shared by the inspection, labor, part, task
                // and resource sections.
                var ols = await DM.CDB.GetAllOrderLines(ViewModelCache.Instance.OrderId, GetPageTarget(), null, _orderSegment.Id);

                List<FieldVisibilitySettings> visibilitySettings = await _orderSegment.GetFieldVisibilitySettingsForModel("OrderSegmentPage", false, otherTypesForFVSQuery: otherTypesForFVSQuery);

                var tmpList = CreateSectionCollection().ToList();

                // The header merges the standard segment cells with user-defined field cells. The
                // user-defined cells are read-only exactly when the segment is not editable.
                tmpList.Add(CreateSection(LLR.Instance.MobileOrderSegmentHeaderKey,
                                    (await OrderSegmentCellViewModels.CellViewModels(_orderSegment, visibilitySettings, cellEditable))
                                    .Union(await _orderSegment.UserDefinedCellViewModels("", "", !cellEditable, visibilitySettings: visibilitySettings)), null));

                // Optional sections are added only when their builder returns non-null. The order
                // of the Add calls sets their order on the page.
                var segmentTaskSection = GetSegmentTaskCells(await DM.CDB.GetOrderSegmentTasks(ViewModelCache.Instance.OrderId, _orderSegment, null), cellEditable, false);
                if (segmentTaskSection != null)
                    tmpList.Add(segmentTaskSection);

                var inspectionSection = await GetInspectionCells(ols, visibilitySettings.FirstOrDefault(x => x.FieldName == LLR.Instance.InspectionSection), cellEditable);
                if (inspectionSection != null)
                    tmpList.Add(inspectionSection);

                var visSetting = visibilitySettings.FirstOrDefault(x => x.FieldName == LLR.Instance.LaborSection);
                // The labor section depends only on CanDisplayActualTimes and is added without a
                // null check.
                if (CanDisplayActualTimes(visSetting))
                {
                    var displayShowOnMobileWarning = visSetting.GetShouldDisplayShowOnMobileWarning(AppSettings.DisplayAdditionalSettingsOptions);
                    //Get Actual times
                    var techCriteria = PermissionManager.Instance.HasRight<ActualTime>(RightAction.View, "SERVICE_TECH")
                        ? string.Empty
                        : $" AND ServiceTechId = {MobileApp.CurrentApp.CurrentTechId}";
                    // Users with the View right on ActualTime for SERVICE_TECH see every
                    // technician's time entries. Other users get a SQL filter limited to the
                    // current technician's id.
                    tmpList.Add(await GetActualTimeCells(ols, await DM.CDB.GetActualTimesOnSegment(_orderSegment.Id, techCriteria, true), displayShowOnMobileWarning, cellEditable));
                }

                var partSection = await GetPartCells(ols, visibilitySettings.FirstOrDefault(x => x.FieldName == LLR.Instance.InventorySection), cellEditable);
                if (partSection != null)
                    tmpList.Add(partSection);
                var taskSection = await GetTaskCellsAsync(ols, visibilitySettings.FirstOrDefault(x => x.FieldName == LLR.Instance.TaskSection), cellEditable);
                if (taskSection != null)
                    tmpList.Add(taskSection);
                var resourceSection = await GetResourceCells(ols, visibilitySettings.FirstOrDefault(x => x.FieldName == LLR.Instance.ResourceSection), cellEditable);
                if (resourceSection != null)
                    tmpList.Add(resourceSection);

                // The whole section list is swapped in one call, so the page never shows a
                // half-built list.
                this.Reset(tmpList);
            }
        }

        #region - Commands -
        /// <summary>
        /// Each read of this property returns a new command bound to PullToRefresh.
        /// </summary>
        public override IAsyncCommand RefreshCommand => new AsyncRelayCommand(PullToRefresh);

        /// <summary>
        /// Pull-to-refresh gathers two sets of cells that report IsDataMissing. The first set is
        /// header property cells. The second is entity cells from every section except the header
        /// and the segment tasks section.
        /// </summary>
        private async Task PullToRefresh(CancellationToken token = default(CancellationToken))
        {
            if (await SyncHelper.InitiatePullToRefresh(this))
            {
                var dsvm = new List<IPropertyCellViewModel>();

                var section = Source.Where(x => x.LocalizationKey == LLR.Instance.MobileOrderSegmentHeaderKey).FirstOrDefault();

                if (section != null)
                    dsvm.AddRange(section.SelectWhere(x => (x as IPropertyCellViewModel), x => x.IsDataMissing));
                
                var sitTasks = new List<EntityCellViewModel>();

                foreach (var item in Source.Where(x => x.LocalizationKey != LLR.Instance.MobileOrderSegmentHeaderKey && x.LocalizationKey != LLR.Instance.SegmentTasks))
                {
                    sitTasks.AddRange(item.SelectWhere(x => (x as EntityCellViewModel), x => x.IsDataMissing));
                }

                if (dsvm.Any() || sitTasks.Any())
                {
                    // Each id is the MissingDataId of the header cell with that property name, or
                    // null when no such cell is missing data.
                    int? jobId = dsvm.WhereSelect(x => x.PropertyName == "JobId", x => x.MissingDataId).FirstOrDefault();
                    int? compId = dsvm.WhereSelect(x => x.PropertyName == "ComponentId", x => x.MissingDataId).FirstOrDefault();
                    int? modId = dsvm.WhereSelect(x => x.PropertyName == "ModifierId", x => x.MissingDataId).FirstOrDefault();
                    int? callId = dsvm.WhereSelect(x => x.PropertyName == "SegmentCallTypeId", x => x.MissingDataId).FirstOrDefault();
                    int? repItem = dsvm.WhereSelect(x => x.PropertyName == "RepairItemId", x => x.MissingDataId).FirstOrDefault();

                    // Missing entity cells are split by ItemTypeString: order line item types in
                    // one list, and labor actual time entries by their exact type string in the
                    // other.
                    await SyncDataController.Instance.OrderSegmentDetailScreenPullToRefresh(jobId, compId, modId, callId, repItem,
                        sitTasks.WhereSelect(x => SyncHelper.OrderLineItemTypes.Contains(x.ItemTypeString), x => x.EntityId).ToList(),
                        sitTasks.WhereSelect(x => x.ItemTypeString == "labor actual time entry", x => x.EntityId).ToList());
                }
                else
                {
                    // When nothing is missing, the sync controller is only told to finish the
                    // refresh.
                    SyncDataController.Instance.FinishPullToRefresh();
                }
            }
            // The reset and reload run whether or not InitiatePullToRefresh returned true.
            SyncHelper.ResetPullToRefresh(this);
            await LoadData();
        }



        #endregion
    }
}
