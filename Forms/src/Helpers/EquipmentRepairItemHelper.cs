/*
 * Turns an Equipment record into a RepairItem tied to the current order, and works out whether
 * that equipment is covered by warranty or by contract. MakeRepairItemFromEquipment asks the user
 * to confirm, then calls MakeRepairItem, reports the result and either pops the page or reloads a
 * visible repair item list. The coverage checks can mark an OrderLine as covered, and
 * UpdateCoveredOrderLinePrice rewrites its price and discount. Each of these order-line writes is
 * made twice: once as a LocalChange built by CreateOrderLineLocalChange and once as a direct SQL
 * UPDATE. The two Get...InfoAsync methods build display dictionaries with the keys Status,
 * StartDate, PartsExpDate and LaborExpDate, and every key starts as MobileUnknown.
 */
#region

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Common.Database;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;
using Forms.ViewModels;
using Forms.Views;

using Pelravel.MobileServices.Abstractions;
using Pelravel.Localization.Interfaces;

using SQLite;
using Xamarin.Forms;
using static Common.Database.DM;

#endregion

namespace Forms.Helpers
{
    /// <summary>
    /// Used through the lazily created Instance, so the IsSavingRepairItem guard is shared by every
    /// caller of that instance.
    /// </summary>
    public class EquipmentRepairItemHelper
    {
        #region Instance

        private static EquipmentRepairItemHelper _instance;

        /// <summary>
        /// The instance is created on first access and reused afterwards.
        /// </summary>
        public static EquipmentRepairItemHelper Instance
        {
            get { return _instance ?? (_instance = new EquipmentRepairItemHelper()); }
        }

        #endregion

        /// <summary>
        /// Set while the confirm, create and report sequence of MakeRepairItemFromEquipment runs,
        /// so a second tap during that time returns at once instead of opening a second dialog.
        /// </summary>
        private bool IsSavingRepairItem;

        /// <summary>
        /// A non-null repairItemId only shows an alert and returns. Otherwise the method looks up
        /// the equipment by id, asks for confirmation, creates the repair item and shows a success
        /// or failure alert. With shouldReload false it pops the current page. With shouldReload
        /// true it finds the page on screen and reloads its RepairItemListViewModel, if it has one.
        /// </summary>
        public async Task MakeRepairItemFromEquipment(int? equipmentId, int? repairItemId, bool shouldReload, CancellationToken token = default(CancellationToken))
        {
            //if the repair item ID is specified, then we shouldn't even get here, 
            // but we're adding a check just in case                           
            if (repairItemId != null)
            {
                await FormsDialoger.Instance.DisplayAlert(LLR.Instance.AlreadyARepairItem, LLR.Instance.EquipmentAlreadyARepairItem, LLR.Instance.Ok);
                return;
            }

            // This check comes after the repairItemId alert, so that alert can still appear while
            // a save is in progress.
            if (IsSavingRepairItem)
                return;

            IsSavingRepairItem = true;

            var orderId = ViewModelCache.Instance.OrderId;
            // orderId is read from the view model cache before the lookup, so it is the order the
            // new repair item is attached to and also appears in the not-found message.
            var equipment = await CDB.GetByIdAsync<Equipment>(equipmentId);
            if (equipment == null)
            {
                // Resetting the flag before throwing stops the guard from blocking later calls;
                // the caller gets a NullReferenceException whose text is the localized
                // EquipmentNotFound format filled with "Equipment", the equipment id and the order
                // id.
                IsSavingRepairItem = false;
                throw new NullReferenceException(string.Format(LLR.Instance.EquipmentNotFound, "Equipment", equipmentId, orderId));
            }

            // Builds the label shown in the confirm dialog. For example, inventory "INV1", serial
            // "S9" and description "Pump" give "INV1- S9" followed by a newline and "Pump"; with
            // no inventory number the label starts with "- S9".
            var message = new StringBuilder();

            if (!string.IsNullOrEmpty(equipment.InventoryNumber))
            {
                message.Append(equipment.InventoryNumber);
            }

            if (!string.IsNullOrEmpty(equipment.Serial))
            {
                message.Append("- " + equipment.Serial);
            }

            if (!string.IsNullOrEmpty(equipment.Description))
            {
                message.Append("\n" + equipment.Description);
            }

            // Cancelling clears the flag and leaves without creating anything.
            if (!await FormsDialoger.Instance.DisplayAlert(LLR.Instance.PleaseConfirm, string.Format(LLR.Instance.AreYouSureYouWantToMake, message.ToString(), LLR.Instance.RepairItem), LLR.Instance.Ok, LLR.Instance.Cancel))
            {
                IsSavingRepairItem = false;
                return;
            }

            // The alert title is MobileSuccess when MakeRepairItem returns an item and
            // DidNotSucceed when it returns null.
            var success = await MakeRepairItem(equipment, orderId) != null ? LLR.Instance.MobileSuccess : LLR.Instance.DidNotSucceed;
            await FormsDialoger.Instance.DisplayAlert(success, LLR.Instance.MakeRepairItemFromEquipmentDialog, LLR.Instance.Ok);

            // The flag is cleared before navigation, so a reload or pop that follows does not keep
            // the guard set.
            IsSavingRepairItem = false;

            if (!shouldReload)
            {
                await FormsNavigator.Instance.PopAsync().ConfigureAwait(false);
                return;
            }

            // Takes the top of the navigation stack, then looks through the wrappers in turn: a
            // NavigationPage's current page, then a MasterDetailPage's detail, then a TabbedPage's
            // selected child.
            var currentPage = FormsNavigator.Instance.NavigationStack[FormsNavigator.Instance.NavigationStack.Count - 1];
            if (currentPage is NavigationPage navPage)
                currentPage = navPage.CurrentPage;

            if (currentPage is MasterDetailPage masterDetailPage)
                currentPage = masterDetailPage.Detail;

            if (currentPage is TabbedPage tabbedPage)
            {
                currentPage = tabbedPage.CurrentPage;
                // When a tabbed page has no selected child, the first RepairItemListPage among its
                // children is used. If there is none, currentPage stays null and no reload
                // happens.
                if (currentPage == null)
                    currentPage = tabbedPage.Children.ToList().FirstOrDefault(x => x is RepairItemListPage);
            }

            // Any other page, or a page bound to a different view model, makes the cast null, and
            // nothing is reloaded.
            var repairItemListViewModel = (currentPage)?.BindingContext as RepairItemListViewModel;
            if (repairItemListViewModel != null)
                await repairItemListViewModel.Reload(false).ConfigureAwait(false);
        }

