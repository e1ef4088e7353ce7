/*
 * Builds the list of property cell view models that a form shows for one punch clock. It returns
 * nothing without the view right, then opens a property session keyed on the clock's id, adds
 * cells in sort-order steps, and resets the session once every cell is built. Edit rights are
 * worked out once and passed to each cell, and several cells depend on whether the timer has
 * stopped or on the ERP variant (IsVista). Finally, cells of the PunchClock entity are set not to
 * patch, and null entries are dropped.
 */
using Common.Database;
using Common.Extensions;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;
using Forms.Providers;
using Forms.ViewModels;
using Newtonsoft.Json;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using ViewModels;

namespace Forms.FieldProviders
{
  /// <summary>
  /// Shared base for punch clock field providers; it builds on the order-line provider's segment,
  /// repair item, pay type and cost type field helpers.
  /// </summary>
  public class BasePunchClockFieldProvider : BaseOrderLineFieldProvider, IPunchClockFieldProvider
    {
        /// <summary>
        /// The numbers passed to each cell builder (10, 20, 30, 35, 36, 40, 50, 52, 53, 55, 56, 60)
        /// are sort orders, so new cells must pick a free slot between them.
        /// </summary>
        public virtual async Task<IEnumerable<IPropertyCellViewModel>> GetCellViewModels(PunchClock pc, Order order, List<FieldVisibilitySettings> visibilitySettings, bool allowEditWithRights)
        {
            var vistaCompanyFinder = DependencyManager.GetService<IVistaCompanyFinder>();
            // Read once here and reused for the labour code filter, the pay type field and the
            // cost type field.
            byte? vistaSMCo = SettingsAbstraction.Instance.IsVista ? vistaCompanyFinder.GetSMCo() : (byte?)null;
            var retval = new List<IPropertyCellViewModel>();

            // Returns before the property session is opened, so this path needs no
            // ResetPropertySession call.
            if (!PermissionManager.Instance.HasRight<PunchClock>(RightAction.View))
            {
                return retval;
            }

            // Every CellProvider call below runs inside this session, which stays open until the
            // reset near the end of the method.
            CellProvider.Instance.InitalizeForPropertySession(pc.Id, nameof(PunchClock));

            // Editing needs allowEditWithRights plus either the full Edit right or the New-state
            // Edit right while the timer still runs. For example, a user with only the New-state
            // right can edit a running clock but not a stopped one.
            var hasRightToEditPunchClock = allowEditWithRights && (PermissionManager.Instance.HasRight<PunchClock>(RightAction.Edit) || (PermissionManager.Instance.HasRight<PunchClock>(RightAction.Edit, RightState.New) && !pc.TimerStopped));

            var fvs = visibilitySettings.FirstOrDefault(x => x.EntityType == nameof(PunchClock) && x.FieldName == nameof(PunchClock.Description));
            if (fvs.GetShowOnMobile() == true)
            {
                retval.Add(CellBuilder.Build(fvs, () => CellProvider.Instance.GetString(nameof(PunchClock.Description), pc.Description), 10, null, true, false, 50, true, hasRightToEditPunchClock));
            }

            retval.Add(await CreateSegmentField(visibilitySettings, 20, hasRightToEditPunchClock, pc.OrderId, pc.OrderSegmentId, true));

            retval.Add(await CreateRepairItemField<PunchClock>(visibilitySettings, 30, hasRightToEditPunchClock, pc.OrderId, pc.Id, pc.RepairItemId, null, true, false));

            // The labour type picker is offered only while the timer is running; once the clock
            // has stopped it is left out entirely.
            if (!pc.TimerStopped)
            {
                var laborTypeFVS = visibilitySettings.FirstOrDefault(x => x.EntityType == nameof(ActualTime) && x.FieldName == nameof(ActualTime.LaborTypeId));
                if (laborTypeFVS.GetShowOnMobile())
                {
                    var laborTypes = await DM.CDB.QueryAsync<LaborType>($"SELECT * FROM {nameof(LaborType)} WHERE IsDeleted = 0");
                    // The last picker argument is true when a labour type id is saved but missing
                    // from the non-deleted types loaded above.
                    retval.Add(CellBuilder.Build(
                    laborTypeFVS,
                    () => CellProvider.Instance.GetPicker(
                        nameof(PunchClock.LaborTypeId),
                        pc.LaborTypeId,
                        laborTypes,
                        false,
                        false,
                        true,
                        LLR.Instance.LaborType,
                        null,
                    () => pc.LaborTypeId.HasValue && !laborTypes.Any(lt => lt.Id == pc.LaborTypeId)),
                    35,
                    null,
                    true,
                    false,
                    50,
                    true,
                    hasRightToEditPunchClock));
                }
            }

            var laborCodeFVS = visibilitySettings.FirstOrDefault(x => x.EntityType == nameof(ActualTime) && x.FieldName == nameof(ActualTime.LaborCodeId));
            if (laborCodeFVS.GetShowOnMobile())
            {
                // For the ERP variant the codes are limited to the current company. A null company
                // number is compared against NULL and matches no codes.
                var extraWhere = SettingsAbstraction.Instance.IsVista ? $" AND {nameof(LaborCode.VistaSMCo)} = {vistaSMCo?.ToString() ?? "NULL"}" : string.Empty;
                var laborCodes = await DM.CDB.QueryAsync<LaborCode>($"SELECT * FROM {nameof(LaborCode)} WHERE IsDeleted = 0" + extraWhere);
                retval.Add(CellBuilder.Build(
                    laborCodeFVS,
                    () => CellProvider.Instance.GetPicker(
                        nameof(PunchClock.LaborCodeId),
                        pc.LaborCodeId,
                        laborCodes,
                        true,
                        false,
                        false,
                        LLR.Instance.LaborCode,
                        null,
                        () => pc.LaborCodeId.HasValue && !laborCodes.Any(lc => lc.Id == pc.LaborCodeId)),
                    36,
                    null,
                    true,
                    false,
                    50,
                    true,
                    hasRightToEditPunchClock));
            }

            // Passed to both time cells below.
            var interval = SettingsAbstraction.Instance.MobilePunchClockRoundingInterval;

            // A separate ACTUAL_TIME right that also gates the start and end times, beyond the
            // general punch clock edit right.
            var hasRightToEditAT = PermissionManager.Instance.HasRight<PunchClock>(RightAction.Edit, "ACTUAL_TIME");

            // The start and end time cells do not look up a stored visibility setting; they share
            // this one, built in place.
            var actualTimeFVS = new FieldVisibilitySettings { EntityType = nameof(PunchClock), EditableOnMobile = true, Required = false };

            // The last argument is TimerStopped, where other cells pass an edit right, so the
            // times open for editing only after the clock stops, and the check below can still
            // lock them.
            var cell1 = CellBuilder.Build(actualTimeFVS, () => CellProvider.Instance.GetDateTimeWithInterval(nameof(PunchClock.StartedTime), pc.StartedTime, LLR.Instance.MobilePunchClockStartedTime, interval, false), 40, null, false, false, 50, true, pc.TimerStopped);
            var cell2 = CellBuilder.Build(actualTimeFVS, () => CellProvider.Instance.GetDateTimeWithInterval(nameof(PunchClock.EndedTime), pc.EndedTime, LLR.Instance.MobilePunchClockEndedTime, interval, false), 50, null, false, false, 50, true, pc.TimerStopped);

            // Both rights are needed, so a user lacking either one sees the times read-only even
            // on a stopped clock.
            if (!hasRightToEditPunchClock || !hasRightToEditAT)
            {
                cell1.IsEditable = false;
                cell2.IsEditable = false;
            }

            retval.Add(cell1);
            retval.Add(cell2);

            retval.Add(await CreatePayTypeField(visibilitySettings, 52, hasRightToEditPunchClock, pc.PayTypeId, vistaSMCo));

            retval.Add(await CreateSMCostTypeField(visibilitySettings, 53, hasRightToEditPunchClock, pc.SMCostTypeId, vistaSMCo, "L"));

            // Craft and labour class cells exist only on the ERP variant and only with the view
            // right on CRAFT_AND_LABOR_CLASS.
            if (SettingsAbstraction.Instance.IsVista && PermissionManager.Instance.HasRight<PunchClock>(RightAction.View, "CRAFT_AND_LABOR_CLASS"))
            {
                var hasRightToEditCraftAndLaborClass = allowEditWithRights && (PermissionManager.Instance.HasRight<PunchClock>(RightAction.Edit, "CRAFT_AND_LABOR_CLASS") || (PermissionManager.Instance.HasRight<PunchClock>(RightAction.Edit, "CRAFT_AND_LABOR_CLASS", RightState.New) && !pc.TimerStopped));
                var craftFVS = GetCraftIdFVS(visibilitySettings);
                // This check box shares craftFVS and sort order 55 with the craft picker built
                // below.
                var cell = CellBuilder.Build(
                    craftFVS,
                    () => CellProvider.Instance.GetBool(nameof(PunchClock.UseServiceTechDefaultCraftClass), pc.UseServiceTechDefaultCraftClass),
                    55,
                    null,
                    true,
                    false,
                    50,
                    true,
                    hasRightToEditCraftAndLaborClass);
                cell.AllowFVSEditing = false;
                retval.Add(cell);

                var pcCrafts = await DM.CDB.GetCraftsForPunchClock();
                // Cast to the concrete picker type so that its selected Craft can be read when the
                // labour classes are loaded. The picker stays locked while the technician's
                // default craft class is used.
                var craftCell = (EntityPickerViewModel<Craft>)CellBuilder.Build(
                    craftFVS,
                    () => CellProvider.Instance.GetPicker(
                        nameof(PunchClock.CraftId),
                        pc.CraftId,
                        pcCrafts,
                        true,
                        false,
                        false,
                        LLR.Instance.Craft,
                        null,
                        () => pc.CraftId.HasValue && !pcCrafts.Any(c => c.Id == pc.CraftId)),
                    55,
                    null,
                    true,
                    false,
                    50,
                    true,
                    !pc.UseServiceTechDefaultCraftClass.GetValueOrDefault() && hasRightToEditCraftAndLaborClass);
                craftCell.AllowEditableToChange = false;
                craftCell.AllowShowOnMobileToChange = false;
                retval.Add(craftCell);

                // Read once at build time: the labour classes are filtered by this craft's
                // CodeNumber, or by null when no craft is selected.
                var craftId = craftCell.Value?.Id;
                var pcLaborClasses = await DM.CDB.GetLaborClassesForPunchClock(craftId.HasValue ? craftCell.Value.CodeNumber : null);
                var laborClassFVS = GetLaborClassIdFVS(visibilitySettings);
                var laborClassCell = CellBuilder.Build(
                    laborClassFVS,
                    () => CellProvider.Instance.GetPicker(
                        nameof(PunchClock.LaborClassId),
                        pc.LaborClassId,
                        pcLaborClasses,
                        false,
                        false,
                        false,
                        LLR.Instance.LaborClass,
                        null,
                        () => pc.LaborClassId.HasValue && !pcLaborClasses.Any(lc => lc.Id == pc.LaborClassId)),
                    56,
                    null,
                    true,
                    false,
                    50,
                    true,
                    !pc.UseServiceTechDefaultCraftClass.GetValueOrDefault() && hasRightToEditCraftAndLaborClass);
                laborClassCell.AllowEditableToChange = false;
                laborClassCell.AllowShowOnMobileToChange = false;
                retval.Add(laborClassCell);
            }

            // A stopped clock outside the ERP variant shows its comments as a display string; in
            // every other case, comments are an editable string cell.
            if (pc.TimerStopped && !SettingsAbstraction.Instance.IsVista)
            {
                retval.Add(CellBuilder.Build(
                    60,
                    () => CellProvider.Instance.GetDisplayString(null, pc.Comments, LLR.Instance.CommentsKey),
                    false,
                    hasRightToEditPunchClock,
                    -1));
            }
            else
            {
                retval.Add(CellBuilder.Build(
                    60,
                    () => CellProvider.Instance.GetString(nameof(PunchClock.Comments), pc.Comments),
                    false,
                    hasRightToEditPunchClock,
                    -1));
            }

            // Must follow the last cell build, since the cells above are created inside the open
            // session.
            CellProvider.Instance.ResetPropertySession();

            // A punch clock is the device's own (the web API keeps none; it goes up as labour when
            // it stops): its cells save their values here and patch nothing.
            foreach (var cell in retval.Where(x => x?.EntityType == nameof(PunchClock)))
            {
                ((global::ViewModels.Infos.IPropertyCellInfo)cell.GetPropertyInfo()).AutoPatch = false;
            }

            // Null cells are removed here; the AutoPatch loop above skips them through x?.
            return retval.Where(x => x != null);
        }
        /// <summary>
        /// Supplies the field name that the base repair item picker uses for punch clocks.
        /// </summary>
        protected override string GetRepairItemPickerString()
        {
            return "RepairItemId";
        }
    }
}
