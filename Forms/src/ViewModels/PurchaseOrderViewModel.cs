/*
 * Shows one purchase order on a detail screen and lets the user work on it: add line items, add or
 * remove photo attachments, complete the order and pull to refresh. RefreshPurchaseOrder loads the
 * order from the local database together with its vendor, pay terms, non-deleted items, their
 * inventory and units of measure, and links them into one object graph held in _PurchaseOrder and
 * POItems. LoadDataAction runs that refresh first and then builds three sections from the graph:
 * properties, items and attachments. Completing the order reloads the graph, checks it, saves the
 * order and records LocalChange rows before leaving the page.
 */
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
using Pelravel.MobileServices;
using Pelravel.MobileServices.Abstractions;
using SQLite;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using ViewModels;
using ViewModels.Infos;
using Xamarin.Forms;
using static Common.Database.DM;

namespace Forms.ViewModels
{
	[ViewType(typeof(PurchaseOrderPage))]
	public class PurchaseOrderViewModel : MultiEntityListViewModel
	{
		/// <summary>
		/// Holds the non-deleted items of the order sorted by LineNumber, replaced on every refresh
		/// and shared with _PurchaseOrder.PurchaseOrderItem.
		/// </summary>
		private IEnumerable<PurchaseOrderItem> POItems;
		public bool POComplete;
		private bool _shouldShowCompleteButton;
		private bool _canCompletePO;

		public bool ShouldShowCompleteButton
		{
			get => _shouldShowCompleteButton;
			set => SetProperty(ref _shouldShowCompleteButton, value);
		}

		public bool CanCompletePO
		{
			get => _canCompletePO;
			set => SetProperty(ref _canCompletePO, value);
		}

		/// <summary>
		/// Starts as the constructor argument and is overwritten with the result of CDB.TranslateId
		/// on each refresh, so later queries and new attachment links use the translated value.
		/// </summary>
		private int PurchaseOrderId;
		private PurchaseOrder _PurchaseOrder;
		private Vendor Vendor;
		private PurchaseOrderPayTerms POPayTerms;
		IEnumerable<Inventory> POItemInventory;
		IEnumerable<UnitOfMeasure> UnitsOfMeasure;
		/// <summary>
		/// Filled in LoadDataAction and handed to the attachment section's delete command, so
		/// deletion acts on the list as of the last load.
		/// </summary>
		List<Attachment> purchaseOrderAttachments;

		public PurchaseOrderViewModel(int purchaseOrderId)
		{
			PurchaseOrderId = purchaseOrderId;
			// Pull to refresh is switched on only when AppSettings.UseNewSync is set.
			RefreshEnabled = AppSettings.UseNewSync;
		}


		protected override async Task LoadDataAction()
		{
			await RefreshPurchaseOrder();
			// A completed order yields no edit rights, so the complete button stays hidden and the
			// property cells are built with editing off.
			POComplete = _PurchaseOrder.Completed.Value;
			var hasEditRights = !POComplete && PermissionManager.Instance.HasRightAnyTarget<PurchaseOrder>(RightAction.Edit, (RightState.New | RightState.InProgress) | RightState.Completed);
			ShouldShowCompleteButton = hasEditRights;
			SetTitle(_PurchaseOrder.Description);

			var tmpList = CreateSectionCollection().ToList();

			var fields = await _PurchaseOrder.GetFieldVisibilitySettingsForModel();
			var purchaseOrderCells = await PurchaseOrderCellViewModels.GetPurchaseOrderCellViewModels(_PurchaseOrder, ViewModelCache.Instance.OrderId, fields, hasEditRights);

			List<Attachment> purchaseOrderAttachmentItem = new List<Attachment>();
			// Attachments are found through the PurchaseOrderAttachment link table, keyed by this
			// order's id.
			purchaseOrderAttachments = await CDB.QueryAsync<Attachment>($"SELECT a.* From {nameof(Attachment)} AS a INNER JOIN {nameof(PurchaseOrderAttachment)} AS poa ON a.{nameof(Attachment.Id)} = poa.{nameof(PurchaseOrderAttachment.AttachmentId)} WHERE {_PurchaseOrder.Id} = poa.{nameof(PurchaseOrderAttachment.PurchaseOrderId)}");
			purchaseOrderAttachmentItem.AddRange(purchaseOrderAttachments);
			var purchaseOrderAttachmentCells = purchaseOrderAttachmentItem.Select(x => CellProvider.Instance.GetAttachmentCellViewModel(x, "purchase order attachment", null, false, this));

			// Section order matters: properties land at index 0 and items at index 1, which
			// PullToRefresh reads as Source[0] and Source[1].
			tmpList.Add(CreateSection($"{LLR.Instance.PurchaseOrder} {LLR.Instance.MobileProperties}", purchaseOrderCells.ToList()));
			tmpList.Add(await GetPurchaseOrderItemsSection());
			tmpList.Add(GetPurchaseOrderAttachmentSection(purchaseOrderAttachmentCells));

			SearchEnabled = false;
			Reset(tmpList);
		}

