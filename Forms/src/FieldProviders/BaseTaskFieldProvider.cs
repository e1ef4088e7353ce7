/*
 * Builds the list of property cells for a task order line, with each cell gated by permissions.
 * Nothing is built unless the user can view tasks. Otherwise a cell session keyed by the order
 * line id is opened, fields are created in sort order with separate edit checks for general
 * fields, status, segment, repair item and pricing, and the session is reset before returning.
 * Pricing cells need the PRICING view right, and a read-only task type cell appears only when the
 * task's type is found.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.Generic;
using Common.Models.Generated;
using ViewModels;
using Forms.Providers;
using Common.Helpers;
using Common.Database;
using Forms.Extensions;
using Forms.ViewModels;
using Common;

namespace Forms.FieldProviders
{
    using Task= Common.Models.Generated.Task;
    public class BaseTaskFieldProvider : BaseOrderLineFieldProvider, ITaskFieldProvider
    {
        public virtual async Task<IEnumerable<IPropertyCellViewModel>> GetCellViewModels(
            OrderLine obj,
            int orderId,
            Task task,
            List<FieldVisibilitySettings> visibilitySettings,
            bool allowEditWithRights)
        {
            var retval = new List<IPropertyCellViewModel>();

            // Without the view right, an empty list is returned and no cell session is opened.
            if (!PermissionManager.Instance.HasRight<Task>(RightAction.View))
            {
                return retval;
            }

            // Paired with ResetPropertySession below, and the field creators run between the two
            // calls.
            CellProvider.Instance.InitalizeForPropertySession(obj.Id, nameof(OrderLine));

            // The New-state edit right counts only when obj.Id is negative, so Id -1 with just
            // that right can edit, while Id 5 cannot.
            bool hasRightToEditTask =
                allowEditWithRights &&
                (PermissionManager.Instance.HasRight<Task>(RightAction.Edit) ||
                    (PermissionManager.Instance.HasRight<Task>(RightAction.Edit, RightState.New) && obj.Id < 0));

            retval.Add(await CreateDescriptionField(visibilitySettings, 10, hasRightToEditTask, obj.Description, 1000));

            retval.Add(await CreateItemNumberField(visibilitySettings, 20, hasRightToEditTask, obj.ItemNumber));
            // Status, segment and repair item use their own edit checks instead of
            // hasRightToEditTask.
            retval.Add(await CreateStatusField<Task>(visibilitySettings, 25, CanEditOrderLineStatus<Task>(obj.Id, allowEditWithRights), obj.OrderLineStatusId));
            retval.Add(await CreateSegmentField(visibilitySettings, 30, CanEditOrderSegmentPicker<Task>(obj.Id, allowEditWithRights), orderId, obj.OrderSegmentId));
            retval.Add(await CreateRepairItemField<Task>(visibilitySettings, 40, CanEditRepairItemPicker<Task>(obj.Id, allowEditWithRights), orderId, obj.Id, obj.RepairItemId));
            retval.Add(await CreateQuantityField(visibilitySettings, 50, hasRightToEditTask, obj.Quantity));

            if (PermissionManager.Instance.HasRight<Task>(RightAction.View, "PRICING"))
            {
                // The same pattern as hasRightToEditTask, checked against the PRICING qualifier.
                bool hasRightToEditTaskUnitPriceCost = allowEditWithRights &&
                    (PermissionManager.Instance.HasRight<Task>(RightAction.Edit, "PRICING") ||
                    (PermissionManager.Instance.HasRight<Task>(RightAction.Edit, "PRICING", RightState.New) && obj.Id < 0));

                retval.Add(await CreateUnitPriceField(visibilitySettings, 51, hasRightToEditTaskUnitPriceCost, obj.UnitPrice));
                retval.Add(await CreateUnitCostField(visibilitySettings, 52, hasRightToEditTaskUnitPriceCost, obj.UnitCost));
            }

            retval.Add(await CreatePromiseDateField(visibilitySettings, 55, hasRightToEditTask, obj.PromiseDate, null, false));
            retval.Add(await CreateSMCostTypeField(visibilitySettings, 60, hasRightToEditTask, obj.SMCostTypeId, MobileApp.CurrentApp.CurrentTechVistaSMCo, string.Empty));

            // task may be null, and the null-conditional then passes a null id.
            var taskType = await DM.CDB.GetByIdAsync<TaskType>(task?.TaskTypeId);
            if (taskType != null)
            {
                // The label joins code and value, so CodeNumber "12" and Value "Inspect" show as
                // "12 - Inspect".
                retval.Add(CellBuilder.Build(60, () =>
                CellProvider.Instance.GetDisplayString(
                    nameof(Task.TaskTypeId),
                    String.Join(" - ", new List<string> { taskType.CodeNumber, taskType.Value }),
                    LLR.Instance.Task)));
            }

            retval.Add(await CreateNotesField(visibilitySettings, 70, hasRightToEditTask, obj.Notes, -1));

            CellProvider.Instance.ResetPropertySession();

            // Removes null entries left by field creators; the filter is lazy and runs over retval
            // when the result is enumerated.
            return retval.Where(x => x != null);
        }
    }
}
