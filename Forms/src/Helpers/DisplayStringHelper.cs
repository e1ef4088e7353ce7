/*
 * Turns domain objects into display text for UI lists: either one joined string or a title and
 * optional subtitle. GetDisplayString picks a format from the object's runtime type and falls back
 * to ToString, or to the none text for null. Equipment goes through the repair-item methods, which
 * read the configurable RepairItemPropertiesToDisplay list and resolve each name through
 * GetEquipmentPropertyValue. Dash joins the non-blank parts with " - ". A lazily created shared
 * instance is exposed through Instance, so RepairItemPropertiesToDisplay set on it affects every
 * caller that uses Instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;
using Forms.ViewModels;
using Pelravel.Common.Visual;
using ViewModels;

namespace Forms.Helpers
{
    public class DisplayStringHelper : IDisplayString
    {
        /// <summary>
        /// Created on the first read of Instance and reused afterwards.
        /// </summary>
        private static DisplayStringHelper _instance;

        public static DisplayStringHelper Instance
        {
            get => _instance ?? (_instance = new DisplayStringHelper());
        }

        /// <summary>
        /// Null, empty and whitespace parts are dropped before joining, so Dash("A", null, " ",
        /// "B") gives "A - B". If every part is blank, the result is an empty string.
        /// </summary>
        public string Dash(params string[] args)
        {
            return string.Join(" - ", args.Where(x => !string.IsNullOrWhiteSpace(x)));
        }

        /// <summary>
        /// A DisplayItem is returned unchanged and two other types are mapped; any other type, and
        /// null, give null. For PaymentMethod the Id fills both of the first two constructor
        /// arguments, where AppointmentDisplayValue supplies Index as the second.
        /// </summary>
        public DisplayItem Convert(object obj)
        {
            // DisplayItem
            if (obj is DisplayItem item)
            {
                return item;
            }

            // AppointmentDisplayValue
            if (obj is AppointmentDisplayValue appt)
            {
                return new DisplayItem(appt.Id, appt.Index, appt.Name, appt.Number, false);
            }

            // PaymentMethod
            if (obj is PaymentMethod payMethod)
            {
                return new DisplayItem(payMethod.Id, payMethod.Id, payMethod.CodeNumber, payMethod.Value, false);
            }

            // None
            return null;
        }

        public string GetDisplayString(object o)
        {
            // With both flags false, code-like types come back as "number - value" in one string,
            // and any subtitle is discarded.
            return GetDisplayString(o, false, false).Item1;
        }

        public (string, string) GetDisplayString(object o, bool onlyDisplayValue)
        {
            // The subtitle form is always requested here.
            return GetDisplayString(o, onlyDisplayValue, true);
        }

        /// <summary>
        /// The title starts as NoneTitleText, and the subtitle stays null unless a branch sets it.
        /// For Code, UserDefinedListValue and ServiceTech, onlyDisplayValue takes precedence over
        /// useSubtitle; the other types ignore onlyDisplayValue.
        /// </summary>
        public (string, string) GetDisplayString(object o, bool onlyDisplayValue, bool useSubtitle)
        {
            string returnString = NoneTitleText;
            string returnSubtitleString = null;

            // Code
            if (o is Code code)
            {
                // The type pattern already guarantees a non-null object, so the null-conditional
                // operators in these branches never short-circuit.
                if (onlyDisplayValue)
                {
                    returnString = code?.Value;
                }
                else if (useSubtitle)
                {
                    returnString = code?.CodeNumber;
                    returnSubtitleString = code?.Value;
                }
                else
                {
                    returnString = this.Dash(code?.CodeNumber, code?.Value);
                }
            }

            // UserDefinedListValue
            else if (o is UserDefinedListValue userDefVal)
            {
                if (onlyDisplayValue)
                {
                    returnString = userDefVal?.Value;
                }
                else if (useSubtitle)
                {
                    returnString = userDefVal?.CodeNumber;
                    returnSubtitleString = userDefVal?.Value;
                }
                else
                {
                    returnString = this.Dash(userDefVal?.CodeNumber, userDefVal?.Value);
                }
            }

            // OrderSegment
            else if (o is OrderSegment orderSegment)
            {
                // When the IsVista setting is on and the segment has never been integrated (no
                // LastIntegratedDateTime), the localized new-segment text replaces the segment
                // number.
                returnString = SettingsAbstraction.Instance.IsVista && !orderSegment.LastIntegratedDateTime.HasValue ? LLR.Instance.MobileNewSegment : orderSegment.SegmentNumber;
                if (useSubtitle)
                {
                    returnSubtitleString = orderSegment?.Description;
                }
            }

            // ServiceTech
            else if (o is ServiceTech techObject)
            {
                if (onlyDisplayValue)
                {
                    // Shows the tech's name, or the localized "me" text when the tech is the
                    // current tech.
                    returnString = this.ServiceTechDisplayStringFunction(techObject);
                }
                else if (useSubtitle)
                {
                    returnString = techObject?.ServiceTechNumber;
                    returnSubtitleString = techObject?.ServiceTechName;
                }
                else
                {
                    returnString = this.Dash(techObject.ServiceTechNumber, techObject.ServiceTechName);
                }
            }

            // RepairItem
            else if (o is Equipment equipment)
            {
                if (useSubtitle)
                {
                    // Returns directly with its own fallbacks, so the NoneTitleText default never
                    // applies to equipment.
                    return this.RepairItemDisplayStringFuncWithSubtitle(equipment);
                }

                returnString = this.RepairItemDisplayStringFunc(equipment);
            }

            // AppointmentDisplayValue
            else if (o is AppointmentDisplayValue appt)
            {
                returnString = appt?.Name;
                if (useSubtitle)
                {
                    returnSubtitleString = appt.Number;
                }
            }

            // Inventory
            else if (o is Inventory inventory)
            {
                // With InventoryNumber "I1" and no manufacturer number, this gives the short
                // inventory label followed by ": I1". Adding ManufacturerItemNumber "M9" appends "
                // - " plus the short manufacturer label and ": M9".
                returnString = string.IsNullOrWhiteSpace(inventory.ManufacturerItemNumber) ? LLR.Instance.MobileShortInventoryNumber + ": " + inventory.InventoryNumber : LLR.Instance.MobileShortInventoryNumber + ": " + inventory.InventoryNumber + " - " + LLR.Instance.MobileShortManufacturerNumber + ": " + inventory.ManufacturerItemNumber;
                if (useSubtitle)
                {
                    returnSubtitleString = LLR.Instance.Description + ": " + inventory.Description;
                }
            }

            // EquipmentPricing
            else if (o is EquipmentPricing equipmentPricing)
            {
                // A null type becomes an empty title. The subtitle is set whatever useSubtitle
                // says and always ends with a trailing space.
                returnString = equipmentPricing.EquipmentType ?? "";
                returnSubtitleString = equipmentPricing.Description + " ";
            }

            // Default
            else
            {
                // Null gives NoneText, which equals the initial NoneTitleText; any other unknown
                // type gives its ToString.
                returnString = o == null ? this.NoneText : o.ToString();
            }

            // Return tuple
            return (returnString, returnSubtitleString);
        }

        /// <summary>
        /// A non-ServiceTech argument yields the unassigned text. The current tech is matched by Id
        /// against the app's CurrentTechId.
        /// </summary>
        private string ServiceTechDisplayStringFunction(object techObject)
        {
            string returnStr;

            if (!(techObject is ServiceTech techItem))
            {
                returnStr = LLR.Instance.MobileUnassigned;
            }
            else if (techItem.Id == MobileApp.CurrentApp.CurrentTechId)
            {
                returnStr = LLR.Instance.MobileMe;
            }
            else
            {
                returnStr = techItem.ServiceTechName;
            }

            return returnStr;
        }

        /// <summary>
        /// An ordered list of equipment property names. When it is null or empty, the repair-item
        /// methods fall back to inventory number and description. "IsActive" entries are skipped
        /// there because the inactive marker is always added separately.
        /// </summary>
        public List<string> RepairItemPropertiesToDisplay { get; set; }

        public string NoneText => "[None]";

        public string NoneTitleText => this.NoneText;

        public string NoneSubtitleText => string.Empty;

        /// <summary>
        /// Equipment must not be null here, because GetIsActive reads IsActive directly. For an
        /// active item with no list, InventoryNumber "E1" and Description "Pump", the parts are
        /// ["", "E1", "Pump"], and Dash returns "E1 - Pump". An inactive item gets the inactive
        /// marker as an extra leading part. Unknown property names return null, and Dash drops
        /// them.
        /// </summary>
        public string RepairItemDisplayStringFunc(Equipment equipment)
        {
            var toDisplayStringList = new List<string>();
            toDisplayStringList.Add(this.GetEquipmentPropertyValue(equipment, "IsActive"));

            if (this.RepairItemPropertiesToDisplay?.Any() != true)
            {
                toDisplayStringList.Add(equipment?.InventoryNumber);
                toDisplayStringList.Add(equipment?.Description);
            }
            else
            {
                foreach (var propertyToDisplay in this.RepairItemPropertiesToDisplay)
                {
                    if (!string.Equals("IsActive", propertyToDisplay))
                    {
                        toDisplayStringList.Add(this.GetEquipmentPropertyValue(equipment, propertyToDisplay));
                    }
                }
            }

            return this.Dash(toDisplayStringList.ToArray());
        }

        /// <summary>
        /// Without a list, the title is InventoryNumber and the subtitle is Description, with no
        /// inactive marker. With the list ["SerialNumber", "Location"], an active item with serial
        /// "S7" at "Bay 2" gives ("S7", "Bay 2").
        /// </summary>
        public (string, string) RepairItemDisplayStringFuncWithSubtitle(Equipment equipment)
        {
            string returnString = null;
            string returnSubtitleString = null;

            if (this.RepairItemPropertiesToDisplay?.Any() == true)
            {
                // The first listed property becomes the title behind the inactive marker. Only an
                // unknown name (null) falls back to InventoryNumber; a known but empty property
                // gives "" and no fallback.
                returnString = this.GetEquipmentPropertyValue(equipment, "IsActive") + (this.GetEquipmentPropertyValue(equipment, this.RepairItemPropertiesToDisplay?.ElementAt(0)) ?? equipment?.InventoryNumber);

                var subtitle = new List<string>();
                for (int i = 1; i < this.RepairItemPropertiesToDisplay.Count; i++)
                {
                    if (!string.Equals("IsActive", this.RepairItemPropertiesToDisplay[i]))
                    {
                        subtitle.Add(this.GetEquipmentPropertyValue(equipment, this.RepairItemPropertiesToDisplay[i]));
                    }
                }

                // Description is used only when no further usable names follow the first. Unknown
                // names still add null entries, so Dash then returns "" rather than null, and the
                // final fallback does not apply.
                if (!subtitle.Any())
                {
                    subtitle.Add(equipment?.Description);
                }

                returnSubtitleString = this.Dash(subtitle.ToArray());
            }

            return (returnString ?? equipment?.InventoryNumber, returnSubtitleString ?? equipment?.Description);
        }

        public string GetEquipmentPropertyValue(Equipment equipment, string propertyName)
        {
            // Names are trimmed and matched case-sensitively, and a null name throws. "Serial" and
            // "SerialNumber" are aliases. Known names never return null, because the getters below
            // turn missing values into "".
            switch (propertyName.Trim())
            {
                case "InventoryNumber": return this.GetInventoryNumber(equipment);
                case "Description": return this.GetDescription(equipment);
                case "Serial":
                case "SerialNumber": return this.GetSerialNumber(equipment);
                case "EquipmentNumber": return this.GetEquipmentNumber(equipment);
                case "ManufacturerSerialNumber": return this.GetManufacturer(equipment);
                case "EquipmentType": return this.GetType(equipment);
                case "Location": return this.GetLocation(equipment);
                case "IsActive": return this.GetIsActive(equipment);
                default: return null;
            }
        }

        /// <summary>
        /// Only an explicit false marks the item inactive. The returned marker ends in " -- " so it
        /// can be concatenated straight onto a title.
        /// </summary>
        private string GetIsActive(Equipment equipment) => equipment.IsActive == false ? LLR.Instance.Inactive + " -- " : string.Empty;

        private string GetInventoryNumber(Equipment equipment) => !string.IsNullOrEmpty(equipment?.InventoryNumber) ? equipment?.InventoryNumber : string.Empty;

        private string GetDescription(Equipment equipment) => !string.IsNullOrEmpty(equipment?.Description) ? equipment?.Description : string.Empty;

        /// <summary>
        /// The serial is read from a nested SerialNumber object, and a missing object counts as
        /// empty.
        /// </summary>
        private string GetSerialNumber(Equipment equipment) => !string.IsNullOrEmpty(equipment?.SerialNumber?.Serial) ? equipment?.SerialNumber.Serial : string.Empty;

        private string GetEquipmentNumber(Equipment equipment) => !string.IsNullOrEmpty(equipment?.EquipmentNumber) ? equipment?.EquipmentNumber : string.Empty;

        private string GetManufacturer(Equipment equipment) => !string.IsNullOrEmpty(equipment?.ManufacturerSerialNumber) ? equipment?.ManufacturerSerialNumber : string.Empty;

        /// <summary>
        /// Uses the description of the equipment's type object, not a type code.
        /// </summary>
        private string GetType(Equipment equipment) => !string.IsNullOrEmpty(equipment?.EquipmentType?.Description) ? equipment?.EquipmentType?.Description : string.Empty;

        private string GetLocation(Equipment equipment) => !string.IsNullOrEmpty(equipment?.Location) ? equipment?.Location : string.Empty;
    }
}
