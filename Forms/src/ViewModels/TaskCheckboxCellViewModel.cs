/*
 * Backs a checkbox row that flips an order line between two status IDs. Checking it writes the
 * completed status into the local OrderLine row and records a LocalChange in the same transaction,
 * then recolours the row from the new status's colour. SetIsChecked only updates the display,
 * while setting IsChecked persists the change. The caller must set OriginalOrderLineStatusId and
 * CompletedOrderLineStatusId before the user toggles the box.
 */
namespace Forms.ViewModels {
    using Common.Database;
    using Common.Helpers;
    using Common.Models;
    using Common.Models.Generated;
    using global::ViewModels.Infos;
    using SQLite;
    using System;
    using Xamarin.Forms;

    public class TaskCheckboxCellViewModel : EntityCellViewModel {
		bool isChecked;
		bool isCheckVisible;
		string listStatusColor;
		int _associatedOrderlineId;

		/// <summary>
		/// The id is the order line's id. The row starts red, which matches the colour SetIsChecked
		/// uses for unchecked.
		/// </summary>
		public TaskCheckboxCellViewModel(CellInfo info, int id, IAppSettings appSettings) : base(info, id, appSettings) {
			isCheckVisible = true;
			listStatusColor = ((Color) MobileApp.CurrentApp.Resources["ServiceProRed"]).ToHex();
			_associatedOrderlineId = id;
			IsEnabled = true;
		}

		public int OriginalOrderLineStatusId { get; set; }
		public int CompletedOrderLineStatusId { get; set; }

		public bool IsCheckVisible {
			get { return isCheckVisible; }
			set { SetProperty(ref isCheckVisible, value); }
		}

		public bool IsChecked {
			get { return isChecked;}
			set {
                SetProperty(ref isChecked, value, OnIsCheckedChanged);
			}
		}

		public void SetIsChecked(bool newValue)
		{
			// Writes the backing field directly, so OnIsCheckedChanged is skipped and nothing is
			// saved. This suits setting the initial state from loaded data.
			isChecked = newValue;
			LineStatusColor = newValue ? ((Color)MobileApp.CurrentApp.Resources["ServiceProBlue"]).ToHex() : ((Color)MobileApp.CurrentApp.Resources["ServiceProRed"]).ToHex();
			OnPropertyChanged(nameof(IsChecked));
		}

		async void OnIsCheckedChanged(bool newValue)
		{
			var entityType = nameof(OrderLine);
			var entityField = nameof(OrderLine.OrderLineStatusId);

            // With Original 3 and Completed 7, checking the box gives 7 and unchecking gives 3.
            var newStatusId = newValue ? CompletedOrderLineStatusId : OriginalOrderLineStatusId;
			var colorString = string.Empty;

			var localChange = new LocalChange
			{
				EntityId = _associatedOrderlineId,
				EntityType = entityType,
				EntityField = entityField,
				ValueType = EntityHelpers.GetValueType(entityType, entityField)
			};
			await DM.CDB.RunInTransactionAsync((SQLiteConnection conn) =>
			{
				// The current status is read before the UPDATE so OldValue holds the value being
				// replaced. With the example above, checking records OldValue "3" and NewValue
				// "7".
				var currentOrderLine = conn.FindWithQuery<OrderLine>($"SELECT {entityField} FROM {entityType} WHERE {nameof(OrderLine.Id)} = {_associatedOrderlineId}");
				localChange.OldValue = currentOrderLine.OrderLineStatusId.ToString();
				localChange.NewValue = newStatusId.ToString();

				var selectedStatus = conn.FindWithQuery<OrderLineStatus>($"SELECT {nameof(OrderLineStatus.Color)} FROM {nameof(OrderLineStatus)} WHERE {nameof(OrderLineStatus.Id)} = {newStatusId}");
                // A null status colour becomes the resource blue. An empty colour stays empty, so
                // the check below leaves the row colour unchanged.
                var statusColor = selectedStatus.Color ?? (string.IsNullOrEmpty(selectedStatus.Color) ? ((Color)MobileApp.CurrentApp.Resources["ServiceProBlue"]).ToHex() : selectedStatus.Color);
				colorString = statusColor;
				
				conn.Execute($"UPDATE {entityType} SET {entityField} = {newStatusId} WHERE {nameof(OrderLine.Id)} = {_associatedOrderlineId}");
				// Saved on the same connection inside the transaction, so the status update and
				// its change record commit or roll back together.
				DM.CDB.SaveLocalChange(conn, localChange);
			});

			if (!string.IsNullOrEmpty(colorString))
			{
				LineStatusColor = colorString;
			}
			// Raised after the transaction completes so bindings re-read IsChecked once the change
			// is saved.
			OnPropertyChanged(nameof(IsChecked));
		}

		public string LineStatusColor {
			get { return listStatusColor; }
			set { SetProperty(ref listStatusColor, value); }
		}

		protected override string GetDefaultComparisonString() {
			return GetAggregatedPropertiesForComparison();
		}
	}
}