		private async Task RefreshPurchaseOrder()
		{
			// The id is translated before the lookup, and the translated value is kept in
			// PurchaseOrderId.
			PurchaseOrderId = await CDB.TranslateId(nameof(PurchaseOrder), PurchaseOrderId);
			_PurchaseOrder = await CDB.FindWithQueryAsync<PurchaseOrder>($"SELECT * FROM {nameof(PurchaseOrder)} WHERE {nameof(PurchaseOrder.Id)} = {PurchaseOrderId}");

			// The vendor is fetched only when the order names one.
			if (_PurchaseOrder.VendorId != null)
			{
				Vendor = await CDB.FindAsync<Vendor>(x => x.Id == _PurchaseOrder.VendorId);
			}
            POPayTerms = await CDB.FindAsync<PurchaseOrderPayTerms>(x => x.Id == _PurchaseOrder.PurchaseOrderPayTermsId);
			POItems = await CDB.QueryAsync<PurchaseOrderItem>($"SELECT * FROM {nameof(PurchaseOrderItem)} WHERE {nameof(PurchaseOrderItem.PurchaseOrderId)} = {_PurchaseOrder.Id} AND {nameof(PurchaseOrderItem.IsDeleted)} = 0 ORDER BY {nameof(PurchaseOrderItem.LineNumber)}");
            // Each IN list is built from the items' non-null ids, e.g. items with InventoryId 5,
            // null and 7 give "IN (5, 7)", so one query fetches all referenced rows.
            POItemInventory = await CDB.QueryAsync<Inventory>($"SELECT * FROM {nameof(Inventory)} WHERE {nameof(Inventory.Id)} IN ({string.Join(", ", POItems?.SelectWhere(x => x.InventoryId, x => x.HasValue))})");
			UnitsOfMeasure = await CDB.QueryAsync<UnitOfMeasure>($"SELECT * FROM {nameof(UnitOfMeasure)} WHERE {nameof(UnitOfMeasure.Id)} IN ({string.Join(", ", POItems?.SelectWhere(x => x.UnitOfMeasureId, x => x.HasValue))})");

			// Each item gets its matching record, or null when no fetched row has its id.
			if (POItemInventory != null)
			{
				foreach (var poi in POItems)
				{
					poi.Inventory = POItemInventory.FirstOrDefault(x => x.Id == poi.InventoryId);
				}
			}

			if (UnitsOfMeasure != null)
			{
				foreach (var poi in POItems)
				{
					poi.UnitOfMeasure = UnitsOfMeasure.FirstOrDefault(x => x.Id == poi.UnitOfMeasureId);
				}
			}

			// Links run both ways, order to items and items to order, so cell builders and
			// completion read one consistent graph.
			_PurchaseOrder.Vendor = Vendor;
			_PurchaseOrder.PurchaseOrderPayTerms = POPayTerms;

			foreach (var poi in POItems)
			{
				poi.PurchaseOrder = _PurchaseOrder;
			}

			_PurchaseOrder.PurchaseOrderItem = POItems;
		}

