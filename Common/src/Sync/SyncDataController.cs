/*
 * Most entry points hand a chain selector, a technician id and notification flags to the inherited
 * RunChains, which does the running; the rest build components or chains here and run them
 * directly. The SyncRunning flag is the shared state: RunPaymentDataSync sets it for its own run
 * and FinishPullToRefresh clears it, while the appointment poll and the task-list load step aside
 * whenever it is set. Pull-to-refresh methods turn a screen's ids into parallel Refresh calls that
 * download those records by id and overwrite them locally. They end with FinishPullToRefresh
 * unless the caller asks to finish later.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Common.Extensions;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;
using Common.WebService;
using static Common.Database.DM;

namespace Common.Sync
{
    /// <summary>
    /// The new sync: runs the chains of SyncChainRepository as a full, transactional (order data
    /// only) or master data (everything else) sync, refreshes the records a screen is missing, and
    /// tells its subscribers when a sync starts, ends or fails. One sync runs at a time.
    /// </summary>
    public class SyncDataController : SyncEngine
    {
        /// <summary>
        /// Created on first access through Instance; the constructor is private, so every caller
        /// shares one controller and its SyncRunning flag.
        /// </summary>
        private static SyncDataController _instance;

        public static SyncDataController Instance => _instance ?? (_instance = new SyncDataController());

        private SyncDataController()
        {
        }

        #region Full, transactional and master data syncs
        /// <summary>
        /// All chains from SyncChainRepository; syncTechId and the flags pass straight to
        /// RunChains.
        /// </summary>
        public Task RunFullSync(int? syncTechId = null, bool hideNotification = false, bool isBackgroundSync = false) =>
            RunChains(r => r.GetChain(), syncTechId, hideNotification, isBackgroundSync);

        /// <summary>
        /// GetChain(true) selects the order-data chains.
        /// </summary>
        public Task RunTransactionalDataSync(int? techId, bool hideNotification = false, bool isBackgroundSync = false) =>
            RunChains(r => r.GetChain(true), techId, hideNotification, isBackgroundSync);

        /// <summary>
        /// The complement of the transactional sync: every chain whose ContainsOrderData is false.
        /// </summary>
        public Task RunMasterDataSync(int? techId, bool hideNotification = false, bool isBackgroundSync = false) =>
            RunChains(r => r.GetChain().Where(x => !x.ContainsOrderData), techId, hideNotification, isBackgroundSync);

        /// <summary>
        /// Polls for new work: the technician's appointments and orders only.
        /// </summary>
        public async Task RunAppointmentOrderGetService(int? techId)
        {
            // Skipped while a sync runs, so the poll doesn't run alongside it.
            if (SyncRunning)
                return;

            SetTech(techId);
            // The poll is a single component run directly, outside any chain, with nothing that
            // can cancel it.
            await new AppointmentAndOrderRetrieveDataComponent(null, true).Run(CancellationToken.None).ConfigureAwait(false);
        }

        /// <summary>
        /// Sends an order (posting it first when it is new) and everything on it, then returns its
        /// id, which is the server's once a new order went up.
        /// </summary>
        public async Task<int> RunPaymentDataSync(int? techId, int orderId)
        {
            // Set before anything else, so the appointment poll and the task-list load step aside;
            // the finally clears it even when the post or a component throws.
            SyncRunning = true;
            try
            {
                SetTech(techId);
                using (var chain = new PricingRequestOrderSyncChain(orderId, SyncChainIdentifier.CalculateOrder))
                {
                    // Zero or negative means the order was created on the device, so SyncNewOrder
                    // runs before the chain's components.
                    if (orderId <= 0)
                        await chain.SyncNewOrder().ConfigureAwait(false);

                    // Components are added only after SyncNewOrder. Execute then runs every one of
                    // them, since ExecuteUploads wasn't called and no leading uploads are skipped.
                    chain.AddSyncComponents();
                    await chain.Execute().ConfigureAwait(false);
                    // Read inside the using block, before the chain and its components are
                    // disposed.
                    return chain.OrderId;
                }
            }
            finally
            {
                SyncRunning = false;
            }
        }

        /// <summary>
        /// Only the Payment chain, with no technician, no notification and as a background sync.
        /// </summary>
        public Task RefreshPaymentData() => RunChains(r => r.GetChain(false, SyncChainIdentifier.Payment), null, true, true);

        #endregion

        #region Login
        public Task SyncOptionsAndSettings(CancellationToken ct) => new OptionsAndSettingsSyncChain().Execute(ct);

        public Task SyncFieldVisibilitySettings(CancellationToken ct) => new FieldVisibilitySettingsSyncChain().Execute(ct);

        /// <summary>
        /// Runs at login, before settings and rights are known, so the chains are built here
        /// rather than taken from SyncChainRepository.
        /// </summary>
        public async Task CollectAndSaveUserDefinedFieldsAndValues(CancellationToken ct)
        {
            // Awaited one after another. A component that throws inside a chain is reported by
            // that chain and the following chains still run, but once ct is cancelled each
            // remaining chain returns without running anything.
            await new StaticSyncChain<UserDefinedType>(SyncChainIdentifier.UserDefinedType).Execute(ct).ConfigureAwait(false);
            await new StaticSyncChain<UserDefinedField>(SyncChainIdentifier.UserDefinedField).Execute(ct).ConfigureAwait(false);
            await new StaticSyncChain<UserDefinedList>(SyncChainIdentifier.UserDefinedList).Execute(ct).ConfigureAwait(false);
            await new StaticSyncChain<UserDefinedListValue>(SyncChainIdentifier.UserDefinedListValue).Execute(ct).ConfigureAwait(false);
        }

        /// <summary>
        /// It is given CancellationToken.None, so nothing can cancel it.
        /// </summary>
        public Task GetAndSaveTechEventTypes() =>
            new RetrieveDataFactory(TechPathDictionary.Instance, new LastSyncDateRepo()).GetComponent<TechEventType>().Run(CancellationToken.None);

        public async Task CollectAndSaveCompanyUserRole(int companyUserId, CancellationToken ct)
        {
            // The filter reads like "CompanyUserId eq 42", so only this user's roles come back.
            var roles = await RENTADEXService.Instance.GetAllFilteredFromServer<CompanyUserRole>($"{nameof(CompanyUserRole.CompanyUserId)} eq {companyUserId}").ConfigureAwait(false);
            // The table is emptied after the download and before the insert, so roles of an
            // earlier user don't linger. If the download throws, the stored roles stay; an empty
            // result leaves the table empty.
            await CDB.DeleteAllAsync<CompanyUserRole>().ConfigureAwait(false);
            await CDB.InsertOrReplaceAllAsync(roles).ConfigureAwait(false);
        }

        /// <summary>
        /// Downloads the company's mobile rights for the logged-in user and loads them into the
        /// permission manager.
        /// </summary>
        public Task CollectAndSaveRolesRights(int companyId, CancellationToken ct) => new RolesAndRightsSyncChain().Execute(ct);

        /// <summary>
        /// Stores the Vista companies and logs the technician into the one of his service tech
        /// row; false when there is none.
        /// </summary>
        public async Task<bool> RefreshVistaCompanyInfo(IAppSettings appSettings, int techId)
        {
            var companies = (await RENTADEXService.Instance.GetAllFromServer<VistaCompanyInfo>().ConfigureAwait(false)).ToList();
            // An empty list keeps the stored companies and the current setting, and counts as
            // success.
            if (!companies.Any())
                return true;

            await CDB.DeleteAllAsync<VistaCompanyInfo>().ConfigureAwait(false);
            // The insert follows a full delete, so companies the server no longer returns
            // disappear.
            await CDB.InsertOrReplaceAllAsync(companies).ConfigureAwait(false);

            // Joins the stored companies to the ServiceTech row with techId on VistaSMCo; with no
            // matching row the setting is left unchanged and false is returned.
            var current = await CDB.FindWithQueryAsync<VistaCompanyInfo>(
                $"SELECT vci.* FROM {nameof(VistaCompanyInfo)} AS vci INNER JOIN {nameof(ServiceTech)} AS st ON vci.{nameof(VistaCompanyInfo.VistaSMCo)} = st.{nameof(ServiceTech.VistaSMCo)} WHERE st.{nameof(ServiceTech.Id)} = ?", techId).ConfigureAwait(false);
            if (current == null)
                return false;

            // Stored on the settings object passed in by the caller.
            appSettings.LoggedInVistaCompanyInfo = current;
            return true;
        }
        #endregion

        #region History
        /// <summary>
        /// Stores the site's orders as one serialized list under the site's history key, where
        /// OrderHistoryListRepository reads them.
        /// </summary>
        public async Task GetAndSaveOrderHistorySerialized(int siteId, CancellationToken ct)
        {
            // With what an earlier order's history page shows: its appointments, lines and segment tasks.
            var orders = (await RENTADEXService.Instance.GetAllFilteredFromServer<Order>($"{nameof(Order.SiteId)} eq {siteId}",
                $"{nameof(Order.Appointment)}/{nameof(Appointment.AppointmentStatus)},{nameof(Order.Appointment)}/{nameof(Appointment.AssignedTech)},{nameof(Order.OrderSegment)}/{nameof(OrderSegment.OrderLine)}/{nameof(OrderLine.OrderLineActualTime)},{nameof(Order.OrderSegment)}/{nameof(OrderSegment.OrderSegmentTask)}").ConfigureAwait(false)).ToList();
            // Checked after the download and before saving, so a cancelled run keeps the earlier
            // stored history.
            if (ct.IsCancellationRequested)
                return;

            var key = HistoryHelper.GetKey(siteId);
            // An existing entry is reused and keeps its CreatedDateTime; only a new one is stamped
            // now.
            var entry = await CDB.Table<KeyValueStore>().Where(x => x.Key == key).FirstOrDefaultAsync().ConfigureAwait(false) ?? new KeyValueStore { Key = key, CreatedDateTime = DateTime.UtcNow };
            // The whole order list becomes one string through the service's serializer.
            entry.Value = await RENTADEXService.Instance.Serializer.GetBodyStringAsync(orders).ConfigureAwait(false);
            entry.LastUpdatedDateTime = DateTime.UtcNow;
            // Written back under the same key, replacing the previous serialized history.
            await CDB.InsertOrReplaceAsync(entry).ConfigureAwait(false);
        }
        #endregion

        #region Pull to refresh
        /// <summary>
        /// Ends a pull-to-refresh that SyncHelper started.
        /// </summary>
        public void FinishPullToRefresh()
        {
            // The flag is cleared before notifying, so subscribers reacting to EndedSync already
            // see no sync running.
            SyncRunning = false;
            Notify(x => x.EndedSync(true));
        }

        public Task AppointmentListScreenPullToRefresh(List<int> appointmentIds) =>
            PullToRefresh(true, () => Refresh<Appointment>(appointmentIds));

        public Task OrderListScreenPullToRefresh(List<int> orderIds, int? techId)
        {
            SetTech(techId);
            return PullToRefresh(true, () => Refresh<Order>(orderIds));
        }

        /// <summary>
        /// A null reason or priority id turns into an empty id list in Refresh and makes no
        /// request.
        /// </summary>
        public Task OrderDetailScreenPullToRefresh(int? reasonId, int? priorityId, List<int> orderSegmentIds) =>
            PullToRefresh(true, () => Refresh<Reason>(reasonId), () => Refresh<CallPriority>(priorityId), () => Refresh<OrderSegment>(orderSegmentIds));

        /// <summary>
        /// Seven refreshes run side by side, and each id is checked on its own: a null jobId skips
        /// only the Job request.
        /// </summary>
        public Task OrderSegmentDetailScreenPullToRefresh(int? jobId, int? componentId, int? modifierId, int? segmentCallTypeId, int? repairItemId, List<int> orderLineIds, List<int> actualTimeIds) =>
            PullToRefresh(true, () => Refresh<Job>(jobId), () => Refresh<Component>(componentId), () => Refresh<Modifier>(modifierId),
                () => Refresh<SegmentCallType>(segmentCallTypeId), () => Refresh<RepairItem>(repairItemId), () => Refresh<OrderLine>(orderLineIds), () => Refresh<ActualTime>(actualTimeIds));

        public Task OrderSegmentTaskDetailScreenPullToRefresh(int? repairItemId) =>
            PullToRefresh(true, () => Refresh<RepairItem>(repairItemId));

        public Task AppointmentWrapUpPullToRefresh(List<int> orderSegmentIds, List<int> orderLineIds, List<int> purchaseOrderIds) =>
            PullToRefresh(true, () => Refresh<OrderSegment>(orderSegmentIds), () => Refresh<OrderLine>(orderLineIds), () => Refresh<PurchaseOrder>(purchaseOrderIds));

        public Task SummaryPullToRefresh(List<int> equipmentIds, List<int> repairItemIds, List<int> orderLineIds, List<int> actualTimeIds, List<int> purchaseOrderIds) =>
            PullToRefresh(true, () => Refresh<Equipment>(equipmentIds), () => Refresh<RepairItem>(repairItemIds), () => Refresh<OrderLine>(orderLineIds),
                () => Refresh<ActualTime>(actualTimeIds), () => Refresh<PurchaseOrder>(purchaseOrderIds));

        public Task EquipmentDetailPullToRefresh(int? serviceLevelAgreementId, List<int> equipmentMeterIds, List<int> equipmentIds, List<int> repairItemIds, List<int> orderLineIds, List<int> actualTimeIds) =>
            PullToRefresh(true, () => Refresh<ServiceLevelAgreement>(serviceLevelAgreementId), () => Refresh<EquipmentMeter>(equipmentMeterIds), () => Refresh<Equipment>(equipmentIds),
                () => Refresh<RepairItem>(repairItemIds), () => Refresh<OrderLine>(orderLineIds), () => Refresh<ActualTime>(actualTimeIds));

        /// <summary>
        /// Reruns the whole StaticEquipmentRetrieval chain rather than refreshing single records.
        /// </summary>
        public Task NewEquipmentScreenPullToRefresh() => PullToRefresh(true, () => ExecuteChains(CancellationToken.None, SyncChainIdentifier.StaticEquipmentRetrieval));

        /// <summary>
        /// Whole tables are downloaded and upserted, so rows missing from the server are not
        /// removed.
        /// </summary>
        public Task RefreshServiceableItemRequirementsMasterList() => PullToRefresh(true, () => RefreshAll<EquipmentClass>(), () => RefreshAll<EquipmentPricing>());

        public Task ActualTimeListScreenPullToRefresh(List<int> actualTimeIds) => PullToRefresh(true, () => Refresh<ActualTime>(actualTimeIds));

        public Task ActualTimeDetailScreenPullToRefresh(int? repairItemId, int? orderLineStatusId, int? laborTypeId, int? laborCodeId, int? craftId, int? laborClassId, int? payTypeId, int? smCostTypeId) =>
            PullToRefresh(true, () => Refresh<RepairItem>(repairItemId), () => Refresh<OrderLineStatus>(orderLineStatusId), () => Refresh<LaborType>(laborTypeId), () => Refresh<LaborCode>(laborCodeId),
                () => Refresh<Craft>(craftId), () => Refresh<LaborClass>(laborClassId), () => Refresh<PayType>(payTypeId), () => Refresh<SMCostType>(smCostTypeId));

        /// <summary>
        /// finishPullToRefresh false leaves SyncRunning and the EndedSync notice to a later
        /// FinishPullToRefresh call.
        /// </summary>
        public Task RefreshInventoryLineList(List<int> orderLineIds, bool finishPullToRefresh) => PullToRefresh(finishPullToRefresh, () => Refresh<OrderLine>(orderLineIds));

        public Task RefreshInventoryLine(int? repairItemId, int? orderLineStatusId, int? smCostTypeId) =>
            PullToRefresh(true, () => Refresh<RepairItem>(repairItemId), () => Refresh<OrderLineStatus>(orderLineStatusId), () => Refresh<SMCostType>(smCostTypeId));

        public Task RefreshTaskMasterList() => PullToRefresh(true, () => ExecuteChains(CancellationToken.None, SyncChainIdentifier.Task));

        public Task RefreshTaskLineList(List<int> orderLineIds, bool finishPullToRefresh) => PullToRefresh(finishPullToRefresh, () => Refresh<OrderLine>(orderLineIds));

        public Task RefreshTaskLine(int? repairItemId, int? orderLineStatusId, int? orderSegmentId, int? smCostTypeId) =>
            PullToRefresh(true, () => Refresh<RepairItem>(repairItemId), () => Refresh<OrderLineStatus>(orderLineStatusId), () => Refresh<OrderSegment>(orderSegmentId), () => Refresh<SMCostType>(smCostTypeId));

        /// <summary>
        /// Loads a task list's order lines in the background when it opens; the list's own refresh
        /// state is left to it.
        /// </summary>
        public Task RefreshOrderTaskList(object listViewModel, int orderId) =>
            SyncRunning ? Task.CompletedTask : new OrderLinesRetrieveDataComponent(orderId).Run(CancellationToken.None);

        public Task ResourceListPullToRefresh() => PullToRefresh(true, () => ExecuteChains(CancellationToken.None, SyncChainIdentifier.Resource));

        public Task ResourceLineListScreenPullToRefresh(List<int> orderLineIds, bool finishPullToRefresh) => PullToRefresh(finishPullToRefresh, () => Refresh<OrderLine>(orderLineIds));

        /// <summary>
        /// A null resource gives a null id and skips that refresh.
        /// </summary>
        public Task ResourceLineDetailScreenPullToRefresh(Resource resource, int? repairItemId, int? orderLineStatusId, int? smCostTypeId, int? revenueCodeId) =>
            PullToRefresh(true, () => Refresh<Resource>(resource?.Id), () => Refresh<RepairItem>(repairItemId), () => Refresh<OrderLineStatus>(orderLineStatusId),
                () => Refresh<SMCostType>(smCostTypeId), () => Refresh<RevenueCode>(revenueCodeId));

        public Task InspectionLineListPullToRefresh(List<int> orderLineIds, bool finishPullToRefresh) => PullToRefresh(finishPullToRefresh, () => Refresh<OrderLine>(orderLineIds));

        public Task RefreshInspectionLineViewModel(int? repairItemId, int? orderLineStatusId, int? smCostTypeId) =>
            PullToRefresh(true, () => Refresh<RepairItem>(repairItemId), () => Refresh<OrderLineStatus>(orderLineStatusId), () => Refresh<SMCostType>(smCostTypeId));

        /// <summary>
        /// Without ids every inspection definition table and the technician's results are
        /// downloaded again; with ids only those inspection lines are.
        /// </summary>
        public Task InspectionDataPullToRefresh(List<int> orderLineIds = null) =>
            orderLineIds == null
                ? PullToRefresh(true, () => ExecuteChains(CancellationToken.None, SyncChainIdentifier.Inspection, SyncChainIdentifier.InspectionPage, SyncChainIdentifier.InspectionSection,
                    SyncChainIdentifier.InspectionQuestion, SyncChainIdentifier.InspectionQuestionChoiceList, SyncChainIdentifier.InspectionQuestionChoice),
                    () => new InspectionResultRetrieveDataComponent().Run(CancellationToken.None))
                : PullToRefresh(true, () => Refresh<OrderLine>(orderLineIds));

        public Task PurchaseOrderListScreenPullToRefresh(List<int> purchaseOrderIds, bool finishPullToRefresh) => PullToRefresh(finishPullToRefresh, () => Refresh<PurchaseOrder>(purchaseOrderIds));

        public Task PurchaseOrderDetailScreenPullToRefresh(int? payTermsId, List<int> purchaseOrderItemIds) =>
            PullToRefresh(true, () => Refresh<PurchaseOrderPayTerms>(payTermsId), () => Refresh<PurchaseOrderItem>(purchaseOrderItemIds));

        public Task PurchaseOrderItemDetailScreenPullToRefresh(int? smCostTypeId) => PullToRefresh(true, () => Refresh<SMCostType>(smCostTypeId));

        /// <summary>
        /// Ids of notes written on the device are negative and drop out in Refresh.
        /// </summary>
        public Task OrderNoteListViewModelPullToRefresh(List<OrderNote> orderNotes, List<CallNote> callNotes) =>
            PullToRefresh(true, () => Refresh<OrderNote>(orderNotes.Select(x => x.Id)), () => Refresh<CallNote>(callNotes.Select(x => x.Id)));

        /// <summary>
        /// Runs the refreshes side by side; a failure is reported, and the pull is finished either
        /// way when asked to.
        /// </summary>
        private async Task PullToRefresh(bool finishPullToRefresh, params Func<Task>[] refreshes)
        {
            try
            {
                // All refreshes start at once. If several fail, the await rethrows the first, so a
                // single report is made.
                await Task.WhenAll(refreshes.Select(x => x())).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                ExceptionHandler.Instance.ReportException(e);
            }
            finally
            {
                // Finishing in finally means a failed refresh still ends the pull.
                if (finishPullToRefresh)
                    FinishPullToRefresh();
            }
        }

        /// <summary>
        /// Null becomes an empty array, and the overload below returns on it without a request.
        /// </summary>
        private Task Refresh<T>(int? id) where T : class, ISQLiteModel => Refresh<T>(id.HasValue ? new[] { id.Value } : new int[0]);

        /// <summary>
        /// Downloads these records again by id; ids the server doesn't know yet (zero or
        /// negative) are skipped.
        /// </summary>
        private async Task Refresh<T>(IEnumerable<int> ids) where T : class, ISQLiteModel
        {
            // For example, ids [5, -2, 0, 5] become [5]; null ids, or none left after filtering,
            // return without calling the server.
            var known = ids?.Where(x => x > 0).Distinct().ToList();
            if (known == null || !known.Any())
                return;

            var items = await RENTADEXService.Instance.GetItems<T>(known).ConfigureAwait(false);
            // This is an upsert only: a record the server no longer returns stays on the device.
            await CDB.InsertOrReplaceAllAsync(items).ConfigureAwait(false);
        }

        private static async Task RefreshAll<T>() where T : class, ISQLiteModel
        {
            var items = await RENTADEXService.Instance.GetAllFromServer<T>().ConfigureAwait(false);
            await CDB.InsertOrReplaceAllAsync(items).ConfigureAwait(false);
        }

        /// <summary>
        /// Chains come from SyncChainRepository by id and run one after another. Execute runs all
        /// of a chain's components, since ExecuteUploads is not called first, and the using block
        /// disposes the repository afterwards.
        /// </summary>
        private static async Task ExecuteChains(CancellationToken ct, params SyncChainIdentifier[] ids)
        {
            using (var repository = new SyncChainRepository())
            {
                foreach (var chain in repository.GetChain(false, ids))
                {
                    await chain.Execute(ct).ConfigureAwait(false);
                }
            }
        }
        #endregion
    }
}