        /// <summary>
        /// Creates a repair item without the confirmation dialog and without the IsSavingRepairItem
        /// guard. It looks up the equipment by id and passes it to MakeRepairItem.
        /// </summary>
        public async Task<RepairItem> CreateNewRepairItem(int orderId, int? equipmentId)
        {
            var equipment = await CDB.GetByIdAsync<Equipment>(equipmentId);
            return await MakeRepairItem(equipment, orderId);
        }

        /// <summary>
        /// Copies the coverage flags, description, inventory number, notes and serial from the
        /// equipment into a newly created RepairItem. It links the item to the equipment and order
        /// ids, stores it and returns that same object.
        /// </summary>
        private async Task<RepairItem> MakeRepairItem(Equipment equipment, int orderId)
        {
            var repairItem = DependencyManager.GetModel<RepairItem>(x => x.CreateNew<RepairItem>());

            repairItem.ContractLaborCoverage = equipment.ContractLaborCovered;
            repairItem.ContractPartsCoverage = equipment.ContractPartsCovered;
            repairItem.Description = equipment.Description;
            repairItem.EquipmentId = equipment.Id;
            repairItem.InventoryNumber = equipment.InventoryNumber;
            repairItem.Notes = equipment.Notes;
            repairItem.SerialNumber = equipment.Serial;
            repairItem.WarrantyLaborCoverage = equipment.WarrantyLaborCovered;
            repairItem.WarrantyPartsCoverage = equipment.WarrantyPartsCovered;
            repairItem.OrderId = orderId;

            await CDB.InsertOrUpdateAsync(repairItem);

            return repairItem;
        }

