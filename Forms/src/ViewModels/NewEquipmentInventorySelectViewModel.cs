/*
 * Loads every undeleted, active inventory item once, ordered by number, and shows one pick cell
 * per item. The base picker takes at most one pick, reads the picked cell's EntityId, and treats a
 * cell as chosen when IsAdded is set. The search placeholder and the results label are both built
 * from the loaded count.
 */
using System.Linq;
using System.Threading.Tasks;

using Common.Attributes;
using Common.Database;
using Common.Helpers;
using Common.Models.Generated;

using Forms.Providers;
using Forms.Views;

using ViewModels;

namespace Forms.ViewModels
{
    /// <summary>
    /// Picks the active inventory item a new piece of equipment is made from; CollectData gives
    /// the picked item's id (0 when the page is left without one).
    /// </summary>
    [ViewType(typeof(NewEquipmentInventorySelectPage))]
    public class NewEquipmentInventorySelectViewModel : PickListViewModel<int, ICellViewModel>
    {
        private string _placeHolderText = LLR.Instance.Search;
        private string _resultsLabel;
        private bool _resultsLabelVisible;

        /// <summary>
        /// A null cell counts as not picked.
        /// </summary>
        public NewEquipmentInventorySelectViewModel() : base(x => x?.IsAdded ?? false, x => x.EntityId, 1)
        {
            LocalizationKey = LLR.Instance.Inventory;
            SearchEnabled = true;
        }

        public string PlaceHolderText
        {
            get => _placeHolderText;
            set => SetProperty(ref _placeHolderText, value);
        }

        public string ResultsLabel
        {
            get => _resultsLabel;
            set => SetProperty(ref _resultsLabel, value);
        }

        public bool ResultsLabelVisible
        {
            get => _resultsLabelVisible;
            set => SetProperty(ref _resultsLabelVisible, value);
        }

        public override async Task LoadData()
        {
            // A NULL IsActive counts as active; only four columns are read, so the other Inventory
            // fields keep their defaults.
            var inventory = await DM.CDB.QueryAsync<Inventory>(
                "SELECT Id, InventoryNumber, ManufacturerItemNumber, Description FROM Inventory WHERE IsDeleted = 0 AND IFNULL(IsActive, 1) = 1 ORDER BY InventoryNumber");

            PlaceHolderText = $"{LLR.Instance.Search} {inventory.Count} {LLR.Instance.MobileItems}";
            ResultsLabel = string.Format(LLR.Instance.MobileResults, inventory.Count);
            // Shown only for an empty list: 0 items shows the label, 3 items hide it.
            ResultsLabelVisible = inventory.Count == 0;
            await ResetAsync(inventory.Select(x => (ICellViewModel)CellProvider.Instance.GetInventoryCellViewModel(x)));
        }
    }
}