		protected override Task PerformGrouping(IEnumerable<ICellViewModel> cells)
		{
			// Regroups cells without a fresh load: cells sharing a non-blank GroupID form one
			// items section each, and cells with a blank GroupID go into a details section.
			// ToLookup keeps groups in the order they first appear.
			var tmpList = CreateSectionCollection().ToList();

			SectionViewModel<ICellViewModel, SectionInfo<ICellViewModel>> poItemSection = null;

			foreach (var group in cells.ToLookup(x => x.GroupID))
			{
				if (!string.IsNullOrWhiteSpace(group.Key))
				{
					// There is a group ID so these cells are part of an order item
					// for the purchase order
					poItemSection = CreateSection(LLR.Instance.PurchaseOrderItems, 1, group);
					tmpList.Add(poItemSection);
				}
				else
				{
					tmpList.Add(CreateSection($"{LLR.Instance.PurchaseOrder} {LLR.Instance.MobileDetails}", 0, group));
				}
			}

			return ResetAsync(tmpList);
		}

		protected override async Task OnBaseViewModelSelected(ICellViewModel cellSelected)
		{
			// Only entity cells react to taps; a cell with missing data shows an alert instead of
			// opening anything.
			if (!(cellSelected is EntityCellViewModel cvm))
			{
				return;
			}

			if (cvm.IsDataMissing)
			{
				await FormsDialoger.Instance.DisplayAlert(LLR.Instance.MissingData, LLR.Instance.MissingDataDetails, LLR.Instance.Ok);
				return;
			}

			string typeString = cvm.ItemTypeString;

			switch (typeString)
			{
				// Only item cells navigate, and only after the tap-right check; any other type
				// string, attachments included, does nothing here.
				case "purchase order item":
					if (!await this.CheckHasTapRight<PurchaseOrder>())
					{
						return;
					}
					var vm = new PurchaseOrderItemViewModel(cvm.EntityId);
					await FormsNavigator.Instance.PushPageAsync(Forms.ViewFactory.CreatePage(vm), false);
					break;
			}
		}

		async Task<SectionViewModel<ICellViewModel, SectionInfo<ICellViewModel>>> GetPurchaseOrderItemsSection()
		{
			// Builds one cell per item, awaiting each in turn so the cells follow the item order.
			var pOItemCells = new List<EntityCellViewModel>();

			if (POItems?.Any() == true)
			{
				foreach (var poi in POItems)
				{
					pOItemCells.Add(await CellProvider.Instance.GetPurchaseOrderItemViewModels(poi));
				}
			}

			// One item cell with missing data is enough to set CanCompletePO to false; no items
			// leaves it true.
			CanCompletePO = !pOItemCells.Any(x => x.IsDataMissing);

			var section = CreateSection(LLR.Instance.PurchaseOrderItems, pOItemCells);


			if (PermissionManager.Instance.HasRight<PurchaseOrder>(RightAction.Edit, (RightState.New | RightState.InProgress) | RightState.Completed))
			{
				// Completed is compared with false, so a null Completed also leaves the section
				// without an add action.
				if (_PurchaseOrder.Completed == !true )
				{
					section.Icon = FontIconHelper.Instance.Add;
					section.PrimaryCommand = new AsyncRelayCommand(AddPurchaseOrderItem);
				}
			}

			return section;
		}

		SectionViewModel<ICellViewModel, SectionInfo<ICellViewModel>> GetPurchaseOrderAttachmentSection(IEnumerable<EntityCellViewModel> purchaseOrderAttachmentCells)
		{
			// A null or empty cell list becomes an empty section, so the attachment section is
			// always present.
			var attachmentCells = purchaseOrderAttachmentCells == null || !purchaseOrderAttachmentCells.Any()
				? Enumerable.Empty<ICellViewModel>()
				: (IEnumerable<ICellViewModel>)purchaseOrderAttachmentCells;

			var attachmentSection = CreateSection(LLR.Instance.MobileAttachment, attachmentCells);

			if (PermissionManager.Instance.HasRight<PurchaseOrder>(RightAction.Edit, (RightState.New | RightState.InProgress) | RightState.Completed))
			{
				if (_PurchaseOrder.Completed == !true)
				{
					attachmentSection.Icon = FontIconHelper.Instance.TrashCan;
					// The trash action gets the attachment list captured at load time, and the add
					// action comes second.
					attachmentSection.PrimaryCommand = new AsyncRelayCommand(async t => { await DeletePruchaseOrderAttachments(purchaseOrderAttachments); });
					attachmentSection.SecondaryIcon = FontIconHelper.Instance.Add;
					attachmentSection.SecondaryCommand = new AsyncRelayCommand(async t => { await AddPurchaseOrderattachmentAsync(); });
				}
			}

			return attachmentSection;
		}

