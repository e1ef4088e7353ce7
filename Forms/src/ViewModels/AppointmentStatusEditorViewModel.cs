/*
 * Builds a grouped list of appointment status progressions. LoadData reloads settings and reads
 * the non-deleted statuses and progressions from the local database. It turns each progression
 * into a cell that is labelled with its target status and keyed by its source status id, then
 * passes the cells to PerformGrouping. PerformGrouping buckets the cells by that id, adds a notice
 * section when the punch-clock-on-status-change setting is off, and then adds one section per
 * status in SortOrder order. Initialize sets the edit flag that decides whether cells can be
 * deleted, and selecting a cell opens the progression detail page.
 */
using Common.Attributes;
using Common.Helpers;
using Common.Models.Generated;
using Forms.Helpers;
using Forms.Providers;
using Forms.Views;
using ViewModels;
using ViewModels.Infos;
using Xamarin.Forms;
using System.Collections.Generic;
using System.Threading.Tasks;
using Common.Database;
using System.Linq;

namespace Forms.ViewModels
{
	[ViewType(typeof(EntityListPage), null, typeof(AppointmentStatusHeaderCell), 0, true, null, true, false, false, false, false, true, false)]
	public class AppointmentStatusEditorViewModel :
		GroupedListViewModel<SectionViewModel<ICellViewModel, SectionInfo<ICellViewModel>>,
			SectionInfo<ICellViewModel>, ICellViewModel, CollectionPageInfo<SectionViewModel<ICellViewModel, SectionInfo<ICellViewModel>>>> 
	{
		/// <summary>
		/// Substring that Initialize looks for in the last logged-in user name when deciding edit
		/// rights.
		/// </summary>
		const string _pelravelAdminEmail = "msiadmin";
		private bool _isAbleToEdit;

		List<AppointmentStatus> CurrentAppointmentStatuses;
		List<AppointmentStatusProgression> CurrentAppointmentStatusProgressions;
		/// <summary>
		/// Maps a target status id to its AppointmentStatus, so each target is searched for in
		/// CurrentAppointmentStatuses only once. Nothing here clears it, so entries carry over
		/// between LoadData calls.
		/// </summary>
		Dictionary<int, AppointmentStatus> _cachedStatuses = new Dictionary<int, AppointmentStatus>();

		public AppointmentStatusEditorViewModel()
			: base(DependencyManager.GetInfo<CollectionPageInfo<SectionViewModel<ICellViewModel, SectionInfo<ICellViewModel>>>>(
				x => x.CreateCollectionPage<SectionViewModel<ICellViewModel, SectionInfo<ICellViewModel>>>(null)), null)
		{
			SetTitle(LLR.Instance.AppointmentStatus + " " + (_isAbleToEdit ? LLR.Instance.Editor : LLR.Instance.Viewer));
			SearchEnabled = false;
			DisplayOrderHeader = false;
		}

		protected override async Task PerformGrouping(IEnumerable<ICellViewModel> cells)
		{
			// GroupID holds the source status id as text. Parsing it back lets each status section
			// fetch its cells with groupings[x.Id], which returns an empty sequence for a status
			// that has no progressions instead of throwing.
			var groupings = cells.Cast<EntityCellViewModel>().ToLookup(x => int.Parse(x.GroupID));

			var sections = CreateSectionCollection().ToList();
            
            if (!SettingsAbstraction.Instance.StartStopPunchClockOnStatusChange) 
			{
				sections.Add(CreateSection(
					LLR.Instance.Notice,
					new List<ICellViewModel>
					{
						CellProvider.Instance.GetDisplayString(
							null,
							" ",
							LLR.Instance.MobilePunchClockStatusConfigNotInUse)
					}));
			}
				
			// Every non-deleted status gets a section, even one with no progressions, and the
			// sections are ordered by SortOrder. The edit flag is passed on to each section.
			sections.AddRange(
				CurrentAppointmentStatuses.OrderBy(x => x.SortOrder)
					.Select(
						x =>
								new AppointmentStatusCellCollectionViewModel(
									x,
									groupings[x.Id].ToList(),
									_isAbleToEdit))
					.ToList());

			await ResetAsync(sections);
		}

		public override async Task LoadData()
		{
			AppointmentStatus nextStatus;

			// Settings are reloaded first so that PerformGrouping reads the current punch-clock
			// flag.
			await SettingsAbstraction.ReloadSettings(null, null);

			CurrentAppointmentStatuses = await DM.CDB.Table<AppointmentStatus>()
				.Where(x => !x.IsDeleted)
				.ToListAsync();

			CurrentAppointmentStatusProgressions = await DM.CDB.Table<AppointmentStatusProgression>()
				.Where(x => !x.IsDeleted)
                .ToListAsync();
            
			var viewModels = new List<ICellViewModel>();

			if (CurrentAppointmentStatusProgressions.Any())
			{
				foreach (var statusProgression in CurrentAppointmentStatusProgressions)
				{
					// A null target id becomes 0, and that value is used as the cache key.
					var nextStatusId = statusProgression.NextAppointmentStatusId.GetValueOrDefault();
					if (!_cachedStatuses.TryGetValue(nextStatusId, out nextStatus))
					{
						nextStatus =
							CurrentAppointmentStatuses.FirstOrDefault(
								x => x.Id == statusProgression.NextAppointmentStatusId);

						if (nextStatus != null)
						{
							_cachedStatuses[nextStatusId] = nextStatus;
						}
					}

					// The cell's entity id is the progression id, which OnBaseViewModelSelected
					// later opens. The target status's code number and value become the cell's
					// labels.
					var cellViewModel = CellProvider.Instance.GetEntityCellViewModel(
															statusProgression.Id,
															nextStatus?.CodeNumber,
															nextStatus?.Value,
															ImagesHelper.Instance.Arrow,
															(ecvm) =>
															{
																ecvm.Info.IsLabelEditable = false;
																// Cells are grouped by the source status, not the
																// target status.
																ecvm.GroupID = statusProgression.AppointmentStatusId.ToString();
																// Within a section, cells sort by the target
																// status's order, or by 0 when no target status was
																// found.
																ecvm.SortOrder = nextStatus?.SortOrder ?? 0;
																ecvm.CanDelete = _isAbleToEdit;
																ecvm.DeleteTask =
																	ItemDeletionHelper.Instance.Delete<AppointmentStatusProgression, ICellViewModel>;
															});
					viewModels.Add(cellViewModel);
				}
			}
			
			await PerformGrouping(viewModels);
		}

		public override Task Initialize()
		{
			// Editing is allowed in a debug build, in tester mode, or when the lower-cased user
			// name contains the admin substring.
			_isAbleToEdit = EntityHelpers.IsDebug ||
							AppSettings.TesterMode ||
							AppSettings.LastLoggedInUserName.ToLower().Contains(_pelravelAdminEmail);
			return base.Initialize();
		}

		protected override async Task OnBaseViewModelSelected(ICellViewModel o)
		{
			var cell = o as EntityCellViewModel;

			var statusProgressionId = cell.EntityId;

			// The detail page is opened with canEdit false and no update callback. Its option list
			// is therefore never loaded, and a save there does not update this list's cells.
			var vm = new AppointmentStatusProgressionDetailViewModel(statusProgressionId, false, null);
			await vm.Initialize();

			var page = ViewFactory.CreatePage(vm);
			await FormsNavigator.Instance.PushAsync(page);
		}
	}
}
