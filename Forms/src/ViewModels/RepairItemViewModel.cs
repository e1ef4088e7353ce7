/*
 * Builds the detail page for one repair item and its equipment by loading the records from the
 * local database and turning them into a list of sections. The sections are the repair item's
 * fields, segment tasks, components, optional order-line sections, equipment history and
 * attachments, and Reset hands them to the page in one step. The equipment and attachment list
 * kept by LoadDataAction are reused later by the attachment section's add and delete commands.
 * Those commands write to the local database and then call Reload, which rebuilds every section.
 * Pull-to-refresh runs a sync first and then loads again.
 */
using Common;
using Common.Attributes;
using Common.Database;
using Common.Extensions;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;
using Common.Sync;
using Forms.FieldProviders;
using Forms.Helpers;
using Forms.Providers;
using Forms.Views;
using Forms;
using Pelravel.MobileServices;
using Pelravel.MobileServices.Abstractions;
using SQLite;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using ViewModels;
using CrossFileStorage = Pelravel.MobileServices.CrossFileStorage;
using IPropertyCellViewModel = ViewModels.IPropertyCellViewModel;

namespace Forms.ViewModels
{
    [ViewType(typeof(EntityListPage))]
    internal class RepairItemViewModel : MultiEntityListViewModel
    {
        private RepairItem _repairItem;
        private Equipment _equipment;
        /// <summary>
        /// Holds the attachment list from the latest load. The delete command reads this field when
        /// it runs, so it acts on the list from the most recent load.
        /// </summary>
        private List<Attachment> _equipmentAttachments;
        private int _orderId;
        /// <summary>
        /// When false, LoadDataAction leaves out the inspection, labor, part, task, resource and
        /// meter sections. Equipment history and attachments are still shown.
        /// </summary>
        public bool DisplayOrderLines { get; set; } = true;

        /// <summary>
        /// Kept across reloads. The first load stores the serial number cell. Later loads put this
        /// same instance back at the fresh cell's position, so the list keeps one cell object for
        /// the serial number.
        /// </summary>
        private IPropertyCellViewModel _serialNumberCell;

        /// <summary>
        /// Used when the repair item id is known. Pull-to-refresh is only enabled when
        /// AppSettings.UseNewSync is set.
        /// </summary>
        public RepairItemViewModel(int repairItemId)
        {
            Icon = ImagesHelper.Instance.AssetMenu;

            RepairItemId = repairItemId;
            SearchEnabled = false;
            RefreshEnabled = AppSettings.UseNewSync;
        }

        /// <summary>
        /// Used when only the equipment is known. RepairItemId stays empty, so LoadDataAction looks
        /// the repair item up by its EquipmentId.
        /// </summary>
        public RepairItemViewModel(int equipmentId, int orderId)
        {
            Icon = ImagesHelper.Instance.AssetMenu;

            EquipmentId = equipmentId;
            _orderId = orderId;
            SearchEnabled = false;
            RefreshEnabled = AppSettings.UseNewSync;
        }

