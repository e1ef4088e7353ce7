/*
 * Handles choosing equipment in a picker and saving that choice as a repair item reference.
 * Selecting an index sets Value and refreshes the detail-navigation state (ShouldDisplay,
 * ImageNavigate, ItemFormNavigate, NavigationAction). Saving first resolves the order that owns
 * the edited entity from EntityType and EntityId. It then reuses the RepairItem already linked to
 * that equipment and order, or creates one from the equipment's data. Finally it writes the repair
 * item id into the entity's property.
 */
using System;
using System.Threading.Tasks;
using ViewModels;
using ViewModels.Infos;
using Common.Models;
using Common.Services;
using Models=Common.Models;
using Common.Models.Generated;
using Common.Database;
using Forms.Helpers;
using Pelravel.Common.Models;
using System.Linq;
using Common.Helpers;

namespace Forms.ViewModels
{
    public partial class RepairItemPickerCellViewModel<T> : EntityPickerViewModel<T>, IPickerNavigatable where T : class, Common.Models.ISQLiteModel
    {
        private const string repairItemQuery = "SELECT * FROM RepairItem WHERE EquipmentId = {0} AND OrderId = {1}";

        public Boolean ShouldDisplay { get; set; }
        public String ImageNavigate { get; set; }
        public object ItemFormNavigate { get; set; }

        public System.Action<object> NavigationAction { get; set; }

