/*
 * Shows one order segment task as a checkable list cell and saves check changes to the local
 * database. The constructor copies the task's name, description, repair item inventory number and
 * completion state into the cell. The check state then sets the icon and status colour. When the
 * user toggles the check and it differs from the task's stored state, the new state is written to
 * the OrderSegmentTask table along with a LocalChange record.
 */
using System;
using ViewModels;
using ViewModels.Infos;
using Common.Models;
using Common.Models.Generated;
using Common.Database;
using Common.Helpers;
using Xamarin.Forms;

namespace Forms.ViewModels
{
    public class OrderSegmentTaskCellViewModel : EntityCellViewModel
    {
        /// <summary>
        /// SegmentTask is assigned before IsChecked because the IsChecked change callback reads
        /// SegmentTask. A null IsCompleted starts the cell as unchecked.
        /// </summary>
        public OrderSegmentTaskCellViewModel(OrderSegmentTask task, Common.Helpers.IAppSettings appSettings) : base(DependencyManager.GetInfo<CellInfo>(x => x.CreateCell(null)), task.Id, appSettings)
        {
            SegmentTask = task;
            SetTitle(task.TaskName);
            Subtitle = task.Description;
            LineThree = task.RepairItem?.InventoryNumber;
            IsChecked = task.IsCompleted.GetValueOrDefault();
            // Completed tasks use the blue app resource and open ones the red. OnIsCheckedChanged
            // repeats this choice when the check changes.
            StatusColor = IsChecked ? (Color)MobileApp.CurrentApp.Resources["ServiceProBlue"] : (Color)MobileApp.CurrentApp.Resources["ServiceProRed"];
            Icon = IsChecked ? ImagesHelper.Instance.Check : ImagesHelper.Instance.TaskMenu;
            // OrderSegmentViewModel's pull-to-refresh sorts missing-data cells by this
            // ItemTypeString.
            ItemTypeString = "order segment task";
        }

        public OrderSegmentTask SegmentTask { get; set; }

        private bool isCheckVisible;
        public bool IsCheckVisible
        {
            get => isCheckVisible;
            set => SetProperty(ref isCheckVisible, value);
        }

        private bool _isChecked;
        public bool IsChecked
        {
            get => _isChecked;
            set => SetProperty(ref _isChecked, value, OnIsCheckedChanged);
        }

        private Xamarin.Forms.Color _statusColor;
        public Xamarin.Forms.Color StatusColor
        {
            get => _statusColor;
            set => SetProperty(ref _statusColor, value);
        }

        /// <summary>
        /// The nullable IsCompleted is compared with the bool check state, so a null value differs
        /// from both true and false and always produces a change record.
        /// </summary>
        private void OnIsCheckedChanged(bool newValue)
        {
            LocalChange tmp;
            if (SegmentTask.IsCompleted != IsChecked)
            {
                tmp = new LocalChange
                {
                    EntityId = SegmentTask.Id,
                    EntityType = "OrderSegmentTask",
                    EntityField = "IsCompleted",
                    OldValue = SegmentTask.IsCompleted.ToString(),
                    NewValue = IsChecked.ToString(),
                    ValueType = EntityHelpers.GetValueType("OrderSegmentTask", "IsCompleted")
                };
                // The in-memory task is updated before the database call, so a later toggle
                // compares against the new value. The transaction is not awaited, so the icon and
                // colour below update immediately.
                SegmentTask.IsCompleted = IsChecked;
                DM.CDB.RunInTransactionAsync((SQLite.SQLiteConnection conn) => {
                    // The column update and the LocalChange record run in one transaction so that
                    // both are saved together.
                    conn.Execute("UPDATE OrderSegmentTask SET IsCompleted = ? WHERE Id = ?", IsChecked, SegmentTask.Id);
                    DM.CDB.SaveLocalChange(conn, tmp);
                });
            }
            // This uses newValue, the value SetProperty passed in, which matches IsChecked at this
            // point.
            Icon = newValue ? ImagesHelper.Instance.Check : ImagesHelper.Instance.TaskMenu;
            StatusColor = newValue ? (Color)MobileApp.CurrentApp.Resources["ServiceProBlue"] : (Color)MobileApp.CurrentApp.Resources["ServiceProRed"];
        }

        protected override string GetDefaultComparisonString()
        {
            return GetAggregatedPropertiesForComparison();
        }
    }
}
