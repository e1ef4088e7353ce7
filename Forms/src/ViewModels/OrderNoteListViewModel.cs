/*
 * Shows the order notes and call notes of the current order as a grouped list. LoadData points the
 * note repository at the cached order id, turns both kinds of note into cells and groups them, and
 * PerformGrouping builds the sections. Tapping a cell goes through a missing-data check and a
 * tap-right check before the note opens. While the page is visible it listens for note-deletion
 * and sync-ended messages, and it stops listening when the page goes away. Pull to refresh syncs
 * the entities flagged as missing data and then reloads the list.
 */
using Common.Attributes;
using Common.Database.Repositories;
using Common.Extensions;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;
using Common.Sync;
using Forms.Helpers;
using Forms.Views;
using ViewModels;
using ViewModels.Infos;
using Forms.Providers;
using Pelravel.MobileServices.Abstractions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Forms.ViewModels
{
	[ViewType(typeof(EntityListPage))]
	public class OrderNoteListViewModel : GroupedListViewModel<SectionViewModel<ICellViewModel, SectionInfo<ICellViewModel>>, SectionInfo<ICellViewModel>, ICellViewModel, CollectionPageInfo<SectionViewModel<ICellViewModel, SectionInfo<ICellViewModel>>>>
	{
		/// <summary>
		/// Set to true just before a reload triggered by the end of a sync, and set back to false
		/// when that reload task finishes, whether it succeeded or faulted.
		/// </summary>
		static bool _shouldReloadFromSyncCompletion;

		public OrderNoteListViewModel(int orderId, IOrderNoteListRepository repository = null)
			: base(DependencyManager.GetInfo<CollectionPageInfo<SectionViewModel<ICellViewModel, SectionInfo<ICellViewModel>>>>(x => x.CreateCollectionPage<SectionViewModel<ICellViewModel, SectionInfo<ICellViewModel>>>(null)), null)
		{
			LocalizationKey = LLR.Instance.Notes;
			Icon = ImagesHelper.Instance.Note;
			RefreshEnabled = AppSettings.UseNewSync;
		}

		protected override async Task OnBaseViewModelSelected(ICellViewModel o)
		{
			await base.OnBaseViewModelSelected(o);

			var cvm = o as EntityCellViewModel;

			if (cvm.IsDataMissing == true)
			{
				// A cell flagged as missing data shows an alert instead of opening.
				await FormsDialoger.Instance.DisplayAlert(LLR.Instance.MissingData, LLR.Instance.MissingDataDetails, LLR.Instance.Ok);
				return;
			}

			// Any ItemTypeString other than these two strings does nothing.
			switch (cvm.ItemTypeString)
			{
				case "call note":
					if (await CheckHasTapRight<CallNote>())
						await OnEntityCellViewModelSelected(cvm);
					break;

				case "order note":
					if (await CheckHasTapRight<OrderNote>())
						await OnEntityCellViewModelSelected(cvm);
					break;
			}
		}

		/// <summary>
		/// Points the repository at the cached order again before the base reload; runs after a
		/// delete message and at the end of pull to refresh.
		/// </summary>
		Task PerformFullReload()
		{
			NoteHelper.Instance.InitializeRepository(ViewModelCache.Instance.OrderId);
			return base.Reload();
		}

		public override Task OnViewAppearing()
		{
			// Coming back from a picker clears the flag and skips subscribing and the base
			// appearing logic, since OnViewDisappearing kept the subscriptions when the picker
			// opened.
			if (MobileApp.CurrentApp.IsPickerScreenShowing)
			{
				MobileApp.CurrentApp.IsPickerScreenShowing = false;

				return Task.CompletedTask;
			}

			this.ToggleDeleteMessage(this, MessagingCenterHelper.OrderNoteDelete, idh => PerformFullReload().ConfigureAwait(false)).ConfigureAwait(false);
			this.ToggleMenuMessage(this, MessagingCenterHelper.SyncEnded, m => { _shouldReloadFromSyncCompletion = true; base.Reload().ContinueWith(t => _shouldReloadFromSyncCompletion = false).ConfigureAwait(false); });

			return base.OnViewAppearing();
		}

		public override Task OnViewDisappearing()
		{
			if (MobileApp.CurrentApp.IsPickerScreenShowing)
				return Task.CompletedTask;

			this.ToggleDeleteMessage(this, MessagingCenterHelper.OrderNoteDelete).ConfigureAwait(false);
			this.ToggleMenuMessage(this, MessagingCenterHelper.SyncEnded).ConfigureAwait(false);

			return base.OnViewDisappearing();
		}

		async Task OnEntityCellViewModelSelected(EntityCellViewModel ecvm)
		{
			if (!(ecvm is NoteCellViewModel cvm))
				return;

			if (cvm is OrderNoteCellViewModel)
				await NoteHelper.Instance.OpenOrderNoteViewModelAsync(cvm.EntityId);
			else
				await NoteHelper.Instance.OpenCallNoteViewModelAsync(cvm.EntityId);
		}

		public override async Task LoadData()
		{
			await NoteHelper.Instance.InitializeRepository(ViewModelCache.Instance.OrderId);
			var orderNotes = await NoteHelper.Instance.LoadNotes();
			var callNotes = await NoteHelper.Instance.LoadCallNotes();
			// Both sequences go through the same cell factory. Union also drops duplicate cells.
			var orderNoteCells = orderNotes.Select(x => CellProvider.Instance.GetNoteCellViewModel(x));
			var callNoteCells = callNotes.Select(x => CellProvider.Instance.GetNoteCellViewModel(x));
			// Text search runs after the sections are reset and a 100 ms pause.
			await PerformGrouping(orderNoteCells.Union(callNoteCells));

			await Task.Delay(100);
			await PerformTextSearch();
		}

		async Task PullToRefresh(CancellationToken token = default)
		{
			if (await SyncHelper.InitiatePullToRefresh(this))
			{
				List<EntityCellViewModel> list = new List<EntityCellViewModel>();

				// Gathers the cells flagged as missing data from every section.
				foreach (var section in Source)
					list.AddRange(section.SelectWhere(x => x as EntityCellViewModel, x => x.IsDataMissing));

				if (list.Any())
				{
					// Splits the flagged cells by type string and removes repeated ids, so ids 5,
					// 5 and 7 become 5 and 7.
					var missingOrderNoteIds = list.WhereSelect(x => x.ItemTypeString == "order note", x => x.EntityId).Distinct().ToList();
					var missingCallNoteIds = list.WhereSelect(x => x.ItemTypeString == "call note", x => x.EntityId).Distinct().ToList();

					await SyncDataController.Instance.OrderNoteListViewModelPullToRefresh(NoteHelper.Repository.OrderNotes.Where(x => missingOrderNoteIds.Contains(x.Id)).ToList(),
						NoteHelper.Repository.CallNotes.Where(x => missingCallNoteIds.Contains(x.Id)).ToList());
				}
				else
				{
					// When no cell is missing data, the pull-to-refresh is finished without a
					// targeted sync.
					SyncDataController.Instance.FinishPullToRefresh();
				}
			}

			// Runs whether or not the refresh started, and a full reload follows in both cases.
			SyncHelper.ResetPullToRefresh(this);

			await PerformFullReload();
		}

		public override IAsyncCommand RefreshCommand
		{
			// Each read builds a new command instance.
			get => new AsyncRelayCommand(PullToRefresh);
		}

		protected override async Task PerformGrouping(IEnumerable<ICellViewModel> cells)
		{
			var orderNotes = new List<OrderNoteCellViewModel>();
			var callNotes = new List<CallNoteCellViewModel>();

			foreach (var cell in cells)
			{
				// Cells of any other type are left out of the sections.
				if (cell is OrderNoteCellViewModel cvm)
					orderNotes.Add(cvm);

				else if (cell is CallNoteCellViewModel cvm2)
					callNotes.Add(cvm2);
			}

			var notes = CreateSectionCollection().ToList();

			// The order notes section is always added, even when empty, so its add button can
			// still show when the user has the Add right.
			var section = CreateSection(LLR.Instance.MobileOrderNotesKey, orderNotes);

			if (PermissionManager.Instance.HasRight<OrderNote>(RightAction.Add, RightState.Any))
			{
				section.Icon = FontIconHelper.Instance.Add;
				section.PrimaryCommand = new AsyncRelayCommand(NoteHelper.Instance.AddOrderNoteAsync);
			}

			notes.Add(section);

			// The call notes section appears only when there is at least one call note.
			if (callNotes.Any())
				notes.Add(CreateSection(LLR.Instance.MobileCallNotesKey, callNotes));

			await ResetAsync(notes);
		}
	}
}