        /// <summary>
        /// Equipment and RepairItem share the asset icon. An empty string comes back when no
        /// CellImage set is loaded, the type is null or the type is not listed.
        /// </summary>
        public String DetermineAppropriateImage(String objectType)
        {
            if (ValueHandler.CellImage != null && objectType != null)
            {
                switch (objectType)
                {
                    case nameof(Equipment):
                    case nameof(RepairItem):
                        return ValueHandler.CellImage.GoTo_Asset;
                    case nameof(OrderSegment):
                        return ValueHandler.CellImage.Segment;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Returns before touching any state when Info disables detail navigation, so earlier
        /// display values stay. For example, typeName "Equipment" and newId 12 give ShouldDisplay
        /// true, the asset icon and ItemFormNavigate 12.
        /// </summary>
        public void SetupDetailFunctionality(String typeName, int? newId)
        {
            if (!Info.EnableNavigationToItemDetailFromPicker)
            {
                return;
            }

            ShouldDisplay = newId != null;
            ImageNavigate = DetermineAppropriateImage(typeName);
            ItemFormNavigate = newId;
        }

        /// <summary>
        /// A negative index means nothing is selected. If the picker cannot be cleared, Value is
        /// kept and only the detail icon is hidden.
        /// </summary>
        protected override void OnSelectedIndexChanged(int newValue)
        {
            if (newValue < 0 && !IsClearable)
            {
                ShouldDisplay = false;
                return;
            }

            // A clearable picker turns a negative index into a null Value. Any other index must
            // lie within Items.
            T value = (newValue < 0 && IsClearable) ? default(T) : Items[newValue];
            Value = value;

            // A missing previous index is reported as int.MinValue.
            base.OnSelectedIndexChanged(new PickerChangeArgs<int>(PreviousSelectedIndex ?? int.MinValue, newValue, nameof(SelectedIndex)));

            if (value != null)
            {
                // Uses the runtime type name of the selected item, so the icon follows the actual
                // item class rather than T.
                SetupDetailFunctionality(value.GetType().Name, value?.Id);
                return;
            }
            ShouldDisplay = false;
        }


        /// <summary>
        /// Only installs the detail action when the MobileIsAlnodor setting is on and the new value
        /// has an id. A null new value leaves any existing action in place.
        /// </summary>
        protected Task HandleValueChange(PickerCellInfo<T> info, T oldValue, T newValue, bool isRequired)
        {
            int? newId = (newValue as IIdentifiableObject)?.Id;
            if (Common.Helpers.SettingsAbstraction.Instance.MobileIsAlnodor && newId != null)
            {
                NavigationAction = GenerateClickActionForDetail();
            }
            return Task.CompletedTask;
        }



        /// <summary>
        /// The action expects a boxed int id. Anything else, including null, shows a warning alert.
        /// It opens the repair item form for that id within the current order, with order lines
        /// shown.
        /// </summary>
        private Action<object> GenerateClickActionForDetail() => (obj) =>
        {
            var id =  obj as int?;
            if (id == null)
            {
                MobileApp.CurrentApp.MainPage.DisplayAlert(LLR.Instance.Warning, LLR.Instance.MobileParameterWasNullError, LLR.Instance.Ok);
                return;
            }
            var viewModel = new RepairItemViewModel(id.Value, MobileApp.CurrentApp.CurrentOrderId);
            viewModel.DisplayOrderLines = true;
            FormsNavigator.Instance.PushAsync(ViewFactory.CreatePage(viewModel));
        };




        /// <summary>
        /// Copies coverage flags, description, inventory number, notes and serial from the
        /// equipment, links the repair item to the equipment and the order, and persists it before
        /// returning it.
        /// </summary>
        private static async Task<RepairItem> CreateNewRepairItem(Order order, Equipment equipment)
        {

            var repairItem = DependencyManager.GetModel<RepairItem>(x => x.CreateNew<RepairItem>(-1, true));
            repairItem.ContractLaborCoverage = equipment.ContractLaborCovered;
            repairItem.ContractPartsCoverage = equipment.ContractPartsCovered;
            repairItem.Description = equipment.Description;
            repairItem.Equipment = equipment;
            repairItem.EquipmentId = equipment.Id;
            repairItem.InventoryNumber = equipment.InventoryNumber;
            repairItem.Notes = equipment.Notes;
            repairItem.SerialNumber = equipment.Serial;
            repairItem.WarrantyLaborCoverage = equipment.WarrantyLaborCovered;
            repairItem.WarrantyPartsCoverage = equipment.WarrantyPartsCovered;
            repairItem.OrderId = order.Id;
            await DM.CDB.InsertOrUpdateAsync(repairItem);
            return repairItem;
        }

        /// <summary>
        /// Maps the edited entity to its order. A PunchClock yields its order, or an empty Order if
        /// the punch clock is not found. An OrderSegment or OrderLine yields the order reached
        /// through the joins, keeping the first row for lines. Any other EntityType yields null.
        /// </summary>
        private async Task<Order> GetOrder()
        {
            switch (EntityType)
            {
                case nameof(PunchClock):
                    var punchClock = await DM.CDB.GetByIdAsync<PunchClock>(EntityId); // Fetch the punch clock and get the order from it.
                    if (punchClock != null)
                    {
                        return await DM.CDB.GetByIdAsync<Order>(punchClock.OrderId);
                    }
                    else
                    {
                        return new Order();
                    }
                case nameof(OrderSegment):
                    return await DM.CDB.FindWithQueryAsync<Order>(
                        $@"SELECT o.Id FROM '{nameof(Order)}' AS o INNER JOIN {nameof(OrderSegment)} AS os ON os.{nameof(OrderSegment.OrderId)} = o.{nameof(Order.Id)}
                            WHERE os.{nameof(OrderSegment.Id)} = {EntityId}");
                case nameof(OrderLine):
                    var query = $"SELECT o.{nameof(Order.Id)} "
                        + $"FROM '{nameof(Order)}' AS o "
                        + $"LEFT JOIN OrderSegment AS os ON os.{nameof(OrderSegment.OrderId)} = o.{nameof(Order.Id)} "
                        + $"LEFT JOIN {nameof(OrderLine)} AS ol ON ol.{nameof(OrderLine.OrderSegmentId)} = os.{nameof(OrderSegment.Id)} "
                        + $"WHERE ol.{nameof(OrderLine.Id)} = {EntityId} ";
                    return (await DM.CDB.QueryAsync<Order>(query)).FirstOrDefault();


            }
            return null;

        }

        /// <summary>
        /// Returns the ExecuteAsync result of the property update, or 0 when no order could be
        /// resolved.
        /// </summary>
        protected async Task<int> SaveEntityProperty()
        {
            var value = _value;
            // Counts as "no selection": item 0 on a clearable picker, or a value absent from Items
            // on a non-clearable one. For example, a clearable picker holding Items[0] saves null.
            if (Items.IndexOf(value) == (IsClearable ? 0 : -1))
            {
                value = default(T);
            }
            int? repairItemId = null;
            if (value != null)
            {
                // When GetOrder finds no order for this EntityType, nothing is saved.
                var order = await GetOrder();
                if (order == null)
                {
                    return 0;
                }
                // Only Id is selected, which is all that is used afterwards.
                var currentRepairItem = await DM.CDB.FindWithQueryAsync<RepairItem>(
                    $"SELECT {nameof(RepairItem.Id)} FROM {nameof(RepairItem)} WHERE {nameof(RepairItem.EquipmentId)} = {value.Id} AND {nameof(RepairItem.OrderId)} = {order.Id}");
                // Reuse the repair item already attached to the order, otherwise create a new one.
                repairItemId = (currentRepairItem ?? (await CreateNewRepairItem(order, (Equipment)Convert.ChangeType(_value, typeof(Equipment))))).Id;
            }
            // The template is filled with the entity type, property and id. The parameters are the
            // repair item id (null to clear) and the current UTC ticks.
            return await DatabaseHelper.Instance.ExecuteAsync(string.Format(ValueHandler.SaveEntityQueryTemplate, EntityType, PropertyName, EntityId), new object[] { repairItemId, DateTime.UtcNow.Ticks });
        }



    }
}