        /// <summary>
        /// The equipment is inserted before the page change, so the new EquipmentViewModel reads
        /// equipment.Id after the insert. The current page is popped without animation and the
        /// equipment page is pushed in its place, so the back stack does not keep the entry page.
        /// </summary>
        public async Task SaveEquipmentRequirementsAndPushPage(Equipment equipment, bool shouldShowMakeRepairItemButton = false)
        {
            await CDB.InsertAsync(equipment);

            await FormsNavigator.Instance.PopPageAsync(false);
            await FormsNavigator.Instance.PushPageAsync(ViewFactory.CreatePage(new EquipmentViewModel(equipment.Id, true, shouldShowMakeRepairItemButton)), false);
        }

        /// <summary>
        /// Splits a comma-separated list of property names and returns two strings: the names that
        /// exist as Equipment columns, and the names that do not. For example, "Serial,Foo,Notes"
        /// with no Foo column gives { "Serial,Notes", "Foo" }. When no name exists, the first entry
        /// becomes "*", so it can stand in for a select-all column list.
        /// </summary>
        public async Task<string[]> FilterNonExistingColumnsAsync(string equipmentProperties)
        {
            var existingColumns = string.Empty;
            var nonExistingColumns = string.Empty;
            // Names are not trimmed, so " Notes" with a leading space is checked exactly as
            // written.
            var propertyArray = equipmentProperties.Split(',');
            for (var i = 0; i < propertyArray.Length; i++)
            {
                var doesExist = await DoesColumnExistAsync(propertyArray[i]);
                if (doesExist)
                    existingColumns += $"{propertyArray[i]},";
                else
                    nonExistingColumns += $"{propertyArray[i]},";
                // On the last pass the trailing comma added by the loop is removed from each list.
                // An empty list stays empty.
                if ((propertyArray.Length - 1) == i)
                {
                    nonExistingColumns = !string.IsNullOrEmpty(nonExistingColumns) ? nonExistingColumns.Remove(nonExistingColumns.Length - 1) : string.Empty;
                    existingColumns = !string.IsNullOrEmpty(existingColumns) ? existingColumns.Remove(existingColumns.Length - 1) : string.Empty;
                }
            }
            existingColumns = string.IsNullOrEmpty(existingColumns) ? "*" : existingColumns;
            return new string[] { existingColumns, nonExistingColumns };
        }

        private async Task<bool> DoesColumnExistAsync(string columnName)
        {
            var doesColExistQuery =
                $"SELECT COUNT(*) AS ColumnExists FROM pragma_table_info('{nameof(Equipment)}') " +
                "WHERE name LIKE ?";
            var retVal = await CDB.ExecuteScalarAsync<int>(doesColExistQuery, columnName);
            return retVal > 0;
        }

        /// <summary>
        /// Finds the warranty start date from the warranty type code and adds the parts or labor
        /// period plus the extended period, in days. Coverage holds while the end date is today or
        /// later. Only a covered result with an orderLineId sets CoveredByWarranty on the order
        /// line; a false result leaves the order line as it is.
        /// </summary>
        public async Task<bool> CheckRepairItemWarrantyCoverageAsync(Equipment equipment, Coverage coverage, int? orderLineId = null)
        {
            var warrantyType = await CDB.GetByIdAsync<WarrantyType>(equipment.WarrantyTypeId);

            DateTime? warrantyStartDate = null;
            // A missing warranty type, "SHIP" or any unlisted code leaves the start date null, and
            // the result is then not covered.
            switch (warrantyType?.CodeNumber)
            {
                case "SHIP":
                    //this info doesn't seem to exist in the DB yet
                    break;
                case "SOLD":
                    warrantyStartDate = equipment.SoldDate;
                    break;
                case "MANUF":
                    warrantyStartDate = equipment.ManufDate;
                    break;
                case "PURCHASE":
                    warrantyStartDate = equipment.PurchaseDate;
                    break;
                case "IN SERVICE":
                    warrantyStartDate = equipment.InServiceDate;
                    break;
            }

            var isCovered = false;
            if (warrantyStartDate != null)
            {
                // -1 marks "no period chosen". It stays -1 when the requested coverage kind is not
                // flagged on the equipment, and the check below then rejects it.
                var totalPeriod = -1;
                int? warrantyPeriodVal = 0;

                // A missing Warranty row makes the base period 0, so only the extended period
                // counts.
                var warranty = await CDB.GetByIdAsync<Warranty>(equipment.WarrantyId);
                if (coverage == Coverage.Parts && equipment.WarrantyPartsCovered.GetValueOrDefault())
                {
                    warrantyPeriodVal = warranty?.PartsPeriod;
                    totalPeriod = warrantyPeriodVal.GetValueOrDefault() + equipment.ExtendedPartsPeriod.GetValueOrDefault();
                }
                else if (coverage == Coverage.Labor && equipment.WarrantyLaborCovered.GetValueOrDefault())
                {
                    warrantyPeriodVal = warranty?.LaborPeriod;
                    totalPeriod = warrantyPeriodVal.GetValueOrDefault() + equipment.ExtendedLaborPeriod.GetValueOrDefault();
                }

                // Example: a start date 30 days ago, PartsPeriod 20 and ExtendedPartsPeriod 15
                // give 35 days, so the end date is 5 days from today and the equipment is covered.
                // An end date of exactly today still counts, because the difference is zero.
                var warrantyEndDate = warrantyStartDate.Value.AddDays(totalPeriod);
                isCovered = totalPeriod != -1 && warrantyEndDate.Subtract(DateTime.Today) >= TimeSpan.Zero;
            }

            if ((orderLineId != null) && isCovered)
            {
                // The LocalChange is saved before the UPDATE runs. Its old value is passed as
                // null.
                await DM.CDB.SaveLocalChangeAsync(CreateOrderLineLocalChange((int)orderLineId, "CoveredByWarranty", isCovered, null));

                var warrantyCoveredUpdateQuery =
                $"UPDATE OrderLine SET CoveredByWarranty = 1 " +
                $"WHERE {nameof(RepairItem.Id)} = {orderLineId}";
                await CDB.QueryAsync<OrderLine>(warrantyCoveredUpdateQuery);
            }
            return isCovered;
        }

