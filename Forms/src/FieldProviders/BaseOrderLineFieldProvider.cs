/*
 * Builds the mobile form cells for the fields of an order line, such as status, segment, item
 * number, text, date, price, cost, quantity, pay type and SM cost type, and looks up the
 * visibility settings that control each cell. Most fields come in overload pairs. One overload
 * takes the whole settings sequence and finds the OrderLine entry for that field. The other takes
 * that entry and does the work, often by handing off to the generic string, date or double
 * builders. Picker fields load their choices from the local database first, then call
 * CellBuilder.Build with a factory. The factory makes either an editable picker or a read-only
 * display string.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;

using SQLite;

using Common.Models;
using Common.Models.Generated;
using Common.Helpers;
using Common.Database;
using Common.Extensions;

using ViewModels;
using Forms.ViewModels;
using Forms.Providers;
using Forms.Helpers;

namespace Forms.FieldProviders
{
    /// <summary>
    /// Shared by order line providers. It adds the status and segment lookups and the permission
    /// checks to the repair item picker behaviour it inherits, so subclasses only pick fields, sort
    /// orders and values.
    /// </summary>
    public abstract class BaseOrderLineFieldProvider : BaseOrderRepairItemIdPickerFieldProvider
    {
        /// <summary>
        /// The {0} placeholder sits inside single quotes, so callers must double any quote in the
        /// line type first, as GetLineStatuses does. Deleted statuses are left out, so a line whose
        /// status was later deleted will not find it in the loaded list.
        /// </summary>
        protected string _orderLineStatusQuery = "SELECT * FROM OrderLineStatus WHERE IsDeleted = 0 AND LineType = '{0}'";

        /// <summary>
        /// Gives the inherited repair item picker the OrderLine property name, so the picker is
        /// keyed as RepairItemId.
        /// </summary>
        protected override string GetRepairItemPickerString()
        {
            return nameof(OrderLine.RepairItemId);
        }

        /// <summary>
        /// Doubling quotes keeps a value like Labor'Line inside the literal as 'Labor''Line'. A
        /// null lineType is formatted as an empty string, so the query asks for LineType = '' and
        /// does not fail.
        /// </summary>
        protected Task<List<OrderLineStatus>> GetLineStatuses(string lineType)
        {
            return DM.CDB.QueryAsync<OrderLineStatus>(string.Format(_orderLineStatusQuery, lineType?.Replace("'", "''")));
        }
        /// <summary>
        /// Uses the model's simple class name as the line type, so the type's name must equal the
        /// LineType values stored in OrderLineStatus.
        /// </summary>
        protected Task<List<OrderLineStatus>> GetLineStatuses<T>() where T : class, ISQLiteModel
        {
            return GetLineStatuses(typeof(T).Name);
        }

        /// <summary>
        /// Same query as the async overload, but it runs synchronously on the connection the caller
        /// supplies instead of DM.CDB.
        /// </summary>
        protected List<OrderLineStatus> GetLineStatuses(SQLiteConnection c, string lineType)
        {
            return c.Query<OrderLineStatus>(string.Format(_orderLineStatusQuery, lineType?.Replace("'", "''")));
        }
        protected List<OrderLineStatus> GetLineStatuses<T>(SQLiteConnection c) where T : class, ISQLiteModel
        {
            return GetLineStatuses(c, typeof(T).Name);
        }

        /// <summary>
        /// Each FVS lookup returns the first settings entry for OrderLine with the given field
        /// name, or null when the sequence is null or has no match. Later duplicates are ignored.
        /// </summary>
        protected FieldVisibilitySettings GetStatusFVS(IEnumerable<FieldVisibilitySettings> visibilitySettings)
        {
            return visibilitySettings?.FirstOrDefault(x => x.EntityType == nameof(OrderLine) && x.FieldName == "OrderLineStatusId");
        }

        protected FieldVisibilitySettings GetSegmentFVS(IEnumerable<FieldVisibilitySettings> visibilitySettings)
        {
            return visibilitySettings?.FirstOrDefault(x => x.EntityType == nameof(OrderLine) && x.FieldName == "OrderSegmentId");
        }

        protected FieldVisibilitySettings GetItemNumberFVS(IEnumerable<FieldVisibilitySettings> visibilitySettings)
        {
            return visibilitySettings?.FirstOrDefault(x => x.EntityType == nameof(OrderLine) && x.FieldName == nameof(OrderLine.ItemNumber));
        }

        protected FieldVisibilitySettings GetDescriptionFVS(IEnumerable<FieldVisibilitySettings> visibilitySettings)
        {
            return visibilitySettings?.FirstOrDefault(x => x.EntityType == nameof(OrderLine) && x.FieldName == nameof(OrderLine.Description));
        }

        protected FieldVisibilitySettings GetNotesFVS(IEnumerable<FieldVisibilitySettings> visibilitySettings)
        {
            return visibilitySettings?.FirstOrDefault(x => x.EntityType == nameof(OrderLine) && x.FieldName == nameof(OrderLine.Notes));
        }

        protected FieldVisibilitySettings GetPromiseDateFVS(IEnumerable<FieldVisibilitySettings> visibilitySettings)
        {
            return visibilitySettings?.FirstOrDefault(x => x.EntityType == nameof(OrderLine) && x.FieldName == nameof(OrderLine.PromiseDate));
        }

        /// <summary>
        /// Before returning, sets EditableOnMobile on the found entry, so unit price is editable
        /// whatever the stored setting was. A null result is passed through without change.
        /// </summary>
        protected FieldVisibilitySettings GetUnitPriceFVS(IEnumerable<FieldVisibilitySettings> visibilitySettings)
        {
            var fvs = visibilitySettings?.FirstOrDefault(x => x.EntityType == nameof(OrderLine) && x.FieldName == nameof(OrderLine.UnitPrice));
            if (fvs != null) fvs.EditableOnMobile = true;
            return fvs;
        }

        protected FieldVisibilitySettings GetUnitCostFVS(IEnumerable<FieldVisibilitySettings> visibilitySettings)
        {
            var fvs = visibilitySettings?.FirstOrDefault(x => x.EntityType == nameof(OrderLine) && x.FieldName == nameof(OrderLine.UnitCost));
            if (fvs != null) fvs.EditableOnMobile = true;
            return fvs;
        }

        /// <summary>
        /// Forces the craft field both visible and editable whenever a settings entry exists.
        /// Without an entry nothing is changed and null is returned.
        /// </summary>
        protected FieldVisibilitySettings GetCraftIdFVS(IEnumerable<FieldVisibilitySettings> visibilitySettings)
        {
            var fvs = visibilitySettings?.FirstOrDefault(x => x.EntityType == nameof(OrderLine) && x.FieldName == nameof(OrderLine.CraftId));
            if (fvs != null)
            {
                fvs.ShowOnMobile = true;
                fvs.EditableOnMobile = true;
            }
            return fvs;
        }

        protected FieldVisibilitySettings GetLaborClassIdFVS(IEnumerable<FieldVisibilitySettings> visibilitySettings)
        {
            var fvs = visibilitySettings?.FirstOrDefault(x => x.EntityType == nameof(OrderLine) && x.FieldName == nameof(OrderLine.LaborClassId));
            if (fvs != null)
            {
                fvs.ShowOnMobile = true;
                fvs.EditableOnMobile = true;
            }
            return fvs;
        }

        protected FieldVisibilitySettings GetQuantityFVS(IEnumerable<FieldVisibilitySettings> visibilitySettings)
        {
            return visibilitySettings?.FirstOrDefault(x => x.EntityType == nameof(OrderLine) && x.FieldName == nameof(OrderLine.Quantity));
        }

        protected FieldVisibilitySettings GetPayTypeFVS(IEnumerable<FieldVisibilitySettings> visibilitySettings)
        {
            return visibilitySettings?.FirstOrDefault(x => x.EntityType == nameof(OrderLine) && x.FieldName == nameof(OrderLine.PayTypeId));
        }

        protected FieldVisibilitySettings GetSMCostTypeFVS(IEnumerable<FieldVisibilitySettings> visibilitySettings)
        {
            return visibilitySettings?.FirstOrDefault(x => x.EntityType == nameof(OrderLine) && x.FieldName == nameof(OrderLine.SMCostTypeId));
        }

        /// <summary>
        /// Because &amp;&amp; binds tighter than ||, the Any edit right grants editing for every
        /// line, while the New right grants it only for negative ids. For example, with only the
        /// New right, id -3 gives true and id 12 gives false. If preEditConditional is false, the
        /// result is false and no rights are checked.
        /// </summary>
        protected bool CanEditOrderLineStatus<TModel>(int orderLineId, bool preEditConditional = true) where TModel : class, ISQLiteModel
        {
            return preEditConditional && (PermissionManager.Instance.HasRight<TModel>(RightAction.Edit, "ORDER_LINE_STATUS", RightState.Any)
                        || PermissionManager.Instance.HasRight<TModel>(RightAction.Edit, "ORDER_LINE_STATUS", RightState.New) && orderLineId < 0);
        }

        /// <summary>
        /// The generic overloads pass typeof(T).Name as the line type, so the status list is
        /// filtered by the model's class name.
        /// </summary>
        protected Task<IPropertyCellViewModel> CreateStatusField<T>(FieldVisibilitySettings orderLineStatusFVS, int sortOrder, bool hasRightToEdit, int? statusId,
            Action<IPropertyCellViewModel> initalizeFunction = null, bool defaultFVSShow = true) where T : class, ISQLiteModel
        {
            return CreateStatusField(orderLineStatusFVS, typeof(T).Name, sortOrder, hasRightToEdit, statusId, initalizeFunction, defaultFVSShow);
        }
        protected Task<IPropertyCellViewModel> CreateStatusField<T>(IEnumerable<FieldVisibilitySettings> visibilitySettings, int sortOrder, bool hasRightToEdit, int? statusId,
            Action<IPropertyCellViewModel> initalizeFunction = null, bool defaultFVSShow = true) where T : class, ISQLiteModel
        {
            return CreateStatusField(GetStatusFVS(visibilitySettings), typeof(T).Name, sortOrder, hasRightToEdit, statusId, initalizeFunction, defaultFVSShow);
        }
        protected Task<IPropertyCellViewModel> CreateStatusField(IEnumerable<FieldVisibilitySettings> visibilitySettings, string lineType, int sortOrder, bool hasRightToEdit, int? statusId,
            Action<IPropertyCellViewModel> initalizeFunction = null, bool defaultFVSShow = true)
        {
            return CreateStatusField(GetStatusFVS(visibilitySettings), lineType, sortOrder, hasRightToEdit, statusId, initalizeFunction, defaultFVSShow);
        }
        /// <summary>
        /// Returns null, and builds no cell, unless the user may view statuses and the settings
        /// show the field. Statuses are loaded before the editable choice because both the picker
        /// and the display string need them.
        /// </summary>
        protected async Task<IPropertyCellViewModel> CreateStatusField(FieldVisibilitySettings orderLineStatusFVS, string lineType, int sortOrder, bool hasRightToEdit, int? statusId,
            Action<IPropertyCellViewModel> initalizeFunction = null, bool defaultFVSShow = true)
        {
            if (PermissionManager.Instance.HasRight<OrderLineStatus>(RightAction.View, RightState.Any) && orderLineStatusFVS.GetShowOnMobile(defaultFVSShow))
            {
                var lineStatuses = await GetLineStatuses(lineType);

                // Both the caller's edit right and the settings' editable flag are needed for a
                // picker. Otherwise the current status is shown read-only.
                if (hasRightToEdit && orderLineStatusFVS.GetEditableOnMobile())
                {
                    // The missing data check is true only when a status id is set but is not among
                    // the loaded, non-deleted statuses for this line type. For example, id 7
                    // counts as missing if status 7 was deleted. A null id is never missing.
                    var orderLineStatusCell = Forms.ViewModels.CellBuilder.Build(orderLineStatusFVS, () =>
                        CellProvider.Instance.GetPicker("OrderLineStatusId", statusId, lineStatuses, isMissingDataCheck: () => statusId.HasValue &&
                            !lineStatuses.Any(ls => ls.Id == statusId)), sortOrder);

                    // The optional callback gets the cell before it is returned, so callers can
                    // adjust it. It runs in both branches.
                    initalizeFunction?.Invoke(orderLineStatusCell);
                    return orderLineStatusCell;
                }
                else
                {
                    // When statusId is null or no loaded status matches it, currentStatus is null
                    // and the display string gets a null value.
                    var currentStatus = lineStatuses?.FirstOrDefault(x => x.Id == statusId);

                    var orderLineStatusCell = Forms.ViewModels.CellBuilder.Build(orderLineStatusFVS, () =>
                        CellProvider.Instance.GetDisplayString("OrderLineStatusId", currentStatus?.Value), sortOrder);

                    initalizeFunction?.Invoke(orderLineStatusCell);
                    return orderLineStatusCell;
                }
            }

            return null;
        }

        /// <summary>
        /// Both alternatives require a negative orderLineId, so the result is true only for
        /// negative ids and only when the Edit right on ORDER_SEGMENT is held with state Any or
        /// New. For id 5 it is false whatever rights are held.
        /// </summary>
        protected bool CanEditOrderSegmentPicker<TModel>(int orderLineId, bool preEditConditional = true) where TModel : class, ISQLiteModel
        {
            return preEditConditional && 
                        (PermissionManager.Instance.HasRight<TModel>(RightAction.Edit, "ORDER_SEGMENT", RightState.Any) && orderLineId < 0
                        || PermissionManager.Instance.HasRight<TModel>(RightAction.Edit, "ORDER_SEGMENT", RightState.New) && orderLineId < 0);
        }

        protected Task<IPropertyCellViewModel> CreateSegmentField(IEnumerable<FieldVisibilitySettings> visibilitySettings, int sortOrder, bool hasRightToEdit,
            int orderId, int? orderSegmentId, bool defaultFVSShow = true)
        {
            return CreateSegmentField(GetSegmentFVS(visibilitySettings), sortOrder, hasRightToEdit, orderId, orderSegmentId, defaultFVSShow);
        }

        /// <summary>
        /// Like the status field, this returns null unless the user may view segments and the
        /// settings show the field. Only the editable path loads the segment list.
        /// </summary>
        protected async Task<IPropertyCellViewModel> CreateSegmentField(FieldVisibilitySettings segmentFVS, int sortOrder, bool hasRightToEdit,
            int orderId, int? orderSegmentId, bool defaultFVSShow = true)
        {
            if (PermissionManager.Instance.HasRight<OrderSegment>(RightAction.View, RightState.Any) && segmentFVS.GetShowOnMobile(defaultFVSShow))
            {
                if (hasRightToEdit && segmentFVS.GetEditableOnMobile())
                {
                    // Loads the open segments for the order and passes the current segment id
                    // along with the order id.
                    var segments = await DM.CDB.GetOpenOrderSegments(orderId, orderSegmentId);

                    return Forms.ViewModels.CellBuilder.Build(segmentFVS, () =>
                        CellProvider.Instance.GetPicker("OrderSegmentId", orderSegmentId, segments, key: LLR.Instance.SegmentNumberKey,
                            isMissingDataCheck: () => orderSegmentId.HasValue && !segments.Any(s => s.Id == orderSegmentId)), sortOrder);
                }
                else
                {
                    // When orderSegmentId is null the comparison is against NULL and matches no
                    // row; only the listed columns are loaded, which is enough for the
                    // display string.
                    var currentSegment = await DM.CDB.FindWithQueryAsync<OrderSegment>(string.Concat(
                        $"SELECT {nameof(OrderSegment.Id)},{nameof(OrderSegment.SegmentNumber)}, {nameof(OrderSegment.Description)}, {nameof(OrderSegment.LastIntegratedDateTime)} ",
                        $"FROM {nameof(OrderSegment)} WHERE {nameof(OrderSegment.Id)} = {(orderSegmentId.HasValue ? orderSegmentId.Value.ToString() : "NULL")}"));

                    // currentSegment is null when no row matched, and that null goes to
                    // DisplayStringHelper to make the shown text.
                    return Forms.ViewModels.CellBuilder.Build(segmentFVS, () =>
                        CellProvider.Instance.GetDisplayString("OrderSegmentId", DisplayStringHelper.Instance.GetDisplayString(currentSegment)), sortOrder);
                }
            }

            return null;
        }

        /// <summary>
        /// The text and number fields that follow all resolve their settings entry, then delegate
        /// to the inherited typed builders. The OrderLine property name is the field key, and
        /// maxLength and key are passed through unchanged.
        /// </summary>
        protected Task<IPropertyCellViewModel> CreateItemNumberField(IEnumerable<FieldVisibilitySettings> visibilitySettings, int sortOrder, bool hasRightToEdit,
            string itemNumber, int? maxLength = null, string key = null, bool defaultFVSShow = true)
        {
            return CreateItemNumberField(GetItemNumberFVS(visibilitySettings), sortOrder, hasRightToEdit, itemNumber, maxLength, key, defaultFVSShow);
        }

        protected Task<IPropertyCellViewModel> CreateItemNumberField(FieldVisibilitySettings itemNumberFVS, int sortOrder, bool hasRightToEdit,
            string itemNumber, int? maxLength = null, string key = null, bool defaultFVSShow = true)
        {
            return CreateStringField<OrderLine>(itemNumberFVS, sortOrder, hasRightToEdit,
                nameof(OrderLine.ItemNumber), itemNumber, maxLength, key, defaultFVSShow: defaultFVSShow);
        }

        protected Task<IPropertyCellViewModel> CreateDescriptionField(IEnumerable<FieldVisibilitySettings> visibilitySettings, int sortOrder, bool hasRightToEdit,
            string description, int? maxLength = null, string key = null, bool defaultFVSShow = true)
        {
            return CreateDescriptionField(GetDescriptionFVS(visibilitySettings), sortOrder, hasRightToEdit, description, maxLength, key, defaultFVSShow);
        }

        protected Task<IPropertyCellViewModel> CreateDescriptionField(FieldVisibilitySettings descriptionFVS, int sortOrder, bool hasRightToEdit,
            string description, int? maxLength = null, string key = null, bool defaultFVSShow = true)
        {
            return CreateStringField<OrderLine>(descriptionFVS, sortOrder, hasRightToEdit,
                nameof(OrderLine.Description), description, maxLength, key, defaultFVSShow: defaultFVSShow);
        }

        protected Task<IPropertyCellViewModel> CreateNotesField(IEnumerable<FieldVisibilitySettings> visibilitySettings, int sortOrder, bool hasRightToEdit,
            string notes, int? maxLength = null, string key = null, bool defaultFVSShow = true)
        {
            return CreateNotesField(GetNotesFVS(visibilitySettings), sortOrder, hasRightToEdit, notes, maxLength, key, defaultFVSShow);
        }

        protected Task<IPropertyCellViewModel> CreateNotesField(FieldVisibilitySettings notesFVS, int sortOrder, bool hasRightToEdit,
            string notes, int? maxLength = null, string key = null, bool defaultFVSShow = true)
        {
            return CreateStringField<OrderLine>(notesFVS, sortOrder, hasRightToEdit, nameof(OrderLine.Notes), notes, maxLength, key, defaultFVSShow: defaultFVSShow);
        }

        protected Task<IPropertyCellViewModel> CreatePromiseDateField(IEnumerable<FieldVisibilitySettings> visibilitySettings, int sortOrder, bool hasRightToEdit,
            DateTime? promiseDate, string key = null, bool defaultFVSShow = true)
        {
            return CreatePromiseDateField(GetPromiseDateFVS(visibilitySettings), sortOrder, hasRightToEdit, promiseDate, key, defaultFVSShow);
        }

        protected Task<IPropertyCellViewModel> CreatePromiseDateField(FieldVisibilitySettings promiseDateFVS, int sortOrder, bool hasRightToEdit,
            DateTime? promiseDate, string key = null, bool defaultFVSShow = true)
        {
            return CreateDateField<OrderLine>(promiseDateFVS, sortOrder, hasRightToEdit,
                nameof(OrderLine.PromiseDate), promiseDate, key, defaultFVSShow: defaultFVSShow);
        }

        /// <summary>
        /// GetUnitPriceFVS forces the entry to editable on the way through, so this overload always
        /// supplies an editable unit price setting when one exists. The overload that takes an FVS
        /// directly does not do this.
        /// </summary>
        protected Task<IPropertyCellViewModel> CreateUnitPriceField(IEnumerable<FieldVisibilitySettings> visibilitySettings, int sortOrder, bool hasRightToEdit,
            double? unitPrice, string key = null, bool defaultFVSShow = true)
        {
            return CreateUnitPriceField(GetUnitPriceFVS(visibilitySettings), sortOrder, hasRightToEdit, unitPrice, key, defaultFVSShow);
        }

        protected Task<IPropertyCellViewModel> CreateUnitPriceField(FieldVisibilitySettings unitPriceFVS, int sortOrder, bool hasRightToEdit,
            double? unitPrice, string key = null, bool defaultFVSShow = true)
        {
            return CreateDoubleField<OrderLine>(unitPriceFVS, sortOrder, hasRightToEdit,
                nameof(OrderLine.UnitPrice), unitPrice, key, defaultFVSShow: defaultFVSShow);
        }

        /// <summary>
        /// As with unit price, the lookup here marks the unit cost entry editable before building
        /// the double field.
        /// </summary>
        protected Task<IPropertyCellViewModel> CreateUnitCostField(IEnumerable<FieldVisibilitySettings> visibilitySettings, int sortOrder, bool hasRightToEdit,
            double? unitCost, string key = null, bool defaultFVSShow = true)
        {
            return CreateUnitCostField(GetUnitCostFVS(visibilitySettings), sortOrder, hasRightToEdit, unitCost, key, defaultFVSShow);
        }

        protected Task<IPropertyCellViewModel> CreateUnitCostField(FieldVisibilitySettings unitCostFVS, int sortOrder, bool hasRightToEdit,
            double? unitCost, string key = null, bool defaultFVSShow = true)
        {
            return CreateDoubleField<OrderLine>(unitCostFVS, sortOrder, hasRightToEdit,
                nameof(OrderLine.UnitCost), unitCost, key, defaultFVSShow: defaultFVSShow);
        }

        protected Task<IPropertyCellViewModel> CreateQuantityField(IEnumerable<FieldVisibilitySettings> visibilitySettings, int sortOrder, bool hasRightToEdit,
            double? quantity, string key = null, bool defaultFVSShow = true)
        {
            return CreateQuantityField(GetQuantityFVS(visibilitySettings), sortOrder, hasRightToEdit, quantity, key, defaultFVSShow);
        }

        protected Task<IPropertyCellViewModel> CreateQuantityField(FieldVisibilitySettings quantityFVS, int sortOrder, bool hasRightToEdit,
            double? quantity, string key = null, bool defaultFVSShow = true)
        {
            return CreateDoubleField<OrderLine>(quantityFVS, sortOrder, hasRightToEdit,
                nameof(OrderLine.Quantity), quantity, key, defaultFVSShow: defaultFVSShow);
        }

        /// <summary>
        /// Unlike the status and segment fields, the visibility default is fixed at false, and
        /// hasRightToEdit goes to the builder as its last argument. A picker is built even when the
        /// user cannot edit.
        /// </summary>
        protected async Task<IPropertyCellViewModel> CreatePayTypeField(IEnumerable<FieldVisibilitySettings> visibilitySettings, int sortOrder, 
            bool hasRightToEdit, int? payTypeId, byte? vistaSMCo)
        {
            var payTypeFVS = GetPayTypeFVS(visibilitySettings);
            // Pay types are loaded before the visibility check, so the query runs even when the
            // field ends up hidden. Under Vista they are filtered by company; a null company
            // is compared against NULL and matches no pay types.
            var payTypes = await DM.CDB.GetAllCodesForListAsync<PayType>(SettingsAbstraction.Instance.IsVista ? $"{nameof(PayType.VistaSMCo)} = {(vistaSMCo.HasValue ? vistaSMCo.Value.ToString() : "NULL")}" : string.Empty);

            // The missing data check flags a pay type id that is not among the loaded pay types,
            // for example one from another company under Vista.
            if (payTypeFVS.GetShowOnMobile(false))
            {
                return Forms.ViewModels.CellBuilder.Build(payTypeFVS, () =>
                    CellProvider.Instance.GetPicker(nameof(OrderLine.PayTypeId), payTypeId, payTypes,
                        isMissingDataCheck: () => payTypeId.HasValue && !payTypes.Any(pt => pt.Id == payTypeId)), sortOrder, null, true, false, 50, true, hasRightToEdit);
            }
            return null;
        }

        /// <summary>
        /// Under Vista the filter is built from the company and optional category. For example,
        /// company 3 and category L give VistaSMCo = 3 AND Category = 'L'. A null company becomes 0
        /// here rather than NULL. Outside Vista the filter is an empty string.
        /// </summary>
        protected async Task<IPropertyCellViewModel> CreateSMCostTypeField(IEnumerable<FieldVisibilitySettings> visibilitySettings, int sortOrder,
            bool hasRightToEdit, int? smCostTypeId, byte? vistaSMCo, string category)
        {
            var smCostTypes = await DM.CDB.GetAllCodesForListAsync<SMCostType>(SettingsAbstraction.Instance.IsVista ? 
                $"{nameof(SMCostType.VistaSMCo)} = {vistaSMCo ?? 0}" + 
                (string.IsNullOrWhiteSpace(category) ? string.Empty : $" AND {nameof(SMCostType.Category)} = '{category.Replace("'", "''")}'") : string.Empty);

            // The settings are looked up only after the cost types are loaded, so the query runs
            // even when the field is hidden.
            var smCostTypeFVS = GetSMCostTypeFVS(visibilitySettings);
            // Hidden unless the settings say to show it, because the default passed is false. The
            // picker's missing data check flags an id that is not in the filtered list.
            if (smCostTypeFVS.GetShowOnMobile(false))
            {
                return Forms.ViewModels.CellBuilder.Build(smCostTypeFVS, () =>
                    CellProvider.Instance.GetPicker(nameof(OrderLine.SMCostTypeId), smCostTypeId, smCostTypes,
                        isMissingDataCheck: () => smCostTypeId.HasValue && !smCostTypes.Any(smct => smct.Id == smCostTypeId)), sortOrder, null, true, false, 50, true, hasRightToEdit);
            }
            return null;
        }
    }
}
