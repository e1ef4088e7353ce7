/*
 * Builds the cells for an inspection order line and reacts when its status is changed.
 * GetCellViewModels loads the line statuses, the inspection result with its completing technician,
 * and the inspection if the line lacks one. It then adds the inspection, line and result fields,
 * and the pricing fields only under the pricing view right. The CellProvider property session is
 * switched to the Inspection or InspectionResult entity around each of their cells and then back
 * to the order line. The status and result are kept in fields, so the status-change handler sees
 * the values from the latest build and can ask for confirmation or undo the change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Common.Enums;
using Common.Helpers;
using Common.Models.Generated;
using Forms.Providers;
using Forms.ViewModels;

using Pelravel.Localization.Interfaces;
using ViewModels;
using ViewModels.Infos;
using Models = Common.Models.Generated;
using LLR = Common.Helpers.LLR;
using Common.Extensions;

using System.Runtime.CompilerServices;
using Common.Database;
namespace Forms.FieldProviders
{    
    
    public static class InspectionCellViewModels
    {
        /// <summary>
        /// Resolved once, when the static class is first used, through the Xamarin.Forms dependency
        /// service; every call is forwarded to this single instance.
        /// </summary>
        private static readonly IInspectionFieldProvider Provider =
           Xamarin.Forms.DependencyService.Get<IInspectionFieldProvider>();
        
        
        public static Task<IEnumerable<IPropertyCellViewModel>>
            InspectionLineCellViewModels(this OrderLine obj, int orderId, List<FieldVisibilitySettings> visibilitySettings,
                bool allowEditWithRights)
        {
            return Provider.GetCellViewModels(obj, orderId, visibilitySettings, allowEditWithRights);
        }
    }
    
    public class BaseInspectionFieldProvider : BaseOrderLineFieldProvider, IInspectionFieldProvider
    {
        /// <summary>
        /// Set by GetCellViewModels and changed again by the status handler, which needs it to put
        /// back the previous status when the user declines.
        /// </summary>
        private OrderLineStatus _currentStatus;
        /// <summary>
        /// Loaded in GetCellViewModels and read later by the status handler to see whether the
        /// inspection result has a completion time.
        /// </summary>
        private InspectionResult _inspectionResult;

        public virtual async Task<IEnumerable<IPropertyCellViewModel>> GetCellViewModels(OrderLine obj, int orderId,
            List<FieldVisibilitySettings> visibilitySettings, bool allowEditWithRights)
        {
            var retval = new List<IPropertyCellViewModel>();

            if (!PermissionManager.Instance.HasRight<Inspection>(RightAction.View, RightState.Any))
                return retval;
            CellProvider.Instance.InitalizeForPropertySession(obj.Id, nameof(OrderLine));

            var inspection = obj.Inspection;
            var lineStatuses = await GetLineStatuses<Inspection>();
            // The result is read by the line's InspectionResultId; its CompletedTech is then
            // filled in by a second lookup, because the tech cell below reads that object.
            _inspectionResult =
                await ((MobileSQLiteAsyncConnection) DM.CDB).GetByIdAsync<InspectionResult>(obj.InspectionResultId);
            if (_inspectionResult != null)
            {
                _inspectionResult.CompletedTech =
                    await ((MobileSQLiteAsyncConnection) DM.CDB).GetByIdAsync<ServiceTech>(_inspectionResult.CompletedTechId);
            }

            // The inspection is read from the database only when the line does not already carry
            // one.
            if (inspection == null)
            {
                inspection = await ((MobileSQLiteAsyncConnection) DM.CDB).GetByIdAsync<Inspection>(obj.InspectionId);
            }

            // Stays null when there are no statuses or none matches the line's status id, and the
            // status field then gets a null id.
            _currentStatus = lineStatuses?.FirstOrDefault(x => x.Id == obj.OrderLineStatusId);

            // Edits are possible only when the caller allows them; as in the other rights checks,
            // the New-state right applies only to lines whose Id is below zero.
            var hasRightToEditInspection = allowEditWithRights &&
                (PermissionManager.Instance.HasRight<Inspection>(RightAction.Edit, RightState.Any) ||
                 PermissionManager.Instance.HasRight<Inspection>(RightAction.Edit, RightState.New) && obj.Id < 0);

            // InspectionName
            if (inspection != null)
            {
                // The name cell belongs to the Inspection entity, so the session is moved to it
                // and moved back to the order line right after.
                CellProvider.Instance.InitalizeForPropertySession(inspection.Id, nameof(Inspection));
                var inspectionNameSettings = visibilitySettings.FirstOrDefault(x =>
                    x.EntityType == nameof(Inspection) && x.FieldName == nameof(Inspection.InspectionName));
                if (inspectionNameSettings.GetShowOnMobile(true))
                {
                    retval.Add(CellBuilder.Build(inspectionNameSettings,
                        () => CellProvider.Instance.GetDisplayString(nameof(Inspection.InspectionName),
                            inspection.InspectionName, null, null),
                        5, null, false, false, 50, true, hasRightToEditInspection));
                }
                CellProvider.Instance.InitalizeForPropertySession(obj.Id, nameof(OrderLine));
            }

            // The helper methods may return null for fields that are hidden, and those entries are
            // removed by the filter at the end.
            retval.Add(await CreateDescriptionField(visibilitySettings, 10, hasRightToEditInspection, obj.Description,
                null, LLR.Instance.MobileOrderLineInspectionDescriptionKey, true));
            retval.Add(await base.CreateItemNumberField(visibilitySettings, 20, hasRightToEditInspection, obj.ItemNumber,
                null, null, true));
            // The callback runs on the built status cell and hooks its ValueChanged event to the
            // confirmation handler below.
            retval.Add(await CreateStatusField<Inspection>(visibilitySettings, 25,
                CanEditOrderLineStatus<Inspection>(obj.Id, allowEditWithRights), _currentStatus?.Id,
                x => x.ValueChanged += StatusCellOnValueChanged, true));

            // CompletedDateTime
            var completedDateTimeSettings = visibilitySettings.FirstOrDefault(x =>
                x.EntityType == nameof(InspectionResult) && x.FieldName == nameof(InspectionResult.CompletedDateTime));
            if (completedDateTimeSettings.GetShowOnMobile(true))
            {
                // With no inspection result the session uses id 0; the date cell is always
                // read-only, whatever the edit rights.
                CellProvider.Instance.InitalizeForPropertySession(_inspectionResult?.Id ?? 0, nameof(InspectionResult));
                retval.Add(CellBuilder.Build(completedDateTimeSettings,
                    () => CellProvider.Instance.GetDateTime(nameof(InspectionResult.CompletedDateTime),
                        _inspectionResult?.CompletedDateTime, null, null),
                    26, null, false, false, 50, true, false));
                CellProvider.Instance.InitalizeForPropertySession(obj.Id, nameof(OrderLine));
            }

            // CompletedTech
            var completedTechSettings = visibilitySettings.FirstOrDefault(x =>
                x.EntityType == nameof(InspectionResult) && x.FieldName == nameof(InspectionResult.CompletedTechId));
            // For a tech with number 7 and name Tech the text is "7 - Tech"; with no result or no
            // tech it is an empty string.
            var completedTech = _inspectionResult?.CompletedTech != null
                ? _inspectionResult.CompletedTech.ServiceTechNumber.ToString() + " - " +
                  _inspectionResult.CompletedTech.ServiceTechName.ToString()
                : "";
            // Unlike the other fields here, this one is given false.
            if (completedTechSettings.GetShowOnMobile(false))
            {
                CellProvider.Instance.InitalizeForPropertySession(_inspectionResult?.Id ?? 0, nameof(InspectionResult));
                retval.Add(await CreateStringField<InspectionResult>(completedTechSettings, 28, false,
                    nameof(InspectionResult.CompletedTechId), completedTech, null, LLR.Instance.CompletedTech, null, null,
                    true));
                CellProvider.Instance.InitalizeForPropertySession(obj.Id, nameof(OrderLine));
            }

            retval.Add(await CreateSegmentField(visibilitySettings, 30,
                CanEditOrderSegmentPicker<Inspection>(obj.Id, allowEditWithRights), orderId, obj.OrderSegmentId, true));
            retval.Add(await CreateRepairItemField<OrderLine>(visibilitySettings, 40,
                CanEditRepairItemPicker<Inspection>(obj.Id, allowEditWithRights), orderId, obj.Id, obj.RepairItemId,
                null, true, false));
            retval.Add(await CreateSMCostTypeField(visibilitySettings, 45, hasRightToEditInspection, obj.SMCostTypeId,
                MobileApp.CurrentApp.CurrentTechVistaSMCo, string.Empty));

            // Unit price and cost are only added under the separate PRICING right, which also has
            // its own edit check.
            if (PermissionManager.Instance.HasRight<Inspection>(RightAction.View, "PRICING", RightState.Any))
            {
                var hasRightToEditInspectionUnitPriceCost = allowEditWithRights &&
                    (PermissionManager.Instance.HasRight<Inspection>(RightAction.Edit, "PRICING", RightState.Any) ||
                    PermissionManager.Instance.HasRight<Inspection>(RightAction.Edit, "PRICING", RightState.New) &&
                    obj.Id < 0);
                retval.Add(await base.CreateUnitPriceField(visibilitySettings, 50, hasRightToEditInspectionUnitPriceCost,
                    obj.UnitPrice, null, true));
                retval.Add(await base.CreateUnitCostField(visibilitySettings, 60, hasRightToEditInspectionUnitPriceCost,
                    obj.UnitCost, null, true));
            }

            retval.Add(await base.CreateNotesField(visibilitySettings, 70, hasRightToEditInspection, obj.Notes, -1, null,
                true));

            // Drops the null entries that the field helpers return.
            return retval.Where(x => x != null);
        }

        private void StatusCellOnValueChanged(object sender, EventArgs eventArgs)
        {
            // Event handlers cannot be awaited, so the async handler is started through
            // AsyncHelper with the sender passed on.
            AsyncHelper.RunAsync<object>(StatusCellOnValueChangedAsync, sender);
        }

        private async Task StatusCellOnValueChangedAsync(object sender)
        {
            var picker = sender as EntityPickerViewModel<OrderLineStatus>;
            var previousStatus = _currentStatus;
            // If the sender is not a status picker, the current status becomes null and the check
            // below is skipped.
            _currentStatus = picker?.Items[picker.SelectedIndex];
            // Asks only when the inspection result has no completion time and the chosen status is
            // a completed one.
            if (picker != null && _currentStatus.IsCompleted == true && _inspectionResult?.CompletedDateTime == null)
            {
                var confirmed = await FormsDialoger.Instance
                    .DisplayAlert(LLR.Instance.MobileInspectionNotComplete,
                        LLR.Instance.MobileCompleteOrderLineWithoutFinishingInspection,
                        LLR.Instance.Yes, LLR.Instance.No);
                if (!confirmed)
                {
                    // On No, both the stored status and the picker selection are put back to the
                    // status held before the change.
                    _currentStatus = previousStatus;
                    picker.SelectedIndex = picker.Items.IndexOf(_currentStatus);
                }
            }
        }
    }
}