        /// <summary>
        /// Looks up the contracts linked to the equipment and keeps those with status code ACTIVE
        /// that cover the requested kind. The equipment is covered when the latest expiration date
        /// among them is not before today. The RepairItemSkipContract setting returns false at
        /// once. As with warranties, only a covered result with an orderLineId is written to the
        /// order line.
        /// </summary>
        public async Task<bool> CheckRepairItemContractCoverageAsync(Equipment equipment, Coverage coverage, int? orderLineId = null)
        {
            var isCovered = false;

            if (SettingsAbstraction.Instance.RepairItemSkipContract)
                return isCovered;

            // The joins keep only contracts whose SiteId is null or matches the equipment's site,
            // and whose customer owns that site. Deleted contracts and deleted or inactive
            // equipment links are excluded.
            var sql = $"SELECT c.Id As {nameof(EquipmentContractsData.ContractId)}, cs.CodeNumber as {nameof(EquipmentContractsData.ContractStatusCodeNumber)}, cs.Value As {nameof(EquipmentContractsData.ContractStatus)}, c.{nameof(EquipmentContractsData.PartsCovered)}, c.{nameof(EquipmentContractsData.LaborCovered)}, c.{nameof(EquipmentContractsData.CoverageStartDateTime)}, c.{nameof(EquipmentContractsData.ExpirationDate)} FROM Contract c " +
                "INNER JOIN ContractStatus cs ON c.ContractStatusId = cs.Id " +
                "INNER JOIN EquipmentContract ce ON c.Id = ce.ContractId " +
                "INNER JOIN Equipment e ON ce.EquipmentId = e.Id AND IFNULL(c.SiteId, e.SiteId) = e.SiteId " +
                "INNER JOIN Site s ON e.SiteId = s.Id " +
                "INNER JOIN Customer cus ON s.OwningCustomerId = cus.Id AND c.CustomerId = cus.Id " +
                $"WHERE c.IsDeleted = 0 AND ce.IsDeleted = 0 AND ce.Active = 1 " +
                $"AND ce.{nameof(EquipmentContract.EquipmentId)} = {equipment.Id}";
            var contractData = await CDB.QueryAsync<EquipmentContractsData>(sql);

            if (contractData != null && contractData.Any())
            {
                var isCoveredContracts = coverage == Coverage.Parts ? contractData.Where(x => x.ContractStatusCodeNumber == "ACTIVE" && x.PartsCovered == true) : contractData.Where(x => x.ContractStatusCodeNumber == "ACTIVE" && x.LaborCovered == true);
                if ((isCoveredContracts != null) && isCoveredContracts.Any())
                {
                    DateTime? maxExpirationDate = null;
                    // Finds the latest expiration date. A null value in the first slot is replaced
                    // by the next contract's date. If every date is null, the result stays null
                    // and the equipment is not covered.
                    foreach (var coveredContract in isCoveredContracts)
                    {
                        if (maxExpirationDate == null || (coveredContract.ExpirationDate != null && maxExpirationDate.Value < coveredContract.ExpirationDate.Value))
                            maxExpirationDate = coveredContract.ExpirationDate;
                    }

                    // TimeSpan.Days truncates toward zero, so an expiration less than one full day
                    // before today's midnight still gives 0 and counts as covered.
                    isCovered = (maxExpirationDate != null) && maxExpirationDate.Value.Subtract(DateTime.Today).Days >= 0;
                }
            }

            if ((orderLineId != null) && isCovered)
            {
                await DM.CDB.SaveLocalChangeAsync(CreateOrderLineLocalChange((int)orderLineId, "CoveredByContract", isCovered, null));

                var contractCoveredUpdateQuery =
                $"UPDATE OrderLine SET CoveredByContract = 1 " +
                $"WHERE {nameof(RepairItem.Id)} = {orderLineId}";
                await CDB.QueryAsync<OrderLine>(contractCoveredUpdateQuery);
            }
            return isCovered;
        }

