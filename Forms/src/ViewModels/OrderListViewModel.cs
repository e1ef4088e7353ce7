/*
 * Shows the current technician's orders as list cells built from local database rows, each flagged
 * when the order lacks required related rows, and opens a selected order. LoadDataLive runs the
 * sync chains itself when the new sync is off, while pull-to-refresh is enabled only with the new
 * sync and asks the sync controller for the orders whose cells are flagged. Selecting a cell
 * initializes the shared ViewModelCache for that order, then builds either one page or a tabbed
 * page from the tabs the user may view, and pushes it onto the detail page's navigation stack.
 * While the list is visible, it reloads whenever the menu sends "SyncEnded".
 */
using Common;
using Common.Attributes;
using Common.Database;
using Common.Extensions;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;
using Common.Sync;
using Forms.Helpers;
using Forms.Providers;
using Forms.Views;
using Pelravel.CustomForms;
using Pelravel.MobileServices;
using Pelravel.MobileServices.Abstractions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ViewModels;
using ViewModels.Infos;
using Xamarin.Essentials;
using Xamarin.Forms;
using Element = Xamarin.Forms.Element;

namespace Forms.ViewModels
{
	[ViewType(typeof(EntityListPage), null, null, 1, false, null, false, false, true, true, false, true, false)]
	public class OrderListViewModel : ListViewModel<global::ViewModels.ICellViewModel>
	{
		public OrderListViewModel() : base(DependencyManager.GetInfo<CollectionPageInfo<ICellViewModel>>(x => x.CreateCollectionPage<ICellViewModel>()))
		{
			DisplayOrderHeader = false;

			LocalizationKey = LLR.Instance.MyOrdersKey;

			// Each new list discards the shared per-order cache; GetOrderPage initializes it again
			// for whichever order is opened next.
			ViewModelCache.Instance.Dispose();

			// LoadDataLive returns at once under the new sync, so only one refresh path does any
			// work in either mode.
			RefreshEnabled = AppSettings.UseNewSync;
		}

		/// <summary>
		/// The order number becomes the localized new-order text only on Vista when the order was
		/// never integrated. With a site and a customer, an order numbered 1042 gives "1042:
		/// SiteName - CustomerName"; if either is null, it gives the localized order-number label
		/// followed by ": 1042".
		/// </summary>
		private static string GetTitle(Order order, Site site, Customer customer)
		{
			var title = string.Empty;

			if (site != null && customer != null)
			{
				title = $"{(!SettingsAbstraction.Instance.IsVista || order.LastIntegratedDateTime.HasValue ? order.OrderNumber : LLR.Instance.MobileNewOrder)}: {site.SiteName} - {customer.CustomerName}";
			}
			else
			{
				title = LLR.Instance.OrderNumber + ": " + (!SettingsAbstraction.Instance.IsVista || order.LastIntegratedDateTime.HasValue ? order.OrderNumber : LLR.Instance.MobileNewOrder);
			}

			return title;
		}

		public override async Task LoadDataLive()
		{
			if (AppSettings.UseNewSync)
			{
				return;
			}

			using (CrossAnalytics.Current.TrackTime("LoadData_OrderList_LiveDataRefresh"))
			{
				// If the app is offline and cannot go online, the user is told and the list falls
				// back to local data without syncing.
				if (MobileApp.CurrentApp.LoggedInOffline)
				{
					if (!await MobileApp.CurrentApp.GoOnline(true))
					{
						await FormsDialoger.Instance.DisplayAlert(LLR.Instance.MobileCannotAccessServer, LLR.Instance.MobileCannotSync, LLR.Instance.Ok);

						await LoadData();

						return;
					}
				}

				// Notes are synced after the other chains unless the setting skips them on
				// pull-to-refresh.
				var syncChains = new List<SyncChainIdentifier>
				{
					SyncChainIdentifier.ServiceTech,
					SyncChainIdentifier.Codes,
					SyncChainIdentifier.AppointmentAndOrder
				};

				if (!SettingsAbstraction.Instance.MobileSkipNotesOnPullToRefresh)
				{
					syncChains.Add(SyncChainIdentifier.OrderNote);
				}

				await new SyncChainExecutor().UserRequestedSync(syncChains.ToArray());
			}

			// Reloads from the local database so the cells show what the sync just wrote.
			await LoadData();
		}