		async Task AddPurchaseOrderItem(CancellationToken token = default)
		{

			// Adding requires the Add right, which is a separate check from the Edit right that
			// shows the add icon.
			if (!PermissionManager.Instance.HasRightAnyTarget<PurchaseOrder>(RightAction.Add, (RightState.New | RightState.InProgress) | RightState.Completed))
			{
				return;
			}

			var newLineNumber = _PurchaseOrder.PurchaseOrderItem.Any() ?
								_PurchaseOrder.PurchaseOrderItem.OrderByDescending(x => x.LineNumber).FirstOrDefault().LineNumber.Value + 1 : 1;

			await EntityCreator.AddPurchaseOrderItem(_PurchaseOrder, newLineNumber);

			// Reloads the model fields so the next add sees the new item. The sections are not
			// rebuilt here.
			await RefreshPurchaseOrder();
		}

		public ICommand CompletePurchaseOrderCommand
		{
			get
			{
				// A new Command is built each time the property is read.
				return new Command(async () =>
				{
					await CompletePurchaseOrder();
				});
			}
		}

		async Task CompletePurchaseOrder()
		{
			// Reloads first so validation and the segment check see the current items.
			await RefreshPurchaseOrder();

			var isValid = true;
			// The cost check applies only when the setting requires it; otherwise the order counts
			// as valid.
			if (SettingsAbstraction.Instance.PoRequiresTotalCostGreaterThanZero)
			{
				isValid = await ValidatePurchaseOrder();
			}

			if (!isValid)
			{
				await FormsDialoger.Instance.DisplayAlert(LLR.Instance.CannotCompletePurchaseOrderTitle, LLR.Instance.CannotCompletePurchaseOrder, LLR.Instance.Cancel);
				return;
			}

			// Only the No answer cancels; any other result from the sheet continues.
			if (await FormsDialoger.Instance.DisplayActionSheet(LLR.Instance.CompletePurchaseOrderTitle, null, null, LLR.Instance.Yes, LLR.Instance.No) == LLR.Instance.No)
			{
				return;
			}

			// only use order segments with statuses where IsClosedStatus is true
			var closedStatusIds = await CDB.QueryAsync<OrderSegmentStatus>($"SELECT Id FROM OrderSegmentStatus WHERE IsClosedStatus = 1");

			// An item whose order segment has one of those closed statuses blocks completion.
			var segments = await CDB.QueryAsync<OrderSegment>($"SELECT * FROM OrderSegment WHERE Id IN ({string.Join(", ", _PurchaseOrder.PurchaseOrderItem.Select(x => x.OrderSegmentId))})"
				+ $" AND OrderSegmentStatusId IN ({string.Join(", ", closedStatusIds.Select(x => x.Id))})");

			if (segments.Any())
			{
				// Under the IsVista setting, a segment never integrated is listed with the
				// new-segment label instead of its number.
				var segmentsString = String.Join(" , ", segments.Select(x => {
					if (SettingsAbstraction.Instance.IsVista && !x.LastIntegratedDateTime.HasValue)
					{
						return LLR.Instance.MobileNewSegment;
					}

					return x.SegmentNumber;
				}));
				var errorClosingPOMsg = string.Format(LLR.Instance.ErrorClosingPurchaseOrder, segmentsString);

				await FormsDialoger.Instance.DisplayAlert(
					LLR.Instance.ErrorClosingPurchaseOrderTitle,
					errorClosingPOMsg,
					LLR.Instance.Cancel);
				return;
			}

			_PurchaseOrder.Completed = true;
			// LineCount is the number of non-deleted items just loaded.
			_PurchaseOrder.LineCount = _PurchaseOrder.PurchaseOrderItem.Count();

			await CDB.UpdateAsync(_PurchaseOrder);

			//Add completed check
			GenerateLocalChangeOnCompletion();

			// The page closes without waiting for the LocalChange inserts, because the method that
			// makes them is async void.
			await FormsNavigator.Instance.PopPageAsync(false);
		}