        /// <summary>
        /// Covered lines get price 0 and a discount of 100. Uncovered lines go back to
        /// OriginalPrice, or 0 when it is null, with no discount, and any CoveredByWarranty or
        /// CoveredByContract flag that is true is cleared. Each change is saved as a LocalChange,
        /// copied onto the passed object and written with one UPDATE.
        /// </summary>
        public async Task UpdateCoveredOrderLinePrice(OrderLine orderLineItem, bool isCovered)
        {
            var orderLineId = orderLineItem.Id;
            var coveredPrice = isCovered ? 0.00 : (orderLineItem.OriginalPrice ?? 0);
            var discountPercent = isCovered ? 100.00 : 0.00;

            // Holds the extra SET clauses. Each starts with ", " so it can follow the
            // DiscountPercent assignment; for example, clearing the warranty flag adds ",
            // CoveredByWarranty = 0 ".
            var strNotCoveredSql = string.Empty;
            if (!isCovered)
            {
                // A null flag counts as false, so only a flag that is actually true is cleared and
                // recorded.
                if ((orderLineItem.CoveredByWarranty ?? false) != false)
                {
                    await DM.CDB.SaveLocalChangeAsync(CreateOrderLineLocalChange(orderLineId, "CoveredByWarranty", false));
                    strNotCoveredSql = strNotCoveredSql + $", CoveredByWarranty = 0 ";
                    orderLineItem.CoveredByWarranty = false;
                }
                if ((orderLineItem.CoveredByContract ?? false) != false)
                {
                    await DM.CDB.SaveLocalChangeAsync(CreateOrderLineLocalChange(orderLineId, "CoveredByContract", false));
                    strNotCoveredSql = strNotCoveredSql + $", CoveredByContract = 0 ";
                    orderLineItem.CoveredByContract = false;
                }
            }

            await DM.CDB.SaveLocalChangeAsync(CreateOrderLineLocalChange(orderLineId, "SuggestedPrice", coveredPrice));
            await DM.CDB.SaveLocalChangeAsync(CreateOrderLineLocalChange(orderLineId, "UnitPrice", coveredPrice));
            await DM.CDB.SaveLocalChangeAsync(CreateOrderLineLocalChange(orderLineId, "DiscountPercent", discountPercent));

            orderLineItem.UnitPrice = coveredPrice;
            orderLineItem.SuggestedPrice = coveredPrice;
            orderLineItem.DiscountPercent = discountPercent;

            // InvariantCulture keeps a "." decimal separator in the SQL, for example "12.5", even
            // when the device culture uses a comma.
            var orderLinePriceQuery =
            $"UPDATE OrderLine " +
                $"SET {nameof(OrderLine.UnitPrice)} = {coveredPrice.ToString(CultureInfo.InvariantCulture)}, " +
                $"{nameof(OrderLine.SuggestedPrice)} = {coveredPrice.ToString(CultureInfo.InvariantCulture)}, {nameof(OrderLine.DiscountPercent)} = {discountPercent.ToString(CultureInfo.InvariantCulture)} " +
                strNotCoveredSql +
                $"WHERE {nameof(RepairItem.Id)} = {orderLineId}";
            await CDB.QueryAsync<OrderLine>(orderLinePriceQuery);
        }

