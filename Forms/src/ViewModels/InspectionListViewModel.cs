/*
 * Lists inspections from the local database that are main, active, published, not deleted and not
 * checklists, building one cell view model per row. LoadData queries, converts rows through
 * CellProvider, resets the list and reruns the text search. Pull-to-refresh depends on the new
 * sync setting.
 */
using Common.Database;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;
using Common.Sync;
using Forms.Helpers;
using Forms.Providers;
using Forms.Views;
using Pelravel.MobileServices;
using System.Linq;
using System.Text;
using System;
using ViewModels;
using System.Threading;
using Common.Attributes;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Forms.ViewModels
{
	[ViewType(typeof(InspectionListPage), typeof(EntityAddCell), null, 1, false, null, true, false, false, false, false, true, false)]
	public class InspectionListViewModel : PickListViewModel<IEnumerable<int>, int, EntityCellViewModel, Inspection>
	{
		/// <summary>
		/// The base gets a test that is true only when IsAdded is true (false for a null cell), and
		/// a selector returning EntityId.
		/// </summary>
		public InspectionListViewModel() : base(x => x?.IsAdded == true, x => x.EntityId)
		{
			RefreshEnabled = AppSettings.UseNewSync;
			DesiredPropertiesForQuery = new List<string>()
			{
				"Id",
				"VersionNumber",
				"InspectionName",
				"InspectionNumber"
			};
		}

		public override string CreateWhereSection()
		{
			var sBuilder = new StringBuilder();
			sBuilder.Append("WHERE IsMain = 1 AND Active = 1 ");
			sBuilder.Append("AND Published = 1 AND IsDeleted = 0 ");
			// In SQL, NULL <> 1 is not true, so rows whose IsChecklist is NULL are excluded as
			// well.
			sBuilder.Append("AND IsChecklist <> 1 ");
			return sBuilder.ToString();
		}

		public override async Task LoadData()
		{
			using (CrossAnalytics.Current.TrackTime("LoadData_InspectionList"))
			{
				var query = CreateQuery();
				var inspList = await DM.CDB.QueryAsync<Inspection>(query);
				if (inspList != null)
				{
					var cells = new List<EntityCellViewModel>();
					foreach (var item in inspList)
						cells.Add(await CellProvider.Instance.GetInspectionCellViewModel(item));
					Reset(cells);
					await PerformTextSearch();
				}
			}
		}

		private Func<int, EntityCellViewModel, Task> _selectedInspectionFunction;

		public Func<int, EntityCellViewModel, Task> SelectedInspectionFunction
		{
			get { return _selectedInspectionFunction; }
			set { SetProperty(ref _selectedInspectionFunction, value); }
		}

		private async Task PullToRefresh(CancellationToken token = default(CancellationToken))
		{
			// ResetPullToRefresh and Reload run whether or not the pull was started, so the list
			// is rebuilt from local data either way.
			if (await SyncHelper.InitiatePullToRefresh(this))
				await SyncDataController.Instance.InspectionDataPullToRefresh();

			SyncHelper.ResetPullToRefresh(this);

			await Reload();
		}

		public override IAsyncCommand RefreshCommand => new AsyncRelayCommand(PullToRefresh);
	}
}