		/// <summary>
		/// Records two LocalChange rows for the completed order: Completed with the text "true",
		/// and LineCount as its decimal text. Each row takes its value type from EntityHelpers.
		/// </summary>
		private async void GenerateLocalChangeOnCompletion()
		{
			//Add the completed local change
			LocalChange lc = new LocalChange
			{
				EntityId = _PurchaseOrder.Id,
				EntityType = nameof(PurchaseOrder),
				EntityField = nameof(PurchaseOrder.Completed),
				ValueType = EntityHelpers.GetValueType(nameof(PurchaseOrder), nameof(PurchaseOrder.Completed)),
				NewValue = "true"
			};
			await CDB.InsertAsync(lc);

			//Line count
			LocalChange lc2 = new LocalChange
			{
				EntityId = _PurchaseOrder.Id,
				EntityType = nameof(PurchaseOrder),
				EntityField = nameof(PurchaseOrder.LineCount),
				ValueType = EntityHelpers.GetValueType(nameof(PurchaseOrder), nameof(PurchaseOrder.LineCount)),
				NewValue = $"{_PurchaseOrder.LineCount}"
			};
			await CDB.InsertAsync(lc2);
		}

		/// <summary>
		/// Returns true as soon as one item has a positive cost. That means either a unit whose
		/// CodeNumber contains "ls" in any case together with a UnitCost above zero, or a UnitCost
		/// and UnitCount both above zero. For example, cost 10 and count 0 with code "EA" fails,
		/// while the same item with code "LS" passes. No items, or no units found, gives false.
		/// </summary>
		private async Task<bool> ValidatePurchaseOrder()
		{
			var atLeastOneTotalCostGreaterThanZero = false;
			if (_PurchaseOrder.PurchaseOrderItem.Any())
			{
				var uomIds = _PurchaseOrder.PurchaseOrderItem.WhereSelect(x => x.UnitOfMeasureId.HasValue, x => x.UnitOfMeasureId);
				var uoms = await CDB.QueryAsync<UnitOfMeasure>($"SELECT * FROM {nameof(UnitOfMeasure)} WHERE {nameof(UnitOfMeasure.Id)} IN ({string.Join(", ", uomIds)})");

				if (uoms.Any())
				{
					foreach (var item in _PurchaseOrder.PurchaseOrderItem)
					{
						// Units are rematched here from a fresh query rather than taken from the
						// refresh.
						item.UnitOfMeasure = uoms.Where(x => x.Id == item.UnitOfMeasureId).FirstOrDefault();
						if (item.UnitOfMeasure != null && item.UnitOfMeasure.CodeNumber.ToLower().Contains("ls") && item.UnitCost > 0)
						{
							atLeastOneTotalCostGreaterThanZero = true;
							break;
						}
						else if (item.UnitCost > 0 && item.UnitCount > 0)
						{
							atLeastOneTotalCostGreaterThanZero = true;
							break;
						}
					}
				}
			}

			return atLeastOneTotalCostGreaterThanZero;
		}

		/// <summary>
		/// Each read builds a new command around PullToRefresh.
		/// </summary>
		public override IAsyncCommand RefreshCommand =>
			new AsyncRelayCommand(PullToRefresh);

		private async Task PullToRefresh(CancellationToken token = default)
		{
			if (await SyncHelper.InitiatePullToRefresh(this))
			{
				// Gathers the property cells with missing data in section 0 and takes the missing
				// pay terms id from them, if any.
				var blanks = Source[0].SelectWhere(x => x as IPropertyCellViewModel, x => x.IsDataMissing);
				var payTermsId = blanks.WhereSelect(x => x.PropertyName == nameof(PurchaseOrder.PurchaseOrderPayTermsId), x => x.MissingDataId).FirstOrDefault();

				var blankItems = Source[1].SelectWhere(x => x as EntityCellViewModel, x => x.IsDataMissing);

				// A sync request is made only when something is missing; otherwise the refresh is
				// simply finished.
				if (blanks.Any() || blankItems.Any())
				{
                    await SyncDataController.Instance.PurchaseOrderDetailScreenPullToRefresh(payTermsId, blankItems.Select(x => x.EntityId).ToList());
				}
				else
				{
					SyncDataController.Instance.FinishPullToRefresh();
				}
			}

			// The reset and the reload run whether or not the pull to refresh started.
			SyncHelper.ResetPullToRefresh(this);
			await LoadData();
		}

