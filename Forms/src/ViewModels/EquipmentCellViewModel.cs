/*
 * Cell view model for an equipment record in a list, building its title, subtitle and extra lines
 * from the record's numbers and description. Equipment that fails its required-property check is
 * tinted with the configured incomplete color. The Vista setting replaces line three with model
 * and manufacturer and adds an active or inactive line. Init runs last so the base lookup sees the
 * item and its type.
 */
using System;
using System.Linq;
using Common;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;
using Forms.Helpers;
using ViewModels;
using Xamarin.Essentials;

namespace Forms.ViewModels
{
    public class EquipmentCellViewModel : BaseServiceableItemCellViewModel
    {
        public EquipmentCellViewModel(Equipment equipment, IAppSettings appSettings) :
            base(equipment.Id, equipment, appSettings)
        {
            ServicableItem = equipment;
            ServicableItemType = nameof(Equipment);


            // first one of these strings could be Inventory or Equipment Number, second is always Serial Number, depends on version settings
            var inventoryWithSerial = new[]{
                string.IsNullOrWhiteSpace(equipment?.InventoryNumber) ? equipment?.EquipmentNumber : equipment?.InventoryNumber,
                equipment?.SerialNumber?.Serial
            };

            // Empty parts are dropped before joining: "INV-7" with no serial gives "INV-7", and
            // with serial "S123" gives "INV-7 - S123".
            SetTitle(string.Join(" - ", inventoryWithSerial.Where(x => !string.IsNullOrEmpty(x))));
            Subtitle = equipment?.Description;

            // The equipment number appears on line three only when the title used the inventory
            // number in its place.
            LineThree = string.IsNullOrWhiteSpace(equipment?.InventoryNumber) ? string.Empty : equipment?.EquipmentNumber;

            // Equipment with a parent gets the component icon, and top-level equipment gets the
            // asset icon.
            if (equipment?.ParentEquipmentId == null)
            {
                Icon = ImagesHelper.Instance.AssetMenu;
            }
            else
            {
                Icon = ImagesHelper.Instance.Component;
            }

            ItemTypeString = "equipment";

            CanDelete = false;

            if (!equipment.AreAllRequestedRequiredPropertiesValid(false, RequiredPropertiesDictionary.Instance[nameof(Equipment)]))
            {
                var Color = SettingsAbstraction.Instance.MobileIncompleteCellColor;
                // Outside UWP, pure black on a dark theme is swapped for the app's
                // DefaultSelectableColor resource, so the tint stays visible.
                if (DeviceInfo.Platform != DevicePlatform.UWP)
                {
                    if (AppInfo.RequestedTheme == AppTheme.Dark && Color == "#000000")
                    {
                        Color = ((Xamarin.Forms.Color)MobileApp.CurrentApp.Resources["DefaultSelectableColor"]).ToHex();
                    }
                }
                ImageColor = Color;
                TitleColor = Color;
                SubtitleColor = Color;
            }

            if (SettingsAbstraction.Instance.IsVista)
            {
                // The model text comes from the server's user-defined value keyed UDF_Model.
                var statusString = equipment
                    .UserDefinedValuesFromServer
                    .FirstOrDefault(X => X.Key == "UDF_Model".Trim())
                    .Value?.ToString();

                LineThree = LLR.Instance.Model + ": " + statusString + " - " + LLR.Instance.Manufacturer + ": " + equipment.ManufacturerName;
                LineFour = equipment.IsActive == true ? LLR.Instance.Active : LLR.Instance.Inactive;
            }
            Init();
        }
    }
}
