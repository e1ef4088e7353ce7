/*
 * Loads an order's repair items into a searchable list and handles the add action for equipment.
 * The constructor sets the tab's key, icon and which toolbar actions show. LoadDataAction reads
 * the items, adds their cell section after the sections CreateSectionCollection returns, updates
 * the search placeholder with the count, and then hands the whole list to Reset.
 */
using System.Linq;
using System.Threading.Tasks;

using Common.Attributes;
using Common.Database;
using Common.Helpers;
using Common.Models.Generated;

using Forms.Helpers;
using Forms.Views;

namespace Forms.ViewModels
{
    /// <summary>
    /// The order's repair items tab: the equipment being worked on, searchable; add brings
    /// equipment onto the order (Vista or ServicePro equipment, by the company's setting).
    /// </summary>
    [ViewType(typeof(RepairItemListPage), null, null, 1, true, null, false, false, false, false, true, true, true)]
    public class RepairItemListViewModel : MultiEntityListViewModel
    {
        private readonly int _orderId;
        private string _placeHolderText = LLR.Instance.Search;

        public RepairItemListViewModel(int orderId)
        {
            _orderId = orderId;
            LocalizationKey = LLR.Instance.RepairItemsKey;
            Icon = ImagesHelper.Instance.AssetMenu;
            SearchEnabled = true;
            // Add shows only when the user holds the add right on Equipment, and refresh stays
            // off.
            AddEnabled = PermissionManager.Instance.HasRight<Equipment>(RightAction.Add);
            RefreshEnabled = false;
        }

        public string PlaceHolderText
        {
            get => _placeHolderText;
            set => SetProperty(ref _placeHolderText, value);
        }

        protected override async Task LoadDataAction()
        {
            var repairItems = await DM.CDB.GetRepairItems(_orderId);
            // The base sections come first, and the repair item section is appended only when
            // GetRepairItemCellsAsync returns one, so a null result leaves just the base sections.
            var tmpList = CreateSectionCollection().ToList();
            var section = await GetRepairItemCellsAsync(repairItems);
            if (section != null)
            {
                tmpList.Add(section);
            }

            // With 3 items the placeholder reads the Search text, then 3, then the MobileItems
            // text.
            PlaceHolderText = $"{LLR.Instance.Search} {repairItems.Count} {LLR.Instance.MobileItems}";
            Reset(tmpList);
        }

        protected override Task ExecuteAddAction() => EntityCreator.AddEquipment(_orderId, null);
    }
}
