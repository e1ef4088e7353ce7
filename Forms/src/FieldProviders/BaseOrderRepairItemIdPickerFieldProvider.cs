/*
 * Builds the repair-item field for an order-related entity form. The field is either an editable
 * equipment picker or a read-only display cell. Visibility comes from the caller's field
 * visibility settings and the user's rights. Edit rights from CanEditRepairItemPicker are passed
 * in and also limited by the settings' editable flag. CreateRepairItemField looks up the equipment
 * behind the current repair item, loads either picker candidates or that single equipment row, and
 * hands the result to CellBuilder. Subclasses supply only the label text.
 */
using Common.Database;
using Common.Extensions;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;
using Forms.Helpers;
using Forms.Providers;
using Forms.ViewModels;
using Pelravel.MobileServices.Abstractions;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using ViewModels;
using Pelravel.Localization;
using Pelravel.Localization.Interfaces;

namespace Forms.FieldProviders
{
    public abstract class BaseOrderRepairItemIdPickerFieldProvider : BaseEntityFieldProvider
    {
        #region Properties

        #endregion Properties

        #region Constructors

        #endregion Constructors

        #region Methods

        #region Protected Methods

        /// <summary>
        /// Label text used both as the picker title and as the read-only display label.
        /// </summary>
        protected abstract string GetRepairItemPickerString();

        /// <summary>
        /// Returns null when no settings are given; otherwise picks the first entry whose
        /// EntityType equals TModel's class name and whose FieldName is "RepairItemId".
        /// </summary>
        protected FieldVisibilitySettings GetRepairItemFVS<TModel>(System.Collections.Generic.IEnumerable<FieldVisibilitySettings> visibilitySettings) where TModel : class, ISQLiteModel
        {
            if (visibilitySettings == null)
            {
                return null;
            }
            return visibilitySettings.FirstOrDefault(x => x.EntityType == typeof(TModel).Name && x.FieldName == "RepairItemId");
        }

        /// <summary>
        /// Editing needs preEditConditional plus either the broad Edit right on "REPAIR_ITEM", or
        /// the New-only right when orderLineId is negative. For example, with only the New right,
        /// orderLineId -1 is editable and 5 is not.
        /// </summary>
        protected bool CanEditRepairItemPicker<TModel>(int orderLineId, bool preEditConditional = true) where TModel : class, ISQLiteModel
        {
            return preEditConditional && (PermissionManager.Instance.HasRight<TModel>(RightAction.Edit, "REPAIR_ITEM", RightState.InProgress | RightState.New | RightState.Any) ||
               (PermissionManager.Instance.HasRight<TModel>(RightAction.Edit, "REPAIR_ITEM", RightState.New) && orderLineId < 0));
        }

        /// <summary>
        /// Resolves the matching visibility entry from the list and delegates to the overload
        /// below.
        /// </summary>
        protected Task<IPropertyCellViewModel> CreateRepairItemField<TModel>(System.Collections.Generic.IEnumerable<FieldVisibilitySettings> visibilitySettings, int sortOrder, bool hasRightToEdit, int orderId, int parentReferenceId, int? repairItemId, Action<IPropertyCellViewModel> initalizeFunction = null, bool defaultFVSShow = true, bool forSegment = false) where TModel : class, ISQLiteModel
        {
            return CreateRepairItemField<TModel>(GetRepairItemFVS<TModel>(visibilitySettings), sortOrder, hasRightToEdit, orderId, parentReferenceId, repairItemId, initalizeFunction, defaultFVSShow, forSegment);
        }

