/*
 * Builds the list of property cells shown for an order segment task, and exposes it as an
 * extension method on the task. The static extension resolves the platform's
 * IOrderSegmentTaskFieldProvider through DependencyService and forwards to it.
 * BaseOrderSegmentTaskFieldProvider checks rights, loads the task's segment and creates one cell
 * per field inside a CellProvider property session. The session is opened before any cell is made
 * and reset before the list is returned. Fields that are hidden or not viewable come back as null
 * and are filtered out.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Common.Database;
using Common.Enums;
using Common.Extensions;
using Common.Helpers;
using Common.Models.Generated;
using Forms.Helpers;
using Forms.Providers;
using Forms.ViewModels;
using ViewModels;
using Xamarin.Forms;

namespace Forms.FieldProviders
{
    public static class OrderSegmentTaskCellViewModels
    {
        /// <summary>
        /// Resolved once, when the class is first used, and shared by every later call.
        /// </summary>
        private static readonly IOrderSegmentTaskFieldProvider Provider = DependencyService.Get<IOrderSegmentTaskFieldProvider>();

        public static Task<IEnumerable<IPropertyCellViewModel>> SegmentTaskCellViewModels(this OrderSegmentTask segmentTask, List<FieldVisibilitySettings> visibilitySettings, bool statusAllowsEditing)
        {
            return Provider.GetCellViewModels(segmentTask, visibilitySettings, statusAllowsEditing);
        }
    }
    public class BaseOrderSegmentTaskFieldProvider : BaseOrderRepairItemIdPickerFieldProvider, IOrderSegmentTaskFieldProvider
    {
        public virtual async Task<IEnumerable<IPropertyCellViewModel>> GetCellViewModels(OrderSegmentTask segmentTask, List<FieldVisibilitySettings> visibilitySettings, bool statusAllowsEditing)
        {
            List<IPropertyCellViewModel> retVal = new List<IPropertyCellViewModel>();

            // Without the view right the caller gets an empty list, not null, and no session is
            // opened.
            if (!PermissionManager.Instance.HasRight<OrderSegmentTask>(RightAction.View, RightState.Any))
            {
                return retVal;
            }


            // Uses the loaded navigation property when present and otherwise queries by id. The
            // segment's OrderId must have a value, because .Value is read below.
            var segment = segmentTask.OrderSegment ?? await DM.CDB.GetByIdAsync<OrderSegment>(segmentTask.OrderSegmentId);

            // A negative Id is treated as an unsaved task. For example, with statusAllowsEditing
            // true and only the New edit right, a task with Id -1 is editable and one with Id 5 is
            // read-only. If statusAllowsEditing is false, nothing is editable whatever the rights.
            bool hasRightToEdit = statusAllowsEditing &&
                (
                   PermissionManager.Instance.HasRight<OrderSegmentTask>(RightAction.Edit, RightState.Any)
                   ||
                   (
                      PermissionManager.Instance.HasRight<OrderSegmentTask>(RightAction.Edit, RightState.New)
                      &&
                      segmentTask.Id < 0
                   )
                );

            CellProvider.Instance.InitalizeForPropertySession(segmentTask.Id, "OrderSegmentTask");

            // Segment, repair item and description are always passed false for editing. Only
            // IsCompleted and Notes follow hasRightToEdit.
            retVal.Add(await CreateSegmentField(GetOSTaskFVS(visibilitySettings, "OrderSegmentId"), 10, false, segment.OrderId.Value, segment));
            retVal.Add(await this.CreateRepairItemField<OrderSegmentTask>(visibilitySettings, 20, false, segment.OrderId.Value, segmentTask.Id, segmentTask.RepairItemId));

            retVal.Add(await this.CreateStringField<OrderSegmentTask>(GetOSTaskFVS(visibilitySettings, "Description"), 30, false, nameof(OrderSegmentTask.Description), segmentTask.Description));
            // A null IsCompleted is shown as false.
            retVal.Add(await this.CreateBoolField<OrderSegmentTask>(GetOSTaskFVS(visibilitySettings, "IsCompleted"), 40, hasRightToEdit, nameof(OrderSegmentTask.IsCompleted), segmentTask.IsCompleted ?? false));
            retVal.Add(await this.CreateStringField<OrderSegmentTask>(GetOSTaskFVS(visibilitySettings, "Notes"), 50, hasRightToEdit, nameof(OrderSegmentTask.Notes), segmentTask.Notes));


            CellProvider.Instance.ResetPropertySession();

            // Creators return null for fields that are hidden or lack rights, so those are dropped
            // here.
            return retVal.Where(x => x != null);
        }

        protected FieldVisibilitySettings GetOSTaskFVS(IEnumerable<FieldVisibilitySettings> visibilitySettings, string fieldName)
        {
            // Returns null when no setting matches this entity type and field name.
            return visibilitySettings.FirstOrDefault(x => x.EntityType == nameof(OrderSegmentTask) && x.FieldName == fieldName);
        }

        protected async Task<IPropertyCellViewModel> CreateSegmentField(
            FieldVisibilitySettings segmentFVS,
            int sortOrder
            , bool hasRightToEdit
            , int orderId
            , OrderSegment segment
            , bool defaultFVSShow = true
        )
        {
            // Gives null when the OrderSegment view right is missing or the settings hide the
            // field. defaultFVSShow is passed to GetShowOnMobile.
            if (!PermissionManager.Instance.HasRight<OrderSegment>(RightAction.View, RightState.Any) || !segmentFVS.GetShowOnMobile(defaultFVSShow))
                return null;

            if (hasRightToEdit && segmentFVS.GetEditableOnMobile(true))
            {
                // Offers the order's open segments. The missing-data check flags the picker when
                // the current segment is not among them.
                var segments = await DM.CDB.GetOpenOrderSegments(orderId, segment.Id);

                return CellBuilder.Build(
                                segmentFVS,
                                () => CellProvider.Instance.GetPicker(nameof(OrderSegmentTask.OrderSegmentId), segment.Id, segments,
                                                                        key: Common.Helpers.LLR.Instance.SegmentNumber,
                                                                        isMissingDataCheck: () => !segments.Any(s => s.Id == segment.Id)));
            }

            // Read-only path: shows the segment's display string at the given sort order.
            return CellBuilder.Build(
                segmentFVS,
                () => CellProvider.Instance.GetDisplayString(nameof(OrderSegmentTask.OrderSegmentId),
                                                            DisplayStringHelper.Instance.GetDisplayString(segment)),
                sortOrder);
        }

        /// <summary>
        /// Tells the repair item picker logic in the base class which property it edits.
        /// </summary>
        protected override string GetRepairItemPickerString() => nameof(OrderSegmentTask.RepairItemId);
    }
}
