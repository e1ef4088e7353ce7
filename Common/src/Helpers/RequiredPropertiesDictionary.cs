/*
 * Singleton lookup from a model type name to the names of the properties listed as required for
 * that type, filled once in the constructor.
 */
using Common.Models.Generated;
using System.Collections.Generic;

namespace Common.Helpers
{
    public class RequiredPropertiesDictionary:Dictionary<string, string[]>
    {
        private static RequiredPropertiesDictionary _instance;

        public static RequiredPropertiesDictionary Instance => _instance ?? (_instance = new RequiredPropertiesDictionary());

        /// <summary>
        /// Add throws on a repeated key, so each model type may appear only once here.
        /// </summary>
        public RequiredPropertiesDictionary()
        {
            Add(nameof(OrderLine), new[] { nameof(OrderLine.OrderSegmentId), nameof(OrderLine.Quantity) });
            Add(nameof(ActualTime), new[] { nameof(ActualTime.StartDateTime), nameof(ActualTime.EndDateTime) });
            Add(nameof(RepairItem), new[] { nameof(RepairItem.EquipmentId), nameof(RepairItem.OrderId) });
            Add(nameof(Equipment), new[] { nameof(Equipment.InventoryId), nameof(Equipment.SiteId) });
        }
    }
}