        protected override async Task LoadDataAction()
        {
            using (CrossAnalytics.Current.TrackTime("LoadData_RepairItem"))
            {
                // When MobileIsGalvera is set, RepairItemId is matched against both a repair
                // item's Id and its EquipmentId, so either kind of id finds a record. Otherwise
                // only the exact repair item id matches.
                if (RepairItemId.HasValue)
                {
                    _repairItem = SettingsAbstraction.Instance.MobileIsGalvera ?
                        await DM.CDB.FindAsync<RepairItem>(x => x.Id == RepairItemId || x.EquipmentId == RepairItemId) :
                        await DM.CDB.GetByIdAsync<RepairItem>(RepairItemId);
                }
                else
                    _repairItem = await DM.CDB.FindWithQueryAsync<RepairItem>($"SELECT * FROM {nameof(RepairItem)} WHERE {nameof(RepairItem.EquipmentId)} = {EquipmentId}");


                // Writes the resolved ids back, so later reloads of a view built from an equipment
                // id go through the RepairItemId path. When nothing was found, RepairItemId
                // becomes null and EquipmentId becomes 0.
                RepairItemId = _repairItem?.Id;
                EquipmentId = _repairItem?.EquipmentId ?? default(int);

                // Returns before Reset, so when no repair item is found the sections already on
                // screen stay unchanged.
                if (_repairItem == null)
                {
                    await FormsDialoger.Instance.DisplayAlert(LLR.Instance.MobileDataLoadFailedHeader, LLR.Instance.MobileDataLoadFailedError, LLR.Instance.Ok);
                    return;
                }

                _equipment = await DM.CDB.GetByIdAsync<Equipment>(EquipmentId);

                SetTitle(_equipment?.InventoryNumber);

                await SetupSegmentId();

                // Order lines are filtered by the order id in ViewModelCache and by this repair
                // item.
                List<OrderLine> ols = await DM.CDB.GetAllOrderLines
                (
                    ViewModelCache.Instance.OrderId,
                    GetPageTarget(),
                    RepairItemId
                );

                var visibilitySettings = await _repairItem.GetFieldVisibilitySettingsForModel("RepairItemPage", otherTypesForFVSQuery: otherTypesForFVSQuery);

                var cvms = (await RepairItemCellViewModels.CellViewModels(_repairItem, ViewModelCache.Instance.OrderId)).ToList();
                // Swaps the newly built serial number cell for the stored one, at the same index.
                // For example, if the new cell sits at index 3, it is removed and the stored cell
                // is inserted at index 3.
                if (_serialNumberCell != null)
                {
                    var serialNumberCell = cvms.FirstOrDefault(x => x.PropertyName == nameof(RepairItem.SerialNumber));
                    var serialNumberIndex = cvms.IndexOf(serialNumberCell);
                    cvms.RemoveAt(serialNumberIndex);
                    cvms.Insert(serialNumberIndex, _serialNumberCell);
                }
                else
                {
                    _serialNumberCell = cvms.FirstOrDefault(x => x.PropertyName == nameof(RepairItem.SerialNumber));
                }
                // The order of the Add calls sets the order of sections on the page. The base
                // sections come first, then the repair item fields.
                var tmpList = CreateSectionCollection().ToList();

                tmpList.Add(CreateSection(LLR.Instance.MobileRepairItemHeaderKey, cvms));

                var segmentTasks = await DM.CDB.GetOrderSegmentTasks(ViewModelCache.Instance.OrderId, null, _repairItem);
                var segmentTaskCells = GetSegmentTaskCells(segmentTasks, allowAddWithRights: true, showSegmentNumber: true);

                // Sections that come back null are left out rather than added empty.
                if (segmentTaskCells != null)
                    tmpList.Add(segmentTaskCells);

                var componentCells = await GetComponentsAsync(_repairItem.EquipmentId);

                if (componentCells != null)
                    tmpList.Add(componentCells);

                if (DisplayOrderLines)
                {
                    var inspCells = await GetInspectionCells(ols, visibilitySettings.FirstOrDefault(x => x.FieldName == LLR.Instance.InspectionSection), allowAddWithRights: true);

                    if (inspCells != null)
                        tmpList.Add(inspCells);

                    var actualTimeVisibility = visibilitySettings.FirstOrDefault(x => x.FieldName == LLR.Instance.LaborSection);

                    // The labor section appears only when CanDisplayActualTimes accepts the
                    // LaborSection visibility setting.
                    if (CanDisplayActualTimes(actualTimeVisibility))
                    {
                        var displayShowOnMobileWarning = actualTimeVisibility.GetShouldDisplayShowOnMobileWarning(isDeveloperModeEnabled: AppSettings.DisplayAdditionalSettingsOptions);
                        // Users with the view right on actual times for SERVICE_TECH in the
                        // in-progress state get no extra filter and see every tech's times. Anyone
                        // else gets an added condition, for example " AND ServiceTechId = 12" for
                        // current tech 12.
                        var techIdSql = PermissionManager.Instance.HasRight<ActualTime>(RightAction.View, "SERVICE_TECH", RightState.InProgress) ? null : $" AND {nameof(ActualTime.ServiceTechId)} = {MobileApp.CurrentApp.CurrentTechId}";
                        var atCells = await GetActualTimeCells(ols, await DM.CDB.GetActualTimesOnOrderLines(ViewModelCache.Instance.OrderId, ols, techIdSql, distinctByOrderLine: true), displayShowOnMobileWarning, allowAddWithRights: true);
                        tmpList.Add(atCells);
                    }
                    
                    var partCells = await GetPartCells(ols, visibilitySettings.FirstOrDefault(x => x.FieldName == LLR.Instance.InventorySection), allowAddWithRights: true);

                    if (partCells != null)
                        tmpList.Add(partCells);

                    var taskCells = await GetTaskCellsAsync(ols, visibilitySettings.FirstOrDefault(x => x.FieldName == LLR.Instance.TaskSection), allowAddWithRights: true);

                    if (taskCells != null)
                        tmpList.Add(taskCells);

                    var resourceCells = await GetResourceCells(ols, visibilitySettings.FirstOrDefault(x => x.FieldName == LLR.Instance.ResourceSection), allowAddWithRights: true);

                    if (resourceCells != null)
                        tmpList.Add(resourceCells);

                    var meterCells = await GetMeterReadingCells(_repairItem.EquipmentId.GetValueOrDefault(), visibilitySettings.FirstOrDefault(x => x.FieldName == LLR.Instance.MeterSection));

                    if (meterCells != null)
                        tmpList.Add(meterCells);
                }

                tmpList.AddRange(await GetEquipmentHistorySection(EquipmentId));

                // Collects attachments linked to the equipment. Attachments and links marked
                // deleted are skipped. Without equipment the list starts empty.
                var attachments = _equipment == null ? new List<Attachment>() : await DM.CDB.QueryAsync<Attachment>("SELECT a.* From Attachment AS a " +
                                                             "INNER JOIN EquipmentAttachment AS ea " +
                                                             "ON a.Id = ea.AttachmentId " +
                                                            $"WHERE {_equipment.Id} = ea.{nameof(EquipmentAttachment.EquipmentId)} " +
                                                            $"AND ea.{nameof(EquipmentAttachment.IsDeleted)} = 0 " +
                                                             "AND a.IsDeleted = 0");
                // Adds attachments linked to the equipment's inventory record. The two lists are
                // joined as they are, so an attachment linked both ways appears twice.
                if (_equipment?.InventoryId != null)
                {
                    var iAttachments = await DM.CDB.QueryAsync<Attachment>("SELECT a.* From Attachment AS a " +
                                                             "INNER JOIN InventoryAttachment AS ia " +
                                                             "ON a.Id = ia.AttachmentId " +
                                                              $"WHERE ia.{nameof(InventoryAttachment.InventoryId)} = {_equipment.InventoryId} " +
                                                              $"AND ia.{nameof(InventoryAttachment.IsDeleted)} = 0 " +
                                                              "AND a.IsDeleted = 0");
                    attachments.AddRange(iAttachments);
                }

                _equipmentAttachments = attachments;
                var attachmentsCvm = attachments.Select(x => CellProvider.Instance.GetAttachmentCellViewModel(x, "equipment attachment", null, false, this));
                var attachCells = CreateSection(LLR.Instance.MobileAttachment, attachmentsCvm);
                attachCells.Icon = FontIconHelper.Instance.TrashCan;
                // The lambda reads _equipmentAttachments when the command runs, not when it is
                // built.
                attachCells.PrimaryCommand = new AsyncRelayCommand(async x => { await DeleteEquipmentAttachments(_equipmentAttachments); });
                attachCells.SecondaryIcon = FontIconHelper.Instance.Add;
                attachCells.SecondaryCommand = new AsyncRelayCommand(async x => { await AddEquipmentAttachmentAsync(); });

                if (attachCells != null)
                    tmpList.Add(attachCells);

                // Replaces all sections at once with the list built above.
                Reset(tmpList);

            }
        }