        /// <summary>
        /// Returns null when entityId is zero or negative. Otherwise the new and old values are
        /// stored as strings from ToString(), so a bool becomes "True" or "False", and the value
        /// type is looked up for the OrderLine field name.
        /// </summary>
        public LocalChange CreateOrderLineLocalChange(int entityId, string fieldName, object newValue, object oldValue = null)
        {
            if (entityId <= 0)
                return null;

            return new LocalChange
            {
                EntityType = nameof(OrderLine),
                EntityId = entityId,
                EntityField = fieldName,
                ValueType = EntityHelpers.GetValueType(nameof(OrderLine), fieldName),
                OldValue = oldValue != null ? oldValue.ToString() : null,
                NewValue = newValue != null ? newValue.ToString() : null
            };
        }

        /// <summary>
        /// Returns the default Unknown entries when the equipment has neither warranty flag set or
        /// has no warranty type. Unlike CheckRepairItemWarrantyCoverageAsync, it computes both the
        /// parts and labor end dates whatever the flags are, and shows them as short date strings.
        /// </summary>
        public async Task<Dictionary<string, string>> GetEquipmentWarrantyInfoAsync(Equipment equipment)
        {
            Dictionary<string, string> retVal = new Dictionary<string, string>()
            {
                { "Status", LLR.Instance.MobileUnknown },
                { "StartDate", LLR.Instance.MobileUnknown },
                { "PartsExpDate", LLR.Instance.MobileUnknown },
                { "LaborExpDate", LLR.Instance.MobileUnknown }
            };

            if (!equipment.WarrantyPartsCovered.GetValueOrDefault() &&
                !equipment.WarrantyLaborCovered.GetValueOrDefault())
            {
                return retVal;
            }

            if (equipment.WarrantyTypeId == null)
                return retVal;

            var warrantyType = await DM.CDB.GetByIdAsync<WarrantyType>(equipment.WarrantyTypeId);

            DateTime? warrantyStartDate = null;
            // The same start-date mapping as in the coverage check; a null start date leaves all
            // four entries as Unknown.
            switch (warrantyType?.CodeNumber)
            {
                case "SHIP":
                    //this info doesn't seem to exist in the DB yet
                    break;
                case "SOLD":
                    warrantyStartDate = equipment.SoldDate;
                    break;
                case "MANUF":
                    warrantyStartDate = equipment.ManufDate;
                    break;
                case "PURCHASE":
                    warrantyStartDate = equipment.PurchaseDate;
                    break;
                case "IN SERVICE":
                    warrantyStartDate = equipment.InServiceDate;
                    break;
            }

            if (warrantyStartDate != null)
            {
                var totalPeriod = -1;

                var warranty = await DM.CDB.GetByIdAsync<Warranty>(equipment.WarrantyId);
                int? warrantyPeriodVal = warranty?.PartsPeriod;

                // The end date is the start date plus PartsPeriod plus ExtendedPartsPeriod in
                // days, with a missing value counted as 0.
                totalPeriod = warrantyPeriodVal.GetValueOrDefault() + equipment.ExtendedPartsPeriod.GetValueOrDefault();
                var warrantyEndDate = warrantyStartDate.Value.AddDays(totalPeriod);
                retVal["PartsExpDate"] = warrantyEndDate.ToShortDateString();

                totalPeriod = -1;
                warrantyPeriodVal = warranty?.LaborPeriod;
                totalPeriod = warrantyPeriodVal.GetValueOrDefault() + equipment.ExtendedLaborPeriod.GetValueOrDefault();

                var warrantyLaborEndDate = warrantyStartDate.Value.AddDays(totalPeriod);
                retVal["LaborExpDate"] = warrantyLaborEndDate.ToShortDateString();

                var isCovered = false;
                // The status is decided by whichever end date is later. For example, parts ending
                // 10 days ago and labor ending in 5 days gives Covered, because the labor date is
                // later and still ahead.
                if (DateTime.Compare(warrantyEndDate, warrantyLaborEndDate) >= 0)
                    isCovered = warrantyEndDate.Subtract(DateTime.Today) >= TimeSpan.Zero;
                else
                    isCovered = warrantyLaborEndDate.Subtract(DateTime.Today) >= TimeSpan.Zero;

                retVal["Status"] = isCovered ? LLR.Instance.Covered : LLR.Instance.NotCovered;
                retVal["StartDate"] = warrantyStartDate.Value.ToShortDateString();
            }

            return retVal;
        }

