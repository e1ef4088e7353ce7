/*
 * Lists non-deleted tasks from the local database as pickable cells. A cell counts as chosen when
 * its IsAdded is true, and it maps to its EntityId. Tasks with a default checklist have that
 * inspection loaded one at a time before cells are built. Pull-to-refresh, offered only under the
 * new sync setting, refreshes the task master list after a successful start and then reloads.
 */
using Common.Attributes;
using Common.Extensions;
using Common.Models.Generated;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Common.Database;
using ViewModels;
using System.Linq;
using System;
using Common.Sync;
using Pelravel.MobileServices;
using Forms.Helpers;
using Common.Helpers;
using Forms.Providers;

namespace Forms.ViewModels
{
    [ViewType(typeof(Views.EntityListPage), typeof(Forms.Views.EntityAddCell), null, 1, false, null, false, false, false, false, false, true, false)]
    public class TaskListViewModel : PickListViewModel<IEnumerable<int>, int, ICellViewModel, Common.Models.Generated.Task>
    {
		public TaskListViewModel() : base(x => x?.IsAdded == true, x => x.EntityId)
        {
            LocalizationKey = LLR.Instance.MobileAddTasksKey;
            Icon = ImagesHelper.Instance.TaskMenu;
            DesiredPropertiesForQuery = new List<string> { "Id", "Description", "TaskNumber", "DefaultChecklistInspectionId" };
            RefreshEnabled = AppSettings.UseNewSync;
        }

		public override async System.Threading.Tasks.Task LoadData()
		{
            using (CrossAnalytics.Current.TrackTime("LoadData_TaskList"))
			{
                var tasks = await ((SQLite.SQLiteAsyncConnection)DM.CDB).QueryAsync<Common.Models.Generated.Task>(CreateQuery());

				// Each task with a checklist costs a separate lookup after the main query.
				foreach (var task in tasks.Where(x => x.DefaultChecklistInspectionId.HasValue))
				{
					task.DefaultChecklistInspection = await ((MobileSQLiteAsyncConnection)DM.CDB).GetByIdAsync<Inspection>(task.DefaultChecklistInspectionId);
				}

                Reset(tasks.Select(Forms.Providers.CellProvider.Instance.GetTaskCellViewModel));
            }
		}

        public override string CreateWhereSection() => "WHERE IsDeleted = 0";

        public override IAsyncCommand RefreshCommand => new AsyncRelayCommand(PullToRefresh);

        private async System.Threading.Tasks.Task PullToRefresh(CancellationToken token = default)
        {
            var result = await SyncHelper.InitiatePullToRefresh(this);
            if(result)
            {
                await SyncDataController.Instance.RefreshTaskMasterList();
            }
            SyncHelper.ResetPullToRefresh(this);

            // Reload runs even when the refresh did not start.
            await Reload(false);
        }
    }
}
