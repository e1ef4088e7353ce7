/*
 * Extension methods that check an OrderLine's state and copy it. IsLocked reads the line's
 * OrderLineStatus to see whether it is completed; ArePropertiesValid starts from the shared
 * required-property list for OrderLine, adds the ids the line's LineType needs and then delegates
 * the check; Clone builds a new line through DependencyManager and copies its fields, plus a
 * further group only when the Vista setting is on. A private query lists the OrderLine field names
 * that FieldVisibilitySettings mark as required.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using static Common.Database.DM;
using Common.Helpers;
using Common.Models.Generated;

namespace Common.Extensions
{
    /// <summary>
    /// Extension Methods for <see cref="OrderLine"/>.
    /// </summary>
    public static class OrderLineExtensions
    {
        /// <summary>
        /// If the OrderLineStatus of this is completed.
        /// </summary>
        /// <param name="obj">The obj.</param>
        /// <returns></returns>
        public static async Task<bool> IsLocked(this OrderLine obj)
        {
            // Lines with a non-positive Id are reported as unlocked without any database lookup.
            if (obj.Id <= 0)
            {
                return false;
            }

            var status = await CDB.GetByIdAsync<OrderLineStatus>(obj.OrderLineStatusId);
            // A missing status or an IsCompleted that is false or null gives false; only an
            // explicit true locks the line.
            return status?.IsCompleted == true;
        }

        /// <summary>
        /// Checks if an orderlie is valid to sync.
        /// </summary>
        /// <param name="obj">The order line.</param>
        /// <returns></returns>
        public static bool ArePropertiesValid(this OrderLine obj)
        {
            // ToList makes a new list, so the per-type additions below never alter the
            // dictionary's shared entry for OrderLine.
            var requiredProperties = RequiredPropertiesDictionary.Instance[nameof(OrderLine)].ToList();

            // Any other LineType, including null, adds nothing and only the base list is checked.
            // Example: an "Inspection" line must also have valid InspectionId and
            // InspectionResultId.
            switch (obj.LineType)
            {
                case "Inventory":
                    requiredProperties.Add(nameof(obj.InventoryId));
                    break;

                case "Inspection":
                    requiredProperties.Add(nameof(obj.InspectionId));
                    requiredProperties.Add(nameof(obj.InspectionResultId));
                    break;

                case "ServiceTech":
                    requiredProperties.Add(nameof(obj.ServiceTechId));
                    break;

                case "Task":
                    requiredProperties.Add(nameof(obj.TaskId));
                    break;
            }

            // includeRequired is false, so only the requested properties are checked.
            return obj.AreAllRequestedRequiredPropertiesValid(false, requiredProperties.ToArray());
        }

        private static async Task<IEnumerable<string>> AreRequiredFVSPropertiesValid(OrderLine obj)
        {
            // Selects the field names of required, non-deleted FieldVisibilitySettings rows whose
            // EntityType is OrderLine.
            var sql = $"SELECT FieldName FROM {nameof(FieldVisibilitySettings)} WHERE {nameof(FieldVisibilitySettings.EntityType)} = '{nameof(OrderLine)}' AND {nameof(FieldVisibilitySettings.Required)} = 1 AND {nameof(FieldVisibilitySettings.IsDeleted)} = 0";

            return (await CDB.QueryAsync<FieldVisibilitySettings>(sql)).Select(x => x.FieldName);
        }

        /// <summary>
        /// Clones the specified order line.
        /// </summary>
        /// <param name="obj">The order line.</param>
        /// <returns></returns>
        /// <exception cref="System.NullReferenceException"></exception>
        public static OrderLine Clone(this OrderLine obj)
        {
            // A null source throws NullReferenceException explicitly instead of failing on the
            // first property read.
            if (obj == null)
            {
                throw new System.NullReferenceException();
            }

            // The copy starts from a newly created model, so its Id comes from CreateNew and is
            // never taken from the source.
            var newOrderLine = DependencyManager.GetModel<Models.Generated.OrderLine>(dm => dm.CreateNew<Models.Generated.OrderLine>(-1, true));

            newOrderLine.OrderSegmentId = obj.OrderSegmentId;
            newOrderLine.ServiceTechId = obj.ServiceTechId;
            newOrderLine.TaskId = obj.TaskId;
            newOrderLine.ResourceId = obj.ResourceId;
            newOrderLine.InventoryId = obj.InventoryId;
            newOrderLine.InspectionId = obj.InspectionId;
            newOrderLine.Description = obj.Description;
            newOrderLine.RepairItemId = obj.RepairItemId;
            newOrderLine.Quantity = obj.Quantity;
            newOrderLine.UnitPrice = obj.UnitPrice;
            newOrderLine.OriginalPrice = obj.OriginalPrice;
            newOrderLine.UnitCost = obj.UnitCost;
            newOrderLine.SourceWarehouseId = obj.SourceWarehouseId;
            newOrderLine.OrderLineStatusId = obj.OrderLineStatusId;
            newOrderLine.Notes = obj.Notes;
            newOrderLine.LineType = obj.LineType;
            newOrderLine.LineNumber = obj.LineNumber;
            newOrderLine.ItemNumber = obj.ItemNumber;
            newOrderLine.DiscountPercent = obj.DiscountPercent;
            newOrderLine.SuggestedPrice = obj.SuggestedPrice;
            newOrderLine.CoveredByWarranty = obj.CoveredByWarranty;
            newOrderLine.CoveredByContract = obj.CoveredByContract;
            newOrderLine.CompletedDateTime = obj.CompletedDateTime;
            newOrderLine.SerializedUserDefinedValues = obj.SerializedUserDefinedValues;
            newOrderLine.BasePrice = obj.BasePrice;
            newOrderLine.InspectionResultId = obj.InspectionResultId;

            // A fresh MobileId keeps the clone from sharing the source's identifier.
            newOrderLine.MobileId = System.Guid.NewGuid();
            newOrderLine.UserDefinedValuesFromServer = obj.UserDefinedValuesFromServer;

            // Vista-specific fields are copied only when this setting is on; otherwise they keep
            // whatever CreateNew gave them.
            if (SettingsAbstraction.Instance.IsVista)
            {
                newOrderLine.VistaSMCo = obj.VistaSMCo;
                newOrderLine.SMCostTypeId = obj.SMCostTypeId;
                newOrderLine.PromiseDate = obj.PromiseDate;
                newOrderLine.LaborClassId = obj.LaborClassId;
                newOrderLine.LaborCodeId = obj.LaborCodeId;
                newOrderLine.PayTypeId = obj.PayTypeId;
                newOrderLine.CraftId = obj.CraftId;
                newOrderLine.RevenueCodeId = obj.RevenueCodeId;
                newOrderLine.UnitOfMeasureId = obj.UnitOfMeasureId;
            }

            return newOrderLine;
        }
    }
}
