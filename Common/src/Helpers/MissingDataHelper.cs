using static Common.Database.DM;
using Common.Models.Generated;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Common.Helpers
{
    /// <summary>
    /// Each check returns true when reference data that the matching add screen depends on is
    /// absent from the local database, so the caller can block the add.
    /// </summary>
    public class MissingDataHelper
    {
        #region AppointmentAdd

        /// <summary>
        /// Checks if any missing data is present for adding an appointment.
        /// </summary>
        /// <returns></returns>
        public static async Task<bool> IsAppointmentMissingDataForAdd()
        {
            return await CDB.CountRowsAsync<AppointmentStatus>() == 0;
        }

        #endregion

        #region CustomerAdd

        /// <summary>
        /// Checks if any missing data is present for the add Customer option.
        /// </summary>
        /// <param name="currentTech"></param>
        /// <returns></returns>
        public static async Task<bool> IsCustomerMissingDataForAdd(ServiceTech currentTech)
        {
            var terms = await CDB.CountRowsAsync<Terms>();
            var customerTypes = await CDB.CountRowsAsync<CustomerType>();
            var statementFrequencies = await CDB.CountRowsAsync<StatementFrequency>();
            var shipVias = await CDB.CountRowsAsync<ShipVia>();
            var warehouses = await CDB.CountRowsAsync<Warehouse>();
            var taxCodes = await CDB.CountRowsAsync<TaxCode>();
            // The employee record is matched on its UserId against the tech's EmployeeId, not on
            // its own Id.
            var employee = await CDB.FindAsync<Employee>(x => currentTech.EmployeeId == x.UserId);

            // A customer cannot be added if any one lookup table is empty or the current tech has
            // no local employee record.
            return terms == 0 || customerTypes == 0 || statementFrequencies == 0 || shipVias == 0 || taxCodes == 0 || warehouses == 0 || employee == null;
        }

        #endregion

        #region EquipmentMetersAdd

        /// <summary>
        /// Checks if any missing data is present for adding equipment meters.
        /// </summary>
        /// <returns></returns>
        public static async Task<bool> IsEquipmentMeterMissingDataForAdd()
        {
            return await CDB.CountRowsAsync<MeterType>() == 0;
        }

        #endregion

        #region OrderAdd

        /// <summary>
        /// Checks if any missing data is present for the add order option.
        /// </summary>
        /// <returns></returns>
        public static async Task<bool> IsOrderMissingDataForAdd()
        {
            var appointmentStatuses = await CDB.CountRowsAsync<AppointmentStatus>();
            var orderSegmentStatuses = await CDB.CountRowsAsync<OrderSegmentStatus>();

            // Appointment statuses are always required. Order segment statuses are required only
            // when IsVista is set.
            return appointmentStatuses == 0 || (SettingsAbstraction.Instance.IsVista && orderSegmentStatuses == 0);
        }

        #endregion

        #region OrderNoteAdd

        /// <summary>
        /// Checks if any missing data is present for the add Order Note option.
        /// </summary>
        /// <returns></returns>
        public static async Task<bool> IsOrderNoteMissingDataForAdd()
        {
            return await CDB.CountRowsAsync<NoteType>() == 0;
        }

        /// <summary>
        /// Checks if any missing data is present for the add Order Note option due to null default note type id.
        /// </summary>
        /// <param name="settingValue"></param>
        /// <returns></returns>
        public static async Task<NoteType> CheckDefaultOrderNoteIdMissingDataForAdd(string settingValue)
        {
            // Matches the setting either as a note type code, compared case-insensitively through
            // UPPER on both sides, or as an Id. Deleted note types are never returned.
            var nullDefaultNoteType = "SELECT * FROM NoteType WHERE IsDeleted = 0 AND (UPPER(CodeNumber) = ? OR Id = ?)";
            // settingValue must not be null, because ToUpper is called on it before the query
            // runs.
            var noteTypes = await CDB.QueryAsync<NoteType>(nullDefaultNoteType, settingValue.ToUpper(), settingValue);
            // Returns null when no active note type matches. If both a code and an Id match, the
            // database row order decides which one is returned.
            return noteTypes.FirstOrDefault();
        }

        #endregion

        #region OrderNoteAdd

        /// <summary>
        /// Checks if any missing data is present for the add Order argument exception.
        /// </summary>
        /// <param name="siteId"></param>
        /// <returns></returns>
        public static async Task<ShipTo> CheckSiteShipToIdMissingDataForOrderAdd(int? siteId)
        {
            // The WHERE filter on the joined Site drops unmatched rows, so only a ship-to that a
            // site with this Id points at can be returned.
            var siteShipTo = await CDB.QueryAsync<ShipTo>($"SELECT st.* FROM {nameof(ShipTo)} AS st LEFT JOIN {nameof(Site)} AS s ON s.{nameof(Site.ShipToId)} = st.{nameof(ShipTo.Id)} " +
                                                          $"WHERE s.{nameof(Site.Id)} = {siteId} LIMIT 1");
            // Returns null when the site is not local or its ship-to is not loaded.
            return siteShipTo.FirstOrDefault();
        }

        #endregion

        #region OrderLineAdd

        /// <summary>
        /// Checks if any missing data is present for the add order line option.
        /// </summary>
        /// <returns></returns>
        public static async Task<bool> IsInventoryOrderLineMissingDataForAdd(int? repairItemId)
        {
            // The cost basis configured in settings must exist locally. The warranty check runs
            // only after it is found.
            var isMissingData = await CDB.GetByIdAsync<InventoryCostBasis>(SettingsAbstraction.Instance.InventoryCostBasisId) == null;

            if (!isMissingData)
            {
                isMissingData = await IsServiceItemOrderLineMissingDataForAdd(repairItemId);
            }

            return isMissingData;
        }

        /// <summary>
        /// Checks if any missing data is present for the add service item order line option.
        /// </summary>
        /// <returns></returns>
        public static async Task<bool> IsServiceItemOrderLineMissingDataForAdd(int? repairItemId)
        {
            // Without a repair item there is no equipment warranty to verify, so nothing counts as
            // missing.
            if (!repairItemId.HasValue)
            {
                return false;
            }

            var repairItem = await CDB.GetByIdAsync<RepairItem>(repairItemId);
            var equipment = await CDB.GetByIdAsync<Equipment>(repairItem?.EquipmentId);
            var warranty = await CDB.GetByIdAsync<Warranty>(equipment?.WarrantyId);
            var warrantyType = await CDB.GetByIdAsync<WarrantyType>(equipment?.WarrantyTypeId);

            // && binds tighter than ||. Data is missing only when the equipment references a
            // warranty or warranty type that is not loaded. Unset references pass, and an unknown
            // repair item yields false.
            return equipment?.WarrantyId != null && warranty == null || equipment?.WarrantyTypeId != null && warrantyType == null;
        }

        /// <summary>
        /// Checks if any missing data is present for the add service tech order line option.
        /// </summary>
        /// <returns></returns>
        public static async Task<bool> IsServiceTechOrderLineMissingDataForAdd(int? repairItemId)
        {
            var payTypes = await CDB.CountRowsAsync<PayType>();
            // Requires the specific "RegularTime" labor type, whereas the punch clock check
            // accepts any labor type.
            var laborType = await CDB.FindAsync<LaborType>(x => x.CodeNumber == "RegularTime");
            // Pay types are required only when IsVista is set.
            var isMissingData = (SettingsAbstraction.Instance.IsVista && payTypes == 0) || laborType == null;

            if (!isMissingData)
            {
                isMissingData = await IsServiceItemOrderLineMissingDataForAdd(repairItemId);
            }

            return isMissingData;
        }

        /// <summary>
        /// Checks if any missing data is present for the add resource order line option.
        /// </summary>
        /// <returns></returns>
        public static async Task<bool> IsResourceOrderLineMissingDataForAdd(int? repairItemId)
        {
            var revenueCodes = await CDB.CountRowsAsync<RevenueCode>();
            // Revenue codes are required only when IsVista is set.
            var isMissingData = SettingsAbstraction.Instance.IsVista && revenueCodes == 0;

            if (!isMissingData)
            {
                isMissingData = await IsServiceItemOrderLineMissingDataForAdd(repairItemId);
            }

            return isMissingData;
        }

        #endregion

        #region OrderSegmentAdd

        /// <summary>
        /// Checks if any missing data is present for the add order segment option.
        /// </summary>
        /// <returns></returns>
        public static async Task<bool> IsOrderSegmentMissingDataForAdd()
        {
            var orderSegmentStatuses = await CDB.CountRowsAsync<OrderSegmentStatus>();

            // Outside IsVista, order segments never report missing data.
            return SettingsAbstraction.Instance.IsVista && orderSegmentStatuses == 0;
        }

        #endregion

        #region PunchClockAdd

        /// <summary>
        /// Checks if any missing data is present for the add emplyee punch clock option.
        /// </summary>
        /// <returns></returns>
        public static async Task<bool> IsPunchClockMissingDataForAdd(int? repairItemId)
        {
            var laborTypes = await CDB.CountRowsAsync<LaborType>();
            var payTypes = await CDB.CountRowsAsync<PayType>();
            // Any labor type is enough here. Pay types are required only when IsVista is set.
            var isMissingData = (SettingsAbstraction.Instance.IsVista && payTypes == 0) || laborTypes == 0;

            if (!isMissingData)
            {
                isMissingData = await IsServiceItemOrderLineMissingDataForAdd(repairItemId);
            }

            return isMissingData;
        }

        #endregion

        #region PurchaseOrderItemAdd

        /// <summary>
        /// Checks if any missing data is present for the add Purchase Order Item option.
        /// </summary>
        /// <returns></returns>
        public static async Task<bool> IsPurchaseOrderItemMissingDataForAdd()
        {
            return await CDB.CountRowsAsync<UnitOfMeasure>() == 0;
        }

        #endregion

        #region TechLocationAdd

        /// <summary>
        /// Checks if any missing data is present for the add Tech Location option.
        /// </summary>
        /// <returns></returns>
        public static async Task<bool> IsTechLocationMissingTechEventTypeForAdd()
        {
            return await CDB.CountRowsAsync<TechEventType>() == 0;
        }

        #endregion

        #region EquipmentAdd

        /// <summary>
        /// Checks if any missing data is present for the add Equipment option.
        /// </summary>
        /// <returns></returns>
        public static async Task<bool> IsEquipmentMissingDataForAdd(Site site)
        {
            // Outside IsVista, equipment never reports missing data, and site is not checked.
            if (SettingsAbstraction.Instance.IsVista)
            {
                var equipmentClasses = await CDB.CountRowsAsync<EquipmentClass>();
                var equipmentPricingTypes = await CDB.CountRowsAsync<EquipmentPricing>();

                // Under IsVista, a null site blocks the add even when the equipment classes and
                // pricing are loaded.
                return site == null || equipmentClasses == 0 || equipmentPricingTypes == 0;
            }

            return false;
        }

        #endregion
    }
}