        public override IAsyncCommand RefreshCommand => new AsyncRelayCommand(PullToRefresh);
        /// <summary>
        /// Runs the equipment detail sync before LoadData, so the rebuilt sections read the synced
        /// data.
        /// </summary>
        private async Task PullToRefresh(System.Threading.CancellationToken token = default)
        {
            await SyncHelper.EquipmentDetailPullToRefresh(LLR.Instance.MobileRepairItemHeaderKey,
                 Source, this);
            await LoadData();
        }

        /// <summary>
        /// Nothing is removed unless DeleteAllAttachments returns true. The records removed come
        /// from the list that FindAttachmentsToDelete returns.
        /// </summary>
        private async Task DeleteEquipmentAttachments(List<Attachment> attachments)
        {
            var delete = await DeleteAllAttachments(attachments);

            var attachmentsToDelete = await FindAttachmentsToDelete(attachments);

            if (delete)
            {
                // Only EquipmentAttachment rows with an Id below zero are selected, so links with
                // positive ids stay in place. For each selected row, both the Attachment and the
                // link row are deleted.
                var equipmentAttachmentEntries = await DM.CDB.QueryAsync<EquipmentAttachment>($"SELECT * FROM EquipmentAttachment WHERE AttachmentId IN (" +
                    $"{string.Join(",", attachmentsToDelete.Select(a => a.Id))}) AND Id < 0 ");

                foreach (var equipmentAttachmentEntry in equipmentAttachmentEntries)
                {
                    var attachment = await DM.CDB.GetByIdAsync<Attachment>(equipmentAttachmentEntry.AttachmentId);
                    await DM.CDB.DeleteAsync(attachment);
                    await DM.CDB.DeleteAsync(equipmentAttachmentEntry);
                }

                // Rebuilds the sections so the attachment list matches the database.
                await Reload(false);
            }
        }