		public override async Task LoadData()
		{
			using (CrossAnalytics.Current.TrackTime("LoadData_OrderList"))
			{
				var orderListLines = await DM.CDB?.GetOrderListLines(MobileApp.CurrentApp.CurrentTechId, false, true);

				if (orderListLines != null)
				{
					// Hides the appointment that is syncing, but only while its order has at most
					// one appointment. For example, with appointment 7 syncing and one appointment
					// on the order, every line with AppointmentId 7 is dropped; with two
					// appointments, all lines stay.
					if (ViewModelCache.Instance.AppointmentIdPerformingSync.HasValue && await ViewModelCache.Instance.CurrentOrder.GetNumberOfAppointments() <= 1)
					{
						orderListLines.RemoveAll(x => x.AppointmentId == ViewModelCache.Instance.AppointmentIdPerformingSync);
					}

					var list = new List<ICellViewModel>();

					// Lines without an order id are skipped, and each kept line runs up to three
					// count queries, one after another.
					foreach (var l in orderListLines.Where(x => x.OrderId.HasValue))
					{
						list.Add(CellProvider.Instance.GetOrderCellViewModel(l, await IsRequiredDataMissing(l.OrderId.Value)));
					}

					Reset(list);
				}
				else
				{
					// No lines means the list is reset to empty.
					Reset(null);
				}

				// Applies the current search text to the items that were just reset.
				await PerformTextSearch();
			}
		}