        protected async Task<IPropertyCellViewModel> CreateRepairItemField<TModel>(FieldVisibilitySettings repairItemFVS, int sortOrder, bool hasRightToEdit, int orderId, int parentReferenceId, int? repairItemId, Action<IPropertyCellViewModel> initalizeFunction = null, bool defaultFVSShow = true, bool forSegment = false) where TModel : class, ISQLiteModel
        {
            // Because && binds tighter than ||, the active-only filter applies when the Vista
            // setting and forSegment are both true, or whenever inactive equipment is hidden.
            string GetRepairItemPickerItemsResult()
            {
                if (SettingsAbstraction.Instance.IsVista && forSegment || !SettingsAbstraction.Instance.ShowInactiveEquipment)
                {
                    return " AND IsActive = 1";
                }
                return string.Empty;
            }

            // Without the View right on RepairItem, or when the settings hide the field on mobile,
            // no cell is built and null is returned.
            if (PermissionManager.Instance.HasRight<RepairItem>(RightAction.View, RightState.InProgress | RightState.New | RightState.Any) && repairItemFVS.GetShowOnMobile(defaultFVSShow))
            {
                var additionalWhereForVm = GetRepairItemPickerItemsResult();
                int? equipmentId = null;
                var equipmentItems = Enumerable.Empty<Equipment>();
                // The configured display columns are joined with commas; if none are configured,
                // "*" selects every column.
                var userSelectedItems = SettingsAbstraction.Instance?.RepairItemPickerDisplayItems?.Any() == true ? string.Join(",", SettingsAbstraction.Instance.RepairItemPickerDisplayItems) : "*";
                var nonExistingColumns = string.Empty;
                if (userSelectedItems != "*") // Check for non-existing columns only if the user has explicitly selected fields
                {
                    // Element 0 holds the columns that remain usable and element 1 the names that
                    // were removed, which feed the warning below.
                    var filterResult = await EquipmentRepairItemHelper.Instance.FilterNonExistingColumnsAsync(userSelectedItems);
                    userSelectedItems = filterResult[0];
                    nonExistingColumns = filterResult[1];
                }
                
                // Editing needs both the caller's right and the settings' editable flag.
                hasRightToEdit = hasRightToEdit && repairItemFVS.GetEditableOnMobile();
                if (repairItemId.HasValue)
                {
                    // Only the EquipmentId column is read; equipmentId stays null if the repair
                    // item is not found.
                    var repairItem = await DM.CDB.FindWithQueryAsync<RepairItem>($"SELECT {nameof(RepairItem.EquipmentId)} FROM `{nameof(RepairItem)}` WHERE {nameof(RepairItem.Id)} = {repairItemId}");
                    equipmentId = repairItem?.EquipmentId;
                }

                // In the editable path, candidates are scoped by the order's site, the order, the
                // current equipment and the optional active-only filter.
                if (hasRightToEdit)
                {
                    var siteId = (await DM.CDB.FindWithQueryAsync<Order>($"SELECT {nameof(Order.SiteId)} FROM `{nameof(Order)}` WHERE {nameof(Call.Id)} = {orderId}"))?.SiteId;
                    equipmentItems = await DM.CDB.GetRepairItemsForPicker(siteId, orderId, equipmentId, additionalWhereForVm);
                }
                else if (equipmentId.HasValue)
                {
                    // The missing-column warning is shown only in the read-only path, marshalled
                    // to the main thread for the dialog.
                    if(!string.IsNullOrEmpty(nonExistingColumns))
                    {
                        MainThread.BeginInvokeOnMainThread(() =>
                        {
                            ((IDialoger)FormsDialoger.Instance).DisplayAlert(((ICommonLocalization)LLR.Instance).Warning, string.Format(LLR.Instance.RepairItemPickerDisplayItemsErrorMessage, nonExistingColumns), ((IOSSettingsLocalization)LLR.Instance).Close);
                        });
                    }

                    // The read-only path loads just the current equipment, using the filtered
                    // display columns.
                    equipmentItems = await DM.CDB.QueryAsync<Equipment>($"SELECT {userSelectedItems} FROM {nameof(Equipment)} WHERE {nameof(Equipment.Id)} = {equipmentId}");

                    // Equipment rows with no SerialNumberId are skipped; the others get a
                    // SerialNumber loaded with only Id and Serial.
                    foreach (var e in equipmentItems)
                    {
                        if (e.SerialNumberId is null)
                        {
                            continue;
                        }

                        e.SerialNumber = await DM.CDB.FindWithQueryAsync<SerialNumber>($"SELECT {nameof(Common.Models.ModelEntity.Id)}, {nameof(SerialNumber.Serial)} FROM {nameof(SerialNumber)} WHERE {nameof(Common.Models.ModelEntity.Id)} = {e.SerialNumberId}");
                    }
                }

                // The final lambda passed to the picker is true when a repair item is set but its
                // equipment is absent from the candidate list. The read-only cell shows the
                // display string of the first loaded equipment.
                return hasRightToEdit ? CellBuilder.Build(repairItemFVS, () => RepairItemPickerCellViewModel<Equipment>.CreateNew(parentReferenceId, GetRepairItemPickerString(), typeof(TModel).Name, equipmentId, repairItemId, equipmentItems, true, null, () => repairItemId.HasValue && !equipmentItems.Any(e => e.Id == equipmentId)), sortOrder) :
                                                        CellBuilder.Build(repairItemFVS, () => CellProvider.Instance.GetDisplayString(GetRepairItemPickerString(), DisplayStringHelper.Instance.GetDisplayString(equipmentItems.FirstOrDefault())), sortOrder);
            }
            return null;
        }

        #endregion Protected Methods

        #region Private Methods

        #endregion Private Methods

        #endregion Methods
    }
}
