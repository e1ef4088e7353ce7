/*
 * Builds the list cell for a repair item and its equipment: a title from inventory, equipment and
 * serial numbers, secondary lines, an icon, and warning colors when required properties are
 * invalid. Init is called only after every display property is set.
 */
using Common;
using Common.Helpers;
using Common.Models.Generated;
using System.Linq;
using Xamarin.Forms;

namespace Forms.ViewModels
{
    public class RepairItemCellViewModel : BaseServiceableItemCellViewModel
    {
        public RepairItemCellViewModel(RepairItem repairItem, Equipment equipment, IAppSettings appSettings) : base(repairItem.Id, equipment, appSettings)
        {
            ServicableItem = repairItem;
            ServicableItemType = "RepairItem";


            bool invNumberIsNullOrWhiteSpace = string.IsNullOrWhiteSpace(repairItem?.InventoryNumber);
            bool equipInvNumberIsNullOrWhiteSpace = string.IsNullOrWhiteSpace(equipment?.InventoryNumber);
            // Joins the non-empty parts with " - ". When both inventory numbers are blank the
            // equipment number is used; otherwise the equipment's inventory number wins over the
            // repair item's. Example: repair item "R1", blank equipment inventory number,
            // equipment number "E7", serial "S9" gives the title "R1 - S9".
            SetTitle(string.Join(" - ", new[] { invNumberIsNullOrWhiteSpace && equipInvNumberIsNullOrWhiteSpace ? equipment?.EquipmentNumber : !equipInvNumberIsNullOrWhiteSpace? equipment.InventoryNumber : repairItem?.InventoryNumber, equipment?.SerialNumber?.Serial }.Where(x => !string.IsNullOrEmpty(x))));
            Subtitle = equipment?.Description;
            // The equipment number appears here only when an inventory number took its place in
            // the title; in the example above, LineThree is "E7".
            LineThree = invNumberIsNullOrWhiteSpace && equipInvNumberIsNullOrWhiteSpace ? string.Empty : equipment?.EquipmentNumber;
            if (repairItem.Id == ViewModelCache.Instance.SelectedRepairItemIdForOrder)
            {
                // The selection marker takes LineThree when that line is empty, otherwise
                // LineFour.
                if (string.IsNullOrWhiteSpace(LineThree))
                {
                    LineThree = LLR.Instance.SelectedRepairItem;
                }
                else
                {
                    LineFour = LLR.Instance.SelectedRepairItem;
                }
            }

            // Equipment with a parent gets the component icon; missing or top-level equipment gets
            // the asset icon.
            if (equipment == null || equipment.ParentEquipmentId == null)
            {
                Icon = ImagesHelper.Instance.AssetMenu;
            }
            else
            {
                Icon = ImagesHelper.Instance.Component;
            }
            ItemTypeString = "repair item";


            if (!repairItem.AreAllRequestedRequiredPropertiesValid(false, RequiredPropertiesDictionary.Instance["RepairItem"]) || !equipment.AreAllRequestedRequiredPropertiesValid(false, RequiredPropertiesDictionary.Instance["Equipment"]))
            {
                var incompleteColor = SettingsAbstraction.Instance.MobileIncompleteCellColor;
                // On a dark theme outside UWP a pure black color would not stand out, so the app's
                // selectable color replaces it.
                if (Device.RuntimePlatform != Device.UWP && Application.Current.RequestedTheme == OSAppTheme.Dark && incompleteColor == "#000000")
                {
                    incompleteColor = ((Color)MobileApp.CurrentApp.Resources["DefaultSelectableColor"]).ToHex();
                }
                ImageColor = incompleteColor;
                TitleColor = incompleteColor;
                SubtitleColor = incompleteColor;
            }

            if (SettingsAbstraction.Instance.IsVista)
            {
                var model = equipment?.UserDefinedValuesFromServer.FirstOrDefault(X => X.Key == "UDF_Model").Value?.ToString();
                // This branch overwrites the LineThree and LineFour set above, including the
                // selection marker.
                LineThree = $"{LLR.Instance.Model}: {model} - {LLR.Instance.Manufacturer}: {equipment?.ManufacturerName}";
                LineFour = equipment?.IsActive == true ? LLR.Instance.Active : LLR.Instance.Inactive;
            }

            Init();
        }

        protected override string GetDefaultComparisonString()
        {
            return GetAggregatedPropertiesForComparison();
        }
    }
}
