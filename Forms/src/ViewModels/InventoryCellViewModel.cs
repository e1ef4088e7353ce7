using Common;
using Common.Helpers;
using Common.Models;

using ViewModels.Infos;

namespace Forms.ViewModels
{
    /// <summary>
    /// An inventory item (with its warehouse, when picked from one) in the add-inventory lists:
    /// number as title, description as subtitle, the warehouse and what it has available below.
    /// </summary>
    public class InventoryCellViewModel : EntityCellViewModel
    {
        public InventoryCellViewModel(InventoryWarehouseData data, IAppSettings appSettings)
            : base(DependencyManager.GetInfo<CellInfo>(x => x.CreateCell()), data.InventoryId, appSettings)
        {
            Data = data;
            SetTitle(data.InventoryNumber);
            Subtitle = data.Description;
            Icon = ImagesHelper.Instance.PartMenu;
            ItemTypeString = "inventory";
            if (data.InventoryWarehouseId != 0)
            {
                LineThree = $"{LLR.Instance.Warehouse}: {data.WarehouseName}";
                LineFour = $"{LLR.Instance.MobileAvailable}: {data.NetAvailable}";
            }
        }

        public InventoryWarehouseData Data { get; }

        public int InventoryId => Data.InventoryId;

        public int InventoryWarehouseId => Data.InventoryWarehouseId;
    }
}