		/// <summary>
		/// Returns true at the first check with a zero count: no segments, then no appointments,
		/// then no appointment joined to an existing status row. An order with segments and
		/// appointments whose AppointmentStatusId matches no AppointmentStatus row fails the third
		/// query and counts as missing data.
		/// </summary>
		private async Task<bool> IsRequiredDataMissing(int orderId)
		{
			if (await DM.CDB.ExecuteScalarAsync<int>($"SELECT COUNT(1) FROM OrderSegment WHERE OrderId = ?", orderId) <= 0)
			{
				return true;
			}

			if (await DM.CDB.ExecuteScalarAsync<int>($"SELECT COUNT(1) FROM Appointment WHERE OrderId = ?", orderId) <= 0)
			{
				return true;
			}

			if (await DM.CDB.ExecuteScalarAsync<int>($"SELECT COUNT(1) FROM AppointmentStatus AS s INNER JOIN Appointment AS a ON s.Id = a.AppointmentStatusId WHERE a.OrderId = ?", orderId) <= 0)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// A new command is created on each read of the property.
		/// </summary>
		public override IAsyncCommand RefreshCommand => new AsyncRelayCommand(PullToRefresh);

		/// <summary>
		/// Only when the sync helper lets the refresh start are the flagged orders sent for sync,
		/// and with none flagged the refresh is marked finished. The refresh state is then reset
		/// and the list reloaded in either case.
		/// </summary>
		private async Task PullToRefresh(CancellationToken token = default)
		{
			if(await SyncHelper.InitiatePullToRefresh(this))
			{
				var orderVmsBeingSynced = Source.SelectWhere(x => x as EntityCellViewModel, x => x.IsDataMissing);

				if (orderVmsBeingSynced.Any())
				{
					await SyncDataController.Instance.OrderListScreenPullToRefresh(orderVmsBeingSynced.Select(x => x.EntityId).ToList(), MobileApp.CurrentApp.CurrentTechId);
				}
				else
				{
					SyncDataController.Instance.FinishPullToRefresh();
				}
			}

			SyncHelper.ResetPullToRefresh(this);

			await LoadData();
		}

		private static Task<List<AppointmentStatus>> LoadAppointmentStatuses()
		{
			return DM.CDB.Table<AppointmentStatus>().ToListAsync();
		}

		/// <summary>
		/// Cells that are not entity cells are ignored, and flagged cells only show a missing-data
		/// alert. After the order page is pushed, a pending version warning appears on top of it,
		/// pushed normally on Android and modally on other platforms.
		/// </summary>
		protected async override Task OnBaseViewModelSelected(ICellViewModel e)
		{
			if(!(e is EntityCellViewModel vm))
			{
				return;
			}

			if(vm.IsDataMissing)
			{
				await FormsDialoger.Instance.DisplayAlert(LLR.Instance.MissingData, LLR.Instance.MissingDataDetails, LLR.Instance.Ok);

				return;
			}

			await BuildOrderPage(vm.EntityId);

			if (VersionUpdateDialogHelper.DisplayWarning)
			{
				if (DeviceInfo.Platform == DevicePlatform.Android)
				{
					await FormsNavigator.Instance.PushAsync(new TimedDialogPage());
				}
				else
				{
					await FormsNavigator.Instance.PushModalAsync(new TimedDialogPage());
				}
			}
		}

		private static async Task<Page> GetOrderPage(int orderId, int? appointmentId = null, bool allowCancel = false)
		{
			var pagesToDisplay = new List<Page>();

			// Without a given appointment, the latest scheduled one is picked whose status is
			// neither deleted nor closed and is shown on mobile. The WHERE clause on status
			// columns excludes appointments that have no status row. If no row matches,
			// appointmentId stays null.
			if (!appointmentId.HasValue)
			{
				var appointment = await DM.CDB.FindWithQueryAsync<Appointment>("SELECT apt.Id FROM Appointment AS apt LEFT JOIN AppointmentStatus AS aptsts ON aptsts.Id = apt.AppointmentStatusId " +
					$"WHERE apt.{nameof(Appointment.OrderId)} = ? " +
					$"AND aptsts.IsDeleted = 0 AND aptsts.Closed = 0 AND aptsts.ShowOnMobile = 1 ORDER BY apt.ScheduledDateTime DESC", orderId);

				appointmentId = appointment?.Id;
			}

			// Must run before any tab is built, since the purchase-order tab reads CurrentOrder
			// from this cache.
			await ViewModelCache.Instance.Initialize(orderId, appointmentId);

			ViewModelCache.Instance.IsOrderInfoTapPageDisplayed = PermissionManager.Instance.HasRight(RightAction.View, null, "ORDER_INFO", RightState.Any);

			if (ViewModelCache.Instance.IsOrderInfoTapPageDisplayed)
			{
				pagesToDisplay.Add(CreateOrderInfoPage(orderId, allowCancel));
			}

			if (PermissionManager.Instance.HasRight(RightAction.View, null, "ORDER_NOTE", RightState.Any))
			{
				pagesToDisplay.Add(ViewFactory.CreatePage<OrderNoteListViewModel>(new OrderNoteListViewModel(orderId, null)));
			}

			if (PermissionManager.Instance.HasRight(RightAction.View, null, "ORDER_SEGMENT_TASK", RightState.Any))
			{
				pagesToDisplay.Add(ViewFactory.CreatePage<OrderSegmentTaskListViewModel>(new OrderSegmentTaskListViewModel(orderId)));
			}

			if (PermissionManager.Instance.HasRight(RightAction.View, null, "INSPECTION", RightState.Any))
			{
				pagesToDisplay.Add(ViewFactory.CreatePage<InspectionLineListViewModel>(new InspectionLineListViewModel(orderId)));
			}

			if (PermissionManager.Instance.HasRight(RightAction.View, null, "ACTUAL_TIME", RightState.Any))
			{
				pagesToDisplay.Add(ViewFactory.CreatePage<LaborListViewModel>(new LaborListViewModel(orderId)));
			}

			if (PermissionManager.Instance.HasRight(RightAction.View, null, "RESOURCE", RightState.Any))
			{
				pagesToDisplay.Add(ViewFactory.CreatePage<ResourceLineListViewModel>(new ResourceLineListViewModel(orderId)));
			}

			if (PermissionManager.Instance.HasRight(RightAction.View, null, "ATTACHMENT", RightState.Any))
			{
				pagesToDisplay.Add(ViewFactory.CreatePage<AttachmentListViewModel>(new AttachmentListViewModel(orderId)));
			}

			if (PermissionManager.Instance.HasRight(RightAction.View, null, "INVENTORY", RightState.Any))
			{
				pagesToDisplay.Add(ViewFactory.CreatePage<InventoryLineListViewModel>(new InventoryLineListViewModel(orderId)));
			}

			if (PermissionManager.Instance.HasRight(RightAction.View, null, "TASK", RightState.Any))
			{
				pagesToDisplay.Add(ViewFactory.CreatePage<TaskLineListViewModel>(new TaskLineListViewModel(orderId)));
			}

			if (PermissionManager.Instance.HasRight(RightAction.View, null, "REPAIR_ITEM", RightState.Any))
			{
				pagesToDisplay.Add(ViewFactory.CreatePage<RepairItemListViewModel>(new RepairItemListViewModel(orderId)));
			}

			// The bulk inspection tab appears only when options are not in use, and it gets an
			// error icon when its own required data is missing.
			if (!PermissionManager.Instance.ShouldUseOptions && PermissionManager.Instance.HasRight(RightAction.View, null, "BULK_INSPECT", RightState.Any))
			{
				var bivm = new BulkInspectionListViewModel(orderId);

				if (await bivm.IsRequiredDataMissing())
				{
					bivm.Icon = ImagesHelper.Instance.ErrorRedSmall;
				}

				pagesToDisplay.Add(ViewFactory.CreatePage<BulkInspectionListViewModel>(bivm));
			}

			if (PermissionManager.Instance.HasRight(RightAction.View, null, "PURCHASE_ORDER", RightState.Any))
			{
				// A null job type flag counts as not a work order.
				pagesToDisplay.Add(ViewFactory.CreatePage<PurchaseOrderListViewModel>(new PurchaseOrderListViewModel(orderId, ViewModelCache.Instance.CurrentOrder.IsJobTypeWorkOrder ?? false)));
			}

			if (PermissionManager.Instance.HasRight(RightAction.View, null, "PUNCHCLOCK", RightState.Any))
			{
				pagesToDisplay.Add(ViewFactory.CreatePage<PunchClockListViewModel>(new PunchClockListViewModel(orderId)));
			}

			if (PermissionManager.Instance.HasRight(RightAction.View, null, "HISTORY", RightState.Any))
			{
				pagesToDisplay.Add(ViewFactory.CreatePage<OrderHistoryListViewModel>(new OrderHistoryListViewModel(orderId)));
			}

			if (PermissionManager.Instance.HasRight(RightAction.View, null, "CUSTOMER_CONTACT", RightState.Any))
			{
				pagesToDisplay.Add(ViewFactory.CreatePage<CustomerContactListViewModel>(new CustomerContactListViewModel(orderId, null)));
			}

			if (PermissionManager.Instance.HasRight(RightAction.View, null, "SUMMARY", RightState.Any))
			{
				pagesToDisplay.Add(ViewFactory.CreatePage<SummaryViewModel>(new SummaryViewModel(orderId)));
			}

			// With no viewable tab, the order info page is returned anyway. With exactly one, that
			// page is returned without tabs. Otherwise the tabs keep the order in which they were
			// added above.
			if (!pagesToDisplay.Any())
			{
				return CreateOrderInfoPage(orderId, allowCancel);
			}
			else if (pagesToDisplay.Count == 1)
			{
				return pagesToDisplay.FirstOrDefault();
			}

			var mainPage = new PelravelTabbedPage
			{
				MoreIcon = ImagesHelper.Instance.MoreTab
			};

			// The tab background resource is left unset on UWP.
			if(Device.RuntimePlatform != Device.UWP)
			{
				mainPage.SetDynamicResource(VisualElement.BackgroundColorProperty, "TabbedMenuBackground");
			}

			foreach (var page in pagesToDisplay)
			{
				mainPage.Children.Add(page);
			}

			return mainPage;
		}

		public static async Task BuildOrderPage(int orderId, int? appointmentId = null, bool allowCancel = false)
		{
			var orderPage = await GetOrderPage(orderId, appointmentId, allowCancel);

			// Set after the page is built and before it is pushed.
			MobileApp.CurrentApp.CurrentOrderId = orderId;

			await MobileApp.CurrentApp.GetDetailPage().Navigation.PushAsync(orderPage);
		}

		private static Page CreateOrderInfoPage(int orderId, bool allowCancel)
		{
			return ViewFactory.CreatePage<OrderViewModel>(new OrderViewModel(orderId, allowCancel, true));
		}

		public override async Task OnViewAppearing()
		{
			// Returning from a picker only clears the flag, so the list is not reloaded and the
			// existing subscription is kept.
			if (MobileApp.CurrentApp.IsPickerScreenShowing)
			{
				MobileApp.CurrentApp.IsPickerScreenShowing = false;

				return;
			}

			await base.OnViewAppearing();

			// The message may arrive off the UI thread, so the reload is marshalled onto the main
			// thread.
			MessagingCenter.Subscribe<MenuListViewModel>(this, "SyncEnded", async (m) =>
			{
				Device.BeginInvokeOnMainThread(() =>
				{
					Reload(false);
				});
			});
		}

		public override async Task OnViewDisappearing()
		{
			// A picker covering the list leaves the subscription in place; the next
			// OnViewAppearing clears the flag.
			if (MobileApp.CurrentApp.IsPickerScreenShowing)
			{
				return;
			}

			await base.OnViewDisappearing();

			MessagingCenter.Unsubscribe<MenuListViewModel>(this, "SyncEnded");
		}
	}
}