		async Task DeletePruchaseOrderAttachments(List<Attachment> attachments)
		{
			// The result of DeleteAllAttachments decides whether any rows are removed.
			bool delete = await DeleteAllAttachments(attachments);
			var attachmentListToDelete = await FindAttachmentsToDelete(attachments);

			if (delete)
			{
				// Only link rows with a negative Id are selected; each one's attachment row is
				// deleted before the link row itself.
				var purchaseOrderAttachments = await CDB.QueryAsync<PurchaseOrderAttachment>($"SELECT * FROM {nameof(PurchaseOrderAttachment)} WHERE {nameof(PurchaseOrderAttachment.AttachmentId)} IN ({string.Join(",", attachmentListToDelete.Select(a => a.Id))}) AND Id < 0 ");
				foreach (var purchaseOrderAttachmentEntry in purchaseOrderAttachments)
				{
					var Attachment = await CDB.GetByIdAsync<Attachment>(purchaseOrderAttachmentEntry.AttachmentId);
					await CDB.DeleteAsync(Attachment);
					await CDB.DeleteAsync(purchaseOrderAttachmentEntry);

				}

				// Reloads so the attachment section reflects the deletions.
				await Reload(false);
			}
		}

		async Task AddPurchaseOrderattachmentAsync(CancellationToken token = default)
		{
			string fileName = await CaptureImage();

			// The captured file's size is read from the attachment folder on disk.
			FileInfo file = new FileInfo(System.IO.Path.Combine(CrossFileStorage.Current.GetAttachmentFolderPath(), fileName));

			Attachment attachment = DependencyManager.GetModel<Attachment>(x => x.CreateNew<Attachment>(-1, true));
			attachment.FileName = fileName;
			attachment.AttachmentType = "Photo";
			// The length is cast to int for FileSize.
			attachment.FileSize = (int)file.Length;
			attachment.WasDownloaded = true;
			// The attachment is marked as already downloaded at its creation time, since the file
			// is local.
			attachment.DownloadedDateTime = attachment.CreatedDateTime;

			// The document type is looked up by the code "USER DOCUMENT"; if none exists,
			// DocumentTypeId stays null.
			Common.Models.Generated.DocumentType documnetType = await CDB.FindAsync<Common.Models.Generated.DocumentType>(x => x.CodeNumber == "USER DOCUMENT");
			attachment.DocumentTypeId = documnetType?.Id;

			PurchaseOrderAttachment purchaseOrderAttachment = NewPurchaseOrderAttachment();
			purchaseOrderAttachment.AttachmentId = attachment.Id;

			// The attachment and its link row are inserted together in one transaction.
			await CDB.InsertAllAsync(new ModelEntity[] { attachment, purchaseOrderAttachment }, runInTransaction: true);

			// we need to create these items on the server
			if (ConnectivityHelper.Instance.IsOnline)
			{
				// Sending runs on the thread pool and is awaited, and only while the device is
				// online.
				await Task.Run(() => AttachmentNewEntitySendingComponent.SendPurchaseOrderAttachment(attachment, purchaseOrderAttachment));
			}

			await Reload(false);
		}

		PurchaseOrderAttachment NewPurchaseOrderAttachment()
		{
			// The link row points at the current, possibly translated, PurchaseOrderId.
			var newEntity = DependencyManager.GetModel<PurchaseOrderAttachment>(x => x.CreateNew<PurchaseOrderAttachment>(-1, true));
			newEntity.PurchaseOrderId = PurchaseOrderId;
			return newEntity;
		}
	}
}
