/*
 * Cell view model for a client inventory equipment record; a null equipment passes id 0 to the
 * base and shows a missing-data title with a contact-the-office subtitle. Otherwise the optional
 * six-string tuple supplies the title, reference id, and lines four and five, and without the
 * tuple the inventory number and description are used. Init runs last, after ServicableItem and
 * its type are set, so the action-item lookup sees them.
 */
using System;
using System.Linq;
using Common;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;
using Forms.Helpers;
using Xamarin.Essentials;

namespace Forms.ViewModels
{
    public class ClientInventoryCellViewModel : BaseServiceableItemCellViewModel
    {
        public ClientInventoryCellViewModel(Equipment equipment, string itemTypeString, IAppSettings appSettings, Tuple<string, string, string, string, string, string> customDataTuple = null) :
            base(equipment?.Id ?? 0, equipment, appSettings)
        {
            ServicableItem = equipment;
            ServicableItemType = nameof(Equipment);
            Icon = ImagesHelper.Instance.AssetMenu;
            ItemTypeString = itemTypeString;

            if (equipment == null)
            {
                // we have an entityId of an equipment record, but the equipment record is missing from local database.
                SetTitle(LLR.Instance.MissingData);
                Subtitle = LLR.Instance.ContactHomeOffice;
            }
            else
            {
                if (customDataTuple != null)
                {
                    SetTitle(customDataTuple.Item1);
                    Subtitle = $"{LLR.Instance.MobileRefId}: {customDataTuple.Item2}";
                    LineThree = equipment?.Description;
                    // Item5, Item3 and Item4 fill the MobileHLW placeholders in that order.
                    LineFour = string.Format(LLR.Instance.MobileHLW, customDataTuple.Item5, customDataTuple.Item3, customDataTuple.Item4);
                    LineFive = customDataTuple.Item6;
                }
                else
                {
                    SetTitle(equipment?.InventoryNumber);
                    Subtitle = equipment?.Description;
                }
            }

            Init();
        }
    }
}