        /// <summary>
        /// Captures an image and stores it as a photo attachment linked to the current equipment.
        /// The file size comes from the saved file in the attachment folder and is cast to int.
        /// </summary>
        private async Task AddEquipmentAttachmentAsync(System.Threading.CancellationToken token = default)
        {
            var filename = await CaptureImage();

            var fileInfo = new FileInfo(Path.Combine(CrossFileStorage.Current.GetAttachmentFolderPath(), filename));

            Attachment attachment = DependencyManager.GetModel<Attachment>(x => x.CreateNew<Attachment>());
            attachment.FileName = filename;
            attachment.AttachmentType = "Photo";
            attachment.FileSize = (int)fileInfo.Length;
            attachment.WasDownloaded = true;
            // The file already exists on the device, so the attachment is marked as downloaded at
            // its creation time.
            attachment.DownloadedDateTime = attachment.CreatedDateTime;
            // Uses the document type with code "USER DOCUMENT". The value is null when no such
            // type exists.
            attachment.DocumentTypeId = (await DM.CDB.FindAsync<DocumentType>(x => x.CodeNumber == "USER DOCUMENT"))?.Id;

            EquipmentAttachment equipmentAttachment = NewEquipmentAttachment();
            // The link takes the Id that CreateNew gave the attachment. This is why the attachment
            // is built before the link and before the insert.
            equipmentAttachment.AttachmentId = attachment.Id;

            // Inserts the attachment and its link in a single call.
            await DM.CDB.InsertAllAsync(new ModelEntity[] { attachment, equipmentAttachment });

            if (ConnectivityHelper.Instance.IsOnline)
            {
                // Sending happens only while online. It runs on a thread-pool task and is awaited
                // before the reload.
                await Task.Run(() => AttachmentNewEntitySendingComponent.SendEquipmentAttachment(attachment, equipmentAttachment));
            }

            await Reload(false);
        }

        /// <summary>
        /// Links the new record to the equipment loaded by the last LoadDataAction.
        /// </summary>
        private EquipmentAttachment NewEquipmentAttachment()
        {
            EquipmentAttachment _equipmentAttachment = DependencyManager.GetModel<EquipmentAttachment>(x => x.CreateNew<EquipmentAttachment>());
            _equipmentAttachment.EquipmentId = _equipment.Id;
            return _equipmentAttachment;
        }
    }
}
