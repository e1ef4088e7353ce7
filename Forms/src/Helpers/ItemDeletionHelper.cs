/*
 * Deletes the local database rows behind a cell the user removed, removes that cell from the page
 * in front, and has the type-specific entry points finish by sending a delete message through
 * MessagingCenter. The order-line deletions first call ShouldDeleteOrderLineAsync, and they show a
 * "cannot delete" alert when a PaymentLine references the order line. The generic Delete overloads
 * run the main delete and call PerformRemove only when that task ran to completion. They then run
 * any per-type cleanup of dependent rows. PerformRemove reads the current page's binding context
 * when it runs, and the shared instance carries the grouped-page flag between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Autofac;
using Common;
using Common.Database;
using Common.Extensions;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;
using Common.Services;
using Forms.ViewModels;
using Pelravel.MobileServices.Abstractions;
using Xamarin.Forms;

namespace Forms.Helpers
{
	/// <summary>
	/// Reached through Instance, so every caller shares the grouped-page flag below.
	/// </summary>
	public class ItemDeletionHelper
	{
		/// <summary>
		/// Set to true by GetViewModel when the page in front implements IGroupedPageViewModel.
		/// PerformRemove's grouped branch removes from a section only while it is true.
		/// </summary>
		private bool _isGroupedPage;

		private static ItemDeletionHelper _instance;
		/// <summary>
		/// Created on first access and returned on every later access.
		/// </summary>
		public static ItemDeletionHelper Instance => _instance ?? (_instance = new ItemDeletionHelper());

		/// <summary>
		/// Returns the current page's binding context cast to a CollectionViewModel over
		/// CollectionInfo of TCell, or null when there is no page or the cast fails. Its side
		/// effect of setting _isGroupedPage is what PerformRemove relies on.
		/// </summary>
		private global::ViewModels.CollectionViewModel<TCell, global::ViewModels.Infos.CollectionInfo<TCell>> GetViewModel<TCell>()
			where TCell : global::ViewModels.ICellViewModel
		{
			var vm = FormsNavigator.Instance.CurrentPage?.BindingContext;
			if (vm is global::ViewModels.IGroupedPageViewModel)
			{
				_isGroupedPage = true;
			}
			return vm as global::ViewModels.CollectionViewModel<TCell, global::ViewModels.Infos.CollectionInfo<TCell>>;
		}

		/// <summary>
		/// Removes the cell from whatever view model the front page has when this runs, which may
		/// be inside a continuation after a database delete. Both branches work inside the callback
		/// handed to DependencyManager.GetTaskHelper, and they call DeleteItemFromPunchClockLedger
		/// first unless shouldBypassPlatformHelper is true. A binding context that is neither a
		/// grouped page view model of TCell nor a ListViewModel of TCell leaves the page untouched.
		/// </summary>
		private void PerformRemove<TCell>(TCell itemToRemove, bool shouldBypassPlatformHelper = false)
			where TCell : global::ViewModels.ICellViewModel
		{
			// The page in front tells whether it is grouped.
			GetViewModel<TCell>();
			// Read again because GetViewModel's return value is discarded, and the grouped branch
			// needs the generic IGroupedPageViewModel of TCell.
			var vm = FormsNavigator.Instance.CurrentPage?.BindingContext;
			if (vm is global::ViewModels.IGroupedPageViewModel<TCell> gpvm)
			{
				DependencyManager.GetTaskHelper(taskHelper =>
				{
					if (!shouldBypassPlatformHelper)
					{
						taskHelper.DeleteItemFromPunchClockLedger(itemToRemove);
					}
					// When the flag is false, the ledger call above still runs but the section
					// keeps the cell.
					if (!_isGroupedPage)
					{
						return;
					}
					gpvm.RemoveFromSection(itemToRemove);
				});
			}
			else
			{
				if (vm is ListViewModel<TCell> lvm)
				{
					DependencyManager.GetTaskHelper(taskHelper =>
					{
						if (!shouldBypassPlatformHelper)
						{
							taskHelper.DeleteItemFromPunchClockLedger(itemToRemove);
						}
						// Flat lists drop the cell straight from ItemCells; no flag is consulted
						// here.
						lvm.ItemCells.Remove(itemToRemove);
					});
				}
			}
		}


		/// <summary>
		/// Deletes the TResult row whose id is the cell's EntityId, then removes the cell. If the
		/// delete faults or is cancelled, the continuation just returns, so the cell stays and
		/// awaiting this method still completes without rethrowing.
		/// </summary>
		public async Task Delete<TResult, TCell>(TCell cvm)
			where TResult : ISPXModel, new()
			where TCell : global::ViewModels.ICellViewModel
		{
			await DM.CDB.DeleteModelAsync<TResult>(cvm.EntityId).ContinueWith(t =>
			{
				if (t.Status != TaskStatus.RanToCompletion)
				{
					return;
				}
				PerformRemove(cvm);
			});
		}

		#region Overloads For Tasks That Need To Be Deleted From Non Worker Thread

		/// <summary>
		/// Loads the entity before deleting it so that extraOperations can still read its fields,
		/// such as a foreign key to a dependent row. A missing entity ends the call with nothing
		/// deleted or removed. Otherwise the delete runs in a transaction, the cell is removed, and
		/// then extraOperations runs; a null extraOperations becomes Task.CompletedTask.
		/// </summary>
		public async Task Delete<TResult, TCell>(TCell cvm, Func<TResult, Task> extraOperations)
			where TResult : ModelEntity, new()
			where TCell : global::ViewModels.ICellViewModel
		{
			var itemToDelete = await DM.CDB.GetByIdAsync<TResult>(cvm.EntityId);
			if (itemToDelete == null)
			{
				return;
			}
			// ContinueWith with an async lambda yields a nested task, which Unwrap flattens for
			// the outer await.
			await DM.CDB.RunInTransactionAsync(conn => DM.CDB.DeleteModel<TResult>(conn, itemToDelete.Id)).ContinueWith(async t =>
			{
				if (t.Status != TaskStatus.RanToCompletion)
				{
					return;
				}
				PerformRemove(cvm);
				// Delete returns once extraOperations' database work has finished, and its
				// exceptions reach the caller.
				await (extraOperations?.Invoke(itemToDelete) ?? Task.CompletedTask);
			}).Unwrap();
		}

		/// <summary>
		/// Same flow as the single-type overload, but TSubResult is passed to DeleteModelAsync
		/// alongside TResult. A failed delete again leaves the cell in place without raising.
		/// </summary>
		public async Task Delete<TResult, TSubResult, TCell>(TCell cvm)
			where TResult : ModelEntity, new()
			where TSubResult : ModelEntity, new()
			where TCell : global::ViewModels.ICellViewModel
		{
			await DM.CDB.DeleteModelAsync<TResult, TSubResult>(cvm.EntityId).ContinueWith(t =>
			{
				if (t.Status != TaskStatus.RanToCompletion)
				{
					return;
				}
				PerformRemove(cvm);
			});
		}

		/// <summary>
		/// Protected twin of the extraOperations overload that also hands TSubResult to
		/// DeleteModel. The order-line deletions below use it with OrderLine as TResult.
		/// </summary>
		protected async Task Delete<TResult, TSubResult, TCell>(TCell cvm, Func<TResult, Task> extraOperations)
			where TResult : ModelEntity, new()
			where TSubResult : ModelEntity, new()
			where TCell : global::ViewModels.ICellViewModel
		{
			var itemToDelete = await DM.CDB.GetByIdAsync<TResult>(cvm.EntityId);
			if (itemToDelete == null)
			{
				return;
			}
			await DM.CDB.RunInTransactionAsync(conn => DM.CDB.DeleteModel<TResult, TSubResult>(conn, itemToDelete.Id)).ContinueWith(async t =>
			{
				if (t.Status != TaskStatus.RanToCompletion)
				{
					return;
				}
				PerformRemove(cvm);
				await (extraOperations?.Invoke(itemToDelete) ?? Task.CompletedTask);
			}).Unwrap();
		}

		/// <summary>
		/// Removes the whole order line behind an ActualTime cell, with ServiceTech as the
		/// sub-type. It does so only after the user confirms a prompt naming the technician and the
		/// payment-line check passes. The lookups chain ActualTime, then OrderLine, then
		/// ServiceTech, each query selecting only the columns the next step reads.
		/// </summary>
		public async Task DeleteActualTimeOnMultiServiceTech<TCell>(TCell cvm)
			where TCell : global::ViewModels.ICellViewModel
		{

			OrderLine line = null;
			ServiceTech tech = null;
			//first, get orderline from id of ActualTime Entity

			var actualTime = await DM.CDB.FindWithQueryAsync<ActualTime>($"SELECT {nameof(ActualTime.ActualOrderLineId)} FROM `{nameof(ActualTime)}` WHERE {nameof(ActualTime.Id)} = {cvm.EntityId}");
			if (actualTime != null)
			{
				var lineToUse = await DM.CDB.FindWithQueryAsync<OrderLine>($"SELECT {nameof(OrderLine.Id)}, {nameof(OrderLine.ServiceTechId)} FROM `{nameof(OrderLine)}` WHERE {nameof(OrderLine.Id)} = {actualTime.ActualOrderLineId}");
				line = lineToUse;
			}

			if (line != null)
			{
				tech = await DM.CDB.FindWithQueryAsync<ServiceTech>($"SELECT {nameof(ServiceTech.ServiceTechName)} FROM {nameof(ServiceTech)} WHERE {nameof(ServiceTech.Id)} = {line.ServiceTechId}");
			}

			// When any lookup found nothing, tech stays null and the prompt uses the localized
			// unknown-technician text instead.
			var techName = tech?.ServiceTechName ?? LLR.Instance.MobileUnknownServiceTech;
			var proceed = await FormsDialoger.Instance.DisplayAlert(LLR.Instance.MobileWarning, string.Format(LLR.Instance.MobileAreYouSureDeleteAllTimeEntries, techName), LLR.Instance.Ok, LLR.Instance.Cancel);
			if (!proceed)
			{
				return;
			}
			// A PaymentLine row on this order line stops the delete with an alert, even though the
			// user has already confirmed.
			if (!await ShouldDeleteOrderLineAsync(line.Id))
			{
				await FormsDialoger.Instance.DisplayAlert(LLR.Instance.MobileCannotDelete,
					LLR.Instance.CannotDeleteOrderLine, LLR.Instance.MobileOk);
				return;
			}

			// The order line is deleted first. Only if that delete ran to completion is the cell
			// removed and the line's ActualTime and PunchClockTechEntry rows deleted in a second
			// transaction, which Unwrap lets the outer await wait for.
			await DM.CDB.DeleteModelAsync<OrderLine, ServiceTech>(line.Id).ContinueWith(async t =>
			{
				if (t.Status != TaskStatus.RanToCompletion)
				{
					return;
				}

				PerformRemove(cvm);
				// The delete message below is sent once these ActualTime and PunchClockTechEntry
				// rows are gone.
				await DM.CDB.RunInTransactionAsync(conn =>
				{
					// Collects every ActualTime pointing at the line; DeleteModels is skipped when
					// there are none.
					var actualTimes = conn.Table<ActualTime>().Where(x => x.ActualOrderLineId == line.Id).ToList();
					if (actualTimes.Any())
					{
						DM.CDB.DeleteModels<ActualTime>(conn, actualTimes);
					}

					// Raw SQL removes every tech entry tied to the line; the id is already in the
					// text, hence the empty argument array.
					conn.Execute($"DELETE FROM {nameof(PunchClockTechEntry)} WHERE {nameof(PunchClockTechEntry.OrderLineId)} = {line.Id}", Array.Empty<object>());
				}).ConfigureAwait(false);
			}).Unwrap();
			
			MessagingCenter.Send(this,MessagingCenterHelper.GetDeleteMessageForHelper(cvm, nameof(ActualTime)));
		}
		
		/// <summary>
		/// Removes the ActualTime and one tech entry of its order line but keeps the order line
		/// itself (deleteOrderLine false).
		/// </summary>
		public Task DeleteSingleActualTimeOrderLine<TCell>(TCell cvm)
			where TCell : global::ViewModels.ICellViewModel
		{
			return DeleteActualTimeData(cvm);
		}

		/// <summary>
		/// Like DeleteSingleActualTimeOrderLine, but also deletes the order line together with its
		/// ServiceTech.
		/// </summary>
		public Task DeleteActualTimeOrderLine<TCell>(TCell cvm)
			where TCell : global::ViewModels.ICellViewModel
		{
			return DeleteActualTimeData(cvm, true);
		
		}
		/// <summary>
		/// Gates the delete on the cell's order line, then deletes the ActualTime through the
		/// extraOperations Delete overload. In one transaction it also deletes one
		/// PunchClockTechEntry of that order line and, when deleteOrderLine is set, the order line
		/// itself. The message is sent only on the allowed path; otherwise the cannot-delete alert
		/// is shown.
		/// </summary>
		private async Task DeleteActualTimeData<TCell>(TCell cvm, bool deleteOrderLine = false) where TCell : global::ViewModels.ICellViewModel
		{
			var orderLineId = 0;
			// Only a positive entity id on a LaborCellViewModel yields an order line id. For
			// example, EntityId -5, or a cell of another type, keeps 0, and the check then queries
			// PaymentLine for OrderLineId 0.
			if (cvm.EntityId > 0)
			{
				orderLineId = ((cvm as LaborCellViewModel)?.OrderLineId) ?? 0;
			}
			
			if (await ShouldDeleteOrderLineAsync(orderLineId))
			{
				await Delete<ActualTime, TCell>(cvm, async at =>
				{
					await DM.CDB.RunInTransactionAsync(conn =>
					{
						// at is the ActualTime loaded before deletion, so its ActualOrderLineId is
						// still readable here. An unknown order line ends the transaction with
						// nothing more removed.
						var ol = conn.GetById<OrderLine>(at?.ActualOrderLineId);
						if (ol == null)
						{
							return;
						}

						// Find returns a single match, so at most one tech entry per order line is
						// removed here.
						var pcte = conn.Find<PunchClockTechEntry>(x => x.OrderLineId == ol.Id);

						if (pcte != null)
						{
							DM.CDB.DeleteModel<PunchClockTechEntry>(conn, pcte.Id);
						}

						//Delete order line as well since labor is unaware of extra OL added when multiple technicians is toggled
						if (deleteOrderLine)
						{
							DM.CDB.DeleteModel<OrderLine, ServiceTech>(conn, ol.Id);
						}

					});
				});
				MessagingCenter.Send(this,MessagingCenterHelper.GetDeleteMessageForHelper(cvm, nameof(ActualTime)));
			}
			else
			{
				await FormsDialoger.Instance.DisplayAlert(LLR.Instance.MobileCannotDelete,
					LLR.Instance.CannotDeleteOrderLine, LLR.Instance.MobileOk);
			}
		}

		/// <summary>
		/// Deletes a tech labor entry, then the order line it points to and that line's ActualTime
		/// rows, all behind the payment-line check on the entry's order line. A missing entry, or
		/// one without an order line, is checked as id 0.
		/// </summary>
		public async Task DeleteServiceTechLaborLine<TCell>(TCell cvm) where TCell : global::ViewModels.ICellViewModel
		{
			// As in the other order-line deletions, nothing is deleted once a PaymentLine
			// references the parent OrderLine.
			var entry = await DM.CDB.GetByIdAsync<PunchClockTechEntry>(cvm.EntityId);
			if (!await ShouldDeleteOrderLineAsync(entry?.OrderLineId ?? 0))
			{
				await FormsDialoger.Instance.DisplayAlert(LLR.Instance.MobileCannotDelete,
					LLR.Instance.CannotDeleteOrderLine, LLR.Instance.MobileOk);
				return;
			}
			await Delete<PunchClockTechEntry, TCell>(cvm, async pcte =>
			{
				// The order line is fetched outside the transaction. If it is already gone, its
				// ActualTime rows are left as they are.
				var ol = await DM.CDB.GetByIdAsync<OrderLine>(pcte.OrderLineId);
				if (ol != null)
				{
					await DM.CDB.RunInTransactionAsync(conn =>
					{
						// Filters on the entry's OrderLineId; this equals ol.Id because ol was
						// loaded by it.
						var actualTimesToDelete = conn.Table<ActualTime>().Where(x => x.ActualOrderLineId == pcte.OrderLineId).ToList();
						if (actualTimesToDelete.Any())
						{
							DM.CDB.DeleteModels(conn, actualTimesToDelete);
						}
						//Delete Parent as well if it is in this context
						conn.Delete(ol);
					});
				}
			});
			// The message is keyed on PunchClockTechEntry and is sent even if Delete found no
			// entry to delete.
			var message = MessagingCenterHelper.GetDeleteMessageForHelper(cvm, nameof(PunchClockTechEntry));
			MessagingCenter.Send(this, message);
		}

		/// <summary>
		/// Treats the cell's EntityId as an OrderLine id and deletes that line with ServiceTech as
		/// the sub-type, then its ActualTime rows.
		/// </summary>
		public async Task DeleteServiceTechLine<TCell>(TCell cvm) where TCell : global::ViewModels.ICellViewModel
		{
			if (await ShouldDeleteOrderLineAsync(cvm.EntityId))
			{
				await Delete<OrderLine, ServiceTech, TCell>(cvm, async ol =>
				{
					//Let's remove any actual times as well(these didn't show up as a deletion on the Labor List earlier)
					var actualTimesToDelete = await DM.CDB.Table<ActualTime>().Where(x => x.ActualOrderLineId == ol.Id).ToListAsync();
					// The ActualTime rows are read before the transaction opens and are deleted
					// inside it only when some were found.
					if (actualTimesToDelete?.Any() == true)
					{
						await DM.CDB.RunInTransactionAsync(conn =>
						{
							DM.CDB.DeleteModels(conn, actualTimesToDelete);
						});
					}
				});
				// Sends the fixed "ServiceTechDelete" message instead of one built by
				// MessagingCenterHelper, so listeners must subscribe to that literal.
				MessagingCenter.Send(this, "ServiceTechDelete");
			}
			else
			{
				await FormsDialoger.Instance.DisplayAlert(LLR.Instance.MobileCannotDelete,
					LLR.Instance.CannotDeleteOrderLine, LLR.Instance.MobileOk);
			}
		}
		
		/// <summary>
		/// Deletes an inspection order line with Inspection as the sub-type, then the
		/// InspectionResult the line referenced. That reference is read from the copy of the line
		/// loaded before the delete.
		/// </summary>
		public async Task DeleteInspectionOrderLine<TCell>(TCell cvm) where TCell : global::ViewModels.ICellViewModel
		{
			if (await ShouldDeleteOrderLineAsync(cvm.EntityId))
			{
				await Delete<OrderLine, Common.Models.Generated.Inspection, TCell>(cvm, async ol =>
				{
					var result = await DM.CDB.GetByIdAsync<InspectionResult>(ol.InspectionResultId);
					if (result != null)
					{
						await DM.CDB.RunInTransactionAsync(conn =>
						{
							DM.CDB.DeleteModel<InspectionResult>(conn, result.Id);
						});
					}
				});

				var message = MessagingCenterHelper.GetDeleteMessageForHelper(cvm, nameof(Common.Models.Generated.Inspection));
				MessagingCenter.Send(this, message);
			}
			else
			{
				await FormsDialoger.Instance.DisplayAlert(LLR.Instance.MobileCannotDelete,
					LLR.Instance.CannotDeleteOrderLine, LLR.Instance.MobileOk);
			}
		}
		
		public async Task DeleteOrderNote<TCell>(TCell cvm) where TCell : global::ViewModels.ICellViewModel
		{
			// Order notes skip the payment-line check. After the note is deleted, its Attachment
			// row, if one exists, is removed in a separate transaction.
			await Delete<OrderNote, TCell>(cvm, async on =>
			{
				var attachment = await DM.CDB.GetByIdAsync<Attachment>(on.AttachmentId);
				if (attachment != null)
				{
					await DM.CDB.RunInTransactionAsync(conn =>
					{
						DM.CDB.DeleteModel<Attachment>(conn, attachment.Id);
					});
				}
			});
			// Another fixed message name, "OrderNoteDelete".
			MessagingCenter.Send(this, "OrderNoteDelete");
		}

		public async Task DeleteTask<TCell>(TCell cvm) where TCell : global::ViewModels.ICellViewModel
		{
			if (await ShouldDeleteOrderLineAsync(cvm.EntityId))
			{
				// No dependent rows need cleaning, so extraOperations is null and Delete
				// substitutes a completed task.
				await Delete<OrderLine, Common.Models.Generated.Task, TCell>(cvm, null);
				MessagingCenter.Send(this,MessagingCenterHelper.GetDeleteMessageForHelper(cvm, nameof(Common.Models.Generated.Task)));
			}
			else
			{
				await FormsDialoger.Instance.DisplayAlert(LLR.Instance.MobileCannotDelete,
					LLR.Instance.CannotDeleteOrderLine, LLR.Instance.MobileOk);
			}
		}
		
		public async Task DeleteResource<TCell>(TCell cvm) where TCell : global::ViewModels.ICellViewModel
		{
			if (await ShouldDeleteOrderLineAsync(cvm.EntityId))
			{
				// Same flow as DeleteTask, with Resource as the sub-type.
				await Delete<OrderLine, Resource, TCell>(cvm, null);
				MessagingCenter.Send(this,MessagingCenterHelper.GetDeleteMessageForHelper(cvm, nameof(Resource)));
			}
			else
			{
				await FormsDialoger.Instance.DisplayAlert(LLR.Instance.MobileCannotDelete,
					LLR.Instance.CannotDeleteOrderLine, LLR.Instance.MobileOk);
			}
		}

		public async Task DeleteInventory<TCell>(TCell cvm) where TCell : global::ViewModels.ICellViewModel
		{
			if (await ShouldDeleteOrderLineAsync(cvm.EntityId))
			{
				// After the order line and its Inventory sub-row are deleted, serial numbers
				// attached to the line are detached.
				await Delete<OrderLine, Inventory, TCell>(cvm, async (line) =>
				{
					// Only serials with no install time and a warehouse get OrderLineId cleared.
					// Installed ones, or ones with no warehouse, keep pointing at the deleted line
					// id.
					await DM.CDB.ExecuteAsync($"UPDATE `{nameof(SerialNumber)}` SET {nameof(SerialNumber.OrderLineId)} = NULL WHERE {nameof(SerialNumber.OrderLineId)} = {line.Id} AND {nameof(SerialNumber.InstallDateTime)} IS NULL AND {nameof(SerialNumber.WarehouseId)} IS NOT NULL");
				});
				MessagingCenter.Send(this,MessagingCenterHelper.GetDeleteMessageForHelper(cvm, nameof(Inventory)));
			}
			else
			{
				await FormsDialoger.Instance.DisplayAlert(LLR.Instance.MobileCannotDelete,
					LLR.Instance.CannotDeleteOrderLine, LLR.Instance.MobileOk);
			}
		}

		public async Task DeleteRepairItem<TCell>(TCell cvm) where TCell : global::ViewModels.ICellViewModel
		{
			// Matches a RepairItem whose Id or EquipmentId equals the cell's EntityId, selecting
			// only Id; FindWithQueryAsync yields the first match or null.
			var itemToDelete = await DM.CDB.FindWithQueryAsync<RepairItem>($@"SELECT {nameof(RepairItem.Id)} FROM {nameof(RepairItem)} " + $@"WHERE {nameof(OrderLine.Id)} = {cvm.EntityId} OR {nameof(RepairItem.EquipmentId)} = {cvm.EntityId}");
			if (itemToDelete != null)
			{
				await DM.CDB.RunInTransactionAsync(conn => DM.CDB.DeleteModel<RepairItem>(conn, itemToDelete.Id)).ContinueWith(t =>
				{
					if (t.Status != TaskStatus.RanToCompletion)
					{
						return;
					}
					PerformRemove(cvm);
				});
			}
			// Sent whether or not a repair item was found or its delete completed.
			MessagingCenter.Send(this, MessagingCenterHelper.GetDeleteMessageForHelper(cvm, nameof(RepairItem)));
		}

		/// <summary>
		/// Runs inside the caller's transaction and deletes the repair item only when its Id is
		/// negative and no OrderLine references it. A null item, an Id of zero or more, or a
		/// referencing line leaves it in place. For example, Id -3 with no OrderLine whose
		/// RepairItemId is -3 gets deleted.
		/// </summary>
		public void DeleteRepairItem(SQLite.SQLiteConnection conn, RepairItem repairItem)
		{
			if (repairItem != null && repairItem.Id < 0 && conn.Query<OrderLine>($@"SELECT Id FROM {nameof(OrderLine)} " + $@"WHERE {nameof(OrderLine.RepairItemId)} = {repairItem.Id}").Any() == false)
			{
				DM.CDB.DeleteModel<RepairItem>(conn, repairItem.Id);
			}
		}

		/// <summary>
		/// Exceptions thrown by the lookup or by the item cleanup reach this catch, which shows the
		/// cannot-delete alert and sends no message. A failed purchase-order delete does not reach
		/// it, since Delete's continuation just returns.
		/// </summary>
		public async Task DeletePurchaseOrderAndItems<TCell>(TCell cvm) where TCell : global::ViewModels.ICellViewModel
		{
			try
			{
				await Delete<PurchaseOrder, TCell>(cvm, async (po) =>
				{
					// Items are selected by PurchaseOrderId equal to the cell's EntityId, the same
					// id the purchase order was loaded by. Only Id is read, and these rows are
					// what DeleteModels receives.
					var itemsToDelete = await DM.CDB.QueryAsync<PurchaseOrderItem>($"SELECT {nameof(PurchaseOrderItem.Id)} FROM {nameof(PurchaseOrderItem)} WHERE {nameof(PurchaseOrderItem.PurchaseOrderId)} = {cvm.EntityId}");
					if (itemsToDelete?.Any() == true)
					{
						await DM.CDB.RunInTransactionAsync(conn =>
						{
							DM.CDB.DeleteModels(conn, itemsToDelete);
						});
					}
				});
				MessagingCenter.Send(this,MessagingCenterHelper.GetDeleteMessageForHelper(cvm, nameof(PurchaseOrder)));
			}
			catch (Exception)
			{
				await FormsDialoger.Instance.DisplayAlert(LLR.Instance.MobileCannotDelete,
				LLR.Instance.CannotDeleteOrderLine, LLR.Instance.MobileOk);
			}
			
		}

		public async Task DeletePurchaseOrderItem<TCell>(TCell cvm) where TCell : global::ViewModels.ICellViewModel
		{
			// Plain overload: no pre-fetch and no dependent cleanup.
			await Delete<PurchaseOrderItem, TCell>(cvm);
			MessagingCenter.Send(this,MessagingCenterHelper.GetDeleteMessageForHelper(cvm, nameof(PurchaseOrderItem)));

		}
		
		

		/// <summary>
		/// Deletes a punch clock and its tech entries in one transaction, optionally along with
		/// their labor. The labor prompt appears only when the clock exists and its timer is
		/// stopped, because &amp;&amp; skips the dialog otherwise.
		/// </summary>
		public async Task DeletePunchClock<TCell>(TCell cvm) where TCell : global::ViewModels.ICellViewModel
		{
			var itemToDelete = await DM.CDB.GetByIdAsync<PunchClock>(cvm.EntityId);
			var shouldDeleteLabor = itemToDelete?.TimerStopped == true && await FormsDialoger.Instance.DisplayAlert(LLR.Instance.MobilePunchClockStopped, 
				LLR.Instance.MobileDeleteLaborRecords, LLR.Instance.Yes, LLR.Instance.No);
			
			var pctes = new List<PunchClockTechEntry>();
			if (itemToDelete != null)
			{
				await DM.CDB.RunInTransactionAsync(conn =>
				{
					DM.CDB.DeleteModel<PunchClock>(conn, itemToDelete.Id);
					// Loaded after the clock's delete, in the same transaction, selecting only the
					// three columns read below. The outer list is replaced here so that the
					// foreach sees these rows.
					pctes = conn.Query<PunchClockTechEntry>("SELECT Id, OrderLineId, ActualTimeId " + $"FROM {nameof(PunchClockTechEntry)} WHERE {nameof(PunchClockTechEntry.PunchClockId)} = {itemToDelete.Id}");
					if (shouldDeleteLabor)
					{
						//old pctes may not have orderlineId or actualtime since we didn't have this delete process linking back in the day
						if (SettingsAbstraction.Instance.AllowManyActualTimesPerTechLine == false)
						{
							// With many actual times per tech line disallowed, each entry's order
							// line is removed with its ServiceTech. With that setting on, order
							// lines are kept and only actual times are deleted.
							var orderLineIds = pctes.SelectWhere(x => x.OrderLineId, x => x.HasValue);
							var orderLines = conn.Table<OrderLine>().Where(x => orderLineIds.Contains(x.Id)).ToList();
							if (orderLines.Any())
							{
								DM.CDB.DeleteModels<OrderLine, ServiceTech>(conn, orderLines);
							}
						}

						// Entries without an ActualTimeId are filtered out, and the query below
						// matches the rest by id.
						var actualTimeIds = pctes.SelectWhere(x => x.ActualTimeId, x => x.HasValue);

						var actualTimes = conn.Table<ActualTime>().Where(x => actualTimeIds.Contains(x.Id)).ToList();
						if (actualTimes.Any())
						{
							DM.CDB.DeleteModels(conn, actualTimes);
						}
					}

					// Tech entries are deleted whether or not labor was deleted.
					foreach (var pcte in pctes)
					{
						conn.Delete(pcte);
					}
				}).ContinueWith(t =>
				{
					if (t.Status != TaskStatus.RanToCompletion)
					{
						return;
					}
					PerformRemove(cvm);
				});
			}

			// Sent even when no punch clock with that id existed.
			MessagingCenter.Send(this, MessagingCenterHelper.GetDeleteMessageForHelper(cvm, nameof(PunchClock)));
		}

		/// <summary>
		/// Deletes the meter, then, for quick-entry reading cells only, all its readings from the
		/// table matching the cell's MeterType. Other cell types or meter types leave readings in
		/// place.
		/// </summary>
		public async Task DeleteEquipmentMeter<TCell>(TCell cvm) where TCell : global::ViewModels.ICellViewModel
		{
			await Delete<EquipmentMeter, TCell>(cvm, async em =>
			{
				if (!(cvm is ReadingQuickEntryCellViewModel relem))
				{
					return;
				}
				switch (relem.MeterType)
				{
					case EquipmentMeterType.Standard:
						await DM.CDB.ExecuteAsync($"DELETE FROM {nameof(EquipmentMeterReading)} WHERE {nameof(EquipmentMeterReading.MeterId)} = {cvm.EntityId}");
						break;
					case EquipmentMeterType.Location:
						await DM.CDB.ExecuteAsync($"DELETE FROM {nameof(EquipmentMeterLocationReading)} WHERE {nameof(EquipmentMeterLocationReading.MeterId)} = {cvm.EntityId}");
						break;
				}
			});
			MessagingCenter.Send(this, MessagingCenterHelper.GetDeleteMessageForHelper(cvm, nameof(EquipmentMeter)));
		}

		/// <summary>
		/// Generic over the reading table, so one method serves each reading type; the message
		/// carries the reading type's name.
		/// </summary>
		public async Task DeleteEquipmentMeterReading<TCell, TReading>(TCell cvm)
			where TCell : global::ViewModels.ICellViewModel
			where TReading : ModelEntity, IMeterReading, new()
		{
			await Delete<TReading, TCell>(cvm);
			MessagingCenter.Send(this, MessagingCenterHelper.GetDeleteMessageForHelper(cvm, typeof(TReading).Name));
		}

		public async Task DeleteSerialNumberOrderLine<TCell>(TCell cvm) where TCell : global::ViewModels.ICellViewModel
		{
			// Unlinks a serial number from its order line instead of deleting it. Installed serial
			// numbers and other cell types are ignored, and no message is sent for them.
			if (cvm is SerialNumberCellViewModel snvm && !snvm.InstallDate.HasValue)
			{
				await DM.CDB.RunInTransactionAsync(conn =>
				{
					conn.Execute("UPDATE `SerialNumber` SET OrderLineId = NULL, OrderlineAttachDateTime = NULL WHERE Id = ?", cvm.EntityId);
					// Also drops the LocalChange rows recorded for this serial's OrderLineId
					// field.
					conn.Execute("DELETE FROM `LocalChange` WHERE EntityId = ? AND EntityType = 'SerialNumber' AND EntityField = 'OrderLineId'", cvm.EntityId); 
				}).ContinueWith(t =>
				{
					if (t.Status != TaskStatus.RanToCompletion)
					{
						return;
					}
					// Passing true skips the ledger call in PerformRemove.
					PerformRemove(cvm, true);
				});
				MessagingCenter.Send(this, MessagingCenterHelper.GetDeleteMessageForHelper(cvm, nameof(SerialNumber)));
			}
		}

		/// <summary>
		/// Deletes all rows from the Bulk Inspect page. This involves deleting an Equipment Meter Reading, InspectionResult,
		/// OrderLine, and possibly an EquipmentMeter.
		/// </summary>
		/// <param name="conn">SQLite connection required to run in transaction</param>
		/// <param name="meter">Meter that was deleted</param>
		/// <param name="reading">Reading that was deleted</param>
		/// <param name="orderLines">List of order lines that were deleted</param>
		/// <param name="inspectionResults">List of inspection results that were deleted</param>
		public void DeleteFromBulkInspectPage(SQLite.SQLiteConnection conn, EquipmentMeter meter, EquipmentMeterReading reading, IEnumerable<OrderLine> orderLines, IEnumerable<InspectionResult> inspectionResults)
		{
			// Order lines, then inspection results, then the reading are deleted, all on the
			// caller's connection so one transaction covers them.
			foreach (var line in orderLines)
			{
				DM.CDB.DeleteModel<OrderLine>(conn, line.Id);
			}

			foreach (var result in inspectionResults)
			{
				DM.CDB.DeleteModel<InspectionResult>(conn, result.Id);
			}

			DM.CDB.DeleteModel<EquipmentMeterReading>(conn, reading.Id);

			// The meter is deleted only when no readings remain. For example, a meter whose single
			// reading was just deleted counts 0 and is removed.
			if (conn.ExecuteScalar<int>($"SELECT COUNT(1) FROM {nameof(EquipmentMeterReading)} WHERE {nameof(EquipmentMeterReading.MeterId)} = {meter.Id}") == 0)
			{
				DM.CDB.DeleteModel<EquipmentMeter>(conn, meter.Id);
			}
		}

		/// <summary>
		/// Will prevent item from being deleted if applied to a ticket
		/// </summary>
		/// <returns></returns>
		public async Task<bool> ShouldDeleteOrderLineAsync(int orderLineId)
		{
			// Negative ids return true without querying; zero and positive ids are checked against
			// PaymentLine.
			if (orderLineId < 0)
			{
				return true;
			}

			// Only the presence of a row matters: any PaymentLine with this OrderLineId makes the
			// result false.
			var paymentLines = await DM.CDB.QueryAsync<PaymentLine>
				($"SELECT OrderLineId FROM {nameof(PaymentLine)} WHERE OrderLineId = {orderLineId}");
			if (!paymentLines.Any())
			{
				return true;
			}

			return false;
		}

		#endregion
	}
}