        /// <summary>
        /// Picks one status group in priority order: ACTIVE, then PENDING, HOLD, EXPIRED, QUOTED
        /// EXPIRED, CANCELLED and CLOSED. The method then sums up that group's dates and coverage
        /// flags. If no contract has one of these codes, the group is empty, the status is
        /// NotCovered and both expiration entries are NotCovered. The RepairItemSkipContract
        /// setting, or no linked contracts, returns all Unknown.
        /// </summary>
        public async Task<Dictionary<string, string>> GetEquipmentContractInfoAsync(Equipment equipment)
        {
            Dictionary<string, string> retVal = new Dictionary<string, string>()
            {
                { "Status", LLR.Instance.MobileUnknown },
                { "StartDate", LLR.Instance.MobileUnknown },
                { "PartsExpDate", LLR.Instance.MobileUnknown },
                { "LaborExpDate", LLR.Instance.MobileUnknown }
            };

            if (SettingsAbstraction.Instance.RepairItemSkipContract)
                return retVal;

            var sql = $"SELECT c.Id As {nameof(EquipmentContractsData.ContractId)}, cs.CodeNumber as {nameof(EquipmentContractsData.ContractStatusCodeNumber)}, cs.Value As {nameof(EquipmentContractsData.ContractStatus)}, c.{nameof(EquipmentContractsData.PartsCovered)}, c.{nameof(EquipmentContractsData.LaborCovered)}, c.{nameof(EquipmentContractsData.CoverageStartDateTime)}, c.{nameof(EquipmentContractsData.ExpirationDate)} FROM Contract c " +
                "INNER JOIN ContractStatus cs ON c.ContractStatusId = cs.Id " +
                "INNER JOIN EquipmentContract ce ON c.Id = ce.ContractId " +
                "INNER JOIN Equipment e ON ce.EquipmentId = e.Id AND IFNULL(c.SiteId, e.SiteId) = e.SiteId " +
                "INNER JOIN Site s ON e.SiteId = s.Id " +
                "INNER JOIN Customer cus ON s.OwningCustomerId = cus.Id AND c.CustomerId = cus.Id " +
                $"WHERE c.IsDeleted = 0 AND ce.IsDeleted = 0 AND ce.Active = 1 " +
                $"AND ce.{nameof(EquipmentContract.EquipmentId)} = {equipment.Id}";
            var contractData = await CDB.QueryAsync<EquipmentContractsData>(sql);

            if (contractData != null && contractData.Any())
            {
                var isCovered = false;
                string status = LLR.Instance.NotCovered;
                bool? contractPartsCovered = false;
                bool? contractLaborCovered = false;
                DateTime? contractStartDate = null; ;
                DateTime? expirationDate = null;
                DateTime? contractPartsExpDate = null;
                DateTime? contractLaborExpDate = null;

                var subContractData = new List<EquipmentContractsData>();
                // Only the ACTIVE group starts as covered. The status text is the ContractStatus
                // value of the first contract in the chosen group.
                if (contractData.Where(x => x.ContractStatusCodeNumber == "ACTIVE").Any())
                {
                    isCovered = true;
                    subContractData = contractData.Where(x => x.ContractStatusCodeNumber == "ACTIVE").ToList();
                    status = subContractData.First().ContractStatus;
                }
                else if (contractData.Where(x => x.ContractStatusCodeNumber == "PENDING").Any())
                {
                    subContractData = contractData.Where(x => x.ContractStatusCodeNumber == "PENDING").ToList();
                    status = subContractData.First().ContractStatus;
                }
                else if (contractData.Where(x => x.ContractStatusCodeNumber == "HOLD").Any())
                {
                    subContractData = contractData.Where(x => x.ContractStatusCodeNumber == "HOLD").ToList();
                    status = subContractData.First().ContractStatus;
                }
                else if (contractData.Where(x => x.ContractStatusCodeNumber == "EXPIRED").Any())
                {
                    subContractData = contractData.Where(x => x.ContractStatusCodeNumber == "EXPIRED").ToList();
                    status = subContractData.First().ContractStatus;
                }
                else if (contractData.Where(x => x.ContractStatusCodeNumber == "QUOTED EXPIRED").Any())
                {
                    subContractData = contractData.Where(x => x.ContractStatusCodeNumber == "QUOTED EXPIRED").ToList();
                    status = subContractData.First().ContractStatus;
                }
                else if (contractData.Where(x => x.ContractStatusCodeNumber == "CANCELLED").Any())
                {
                    subContractData = contractData.Where(x => x.ContractStatusCodeNumber == "CANCELLED").ToList();
                    status = subContractData.First().ContractStatus;
                }
                else if (contractData.Where(x => x.ContractStatusCodeNumber == "CLOSED").Any())
                {
                    subContractData = contractData.Where(x => x.ContractStatusCodeNumber == "CLOSED").ToList();
                    status = subContractData.First().ContractStatus;
                }

                // Within the group this finds the latest expiration, the earliest coverage start,
                // and the latest expiration among contracts covering parts and among those
                // covering labor. A null value held in a slot is replaced by the next contract's
                // value.
                foreach (var contract in subContractData)
                {
                    if (expirationDate == null || (contract.ExpirationDate != null && expirationDate.Value < contract.ExpirationDate.Value))
                        expirationDate = contract.ExpirationDate;

                    if (contractStartDate == null || (contract.CoverageStartDateTime != null && contractStartDate.Value > contract.CoverageStartDateTime.Value))
                        contractStartDate = contract.CoverageStartDateTime;

                    // Takes the first PartsCovered value that is not false. After it becomes true
                    // or null it stops changing, and null counts as not covered below. The labor
                    // flag works the same way.
                    if (contractPartsCovered == false)
                        contractPartsCovered = contract.PartsCovered;

                    if (contract.PartsCovered == true)
                    {
                        if (contractPartsExpDate == null || (contract.ExpirationDate != null && contractPartsExpDate.Value < contract.ExpirationDate.Value))
                            contractPartsExpDate = contract.ExpirationDate;
                    }

                    if (contractLaborCovered == false)
                        contractLaborCovered = contract.LaborCovered;

                    if (contract.LaborCovered == true)
                    {
                        if (contractLaborExpDate == null || (contract.ExpirationDate != null && contractLaborExpDate.Value < contract.ExpirationDate.Value))
                            contractLaborExpDate = contract.ExpirationDate;
                    }
                }

                // An ACTIVE group whose latest expiration is before today is shown with the Value
                // of the EXPIRED ContractStatus row, or Unknown if there is no such row.
                if (isCovered)
                {
                    if (expirationDate.HasValue && expirationDate.Value.Subtract(DateTime.Today).Days < 0)
                    {
                        isCovered = false;
                        var expiredContractStatus = await CDB.FindWithQueryAsync<ContractStatus>("SELECT Value FROM ContractStatus WHERE CodeNumber == 'EXPIRED'");
                        status = expiredContractStatus == null ? LLR.Instance.MobileUnknown : expiredContractStatus.Value;
                    }
                }

                retVal["Status"] = status;
                retVal["StartDate"] = contractStartDate.HasValue ? contractStartDate.Value.ToShortDateString() : LLR.Instance.MobileUnknown;
                // An expiration date is shown only when the group is still covered and that kind
                // is covered. A covered kind with no dates shows Unknown; every other case shows
                // NotCovered.
                retVal["PartsExpDate"] = isCovered && (contractPartsCovered ?? false) ? (contractPartsExpDate != null ? contractPartsExpDate.Value.ToShortDateString() : LLR.Instance.MobileUnknown) : LLR.Instance.NotCovered;
                retVal["LaborExpDate"] = isCovered && (contractLaborCovered ?? false) ? (contractLaborExpDate != null ? contractLaborExpDate.Value.ToShortDateString() : LLR.Instance.MobileUnknown) : LLR.Instance.NotCovered;
            }
            return retVal;
        }
    }
}
