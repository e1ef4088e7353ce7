/*
 * Builds the property cells shown for a repair item, mixing cells that edit the repair item with
 * cells that edit its equipment. The cell session starts on the repair item. Equipment cells
 * receive two actions that point the session at the equipment and back, and blocks built here are
 * bracketed by calling those actions directly. Visibility settings from the repair item and from
 * the equipment's "RepairItemEntry" subtype decide which cells appear and where they sort. Null
 * cells are dropped and the equipment's user-defined cells are appended.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.Generic;
using Common;
using Common.Models.Generated;
using Common.Helpers;
using Common.Extensions;
using ViewModels;
using Forms.Helpers;
using Forms.ViewModels;
using Forms.Providers;
using System.ComponentModel;
using Common.Models;
using Common.Database;

namespace Forms.FieldProviders
{
	/// <summary>
	/// Provides repair item cells; a user without view rights on repair items gets an empty list.
	/// </summary>
	public class BaseRepairItemFieldProvider : BaseEquipmentRepairItemFieldProvider, IRepairItemFieldProvider
	{
		/// <summary>
		/// Captured once when the provider is created and used for the warranty coverage cells,
		/// while other cells read the setting again at call time.
		/// </summary>
		private bool isVista = SettingsAbstraction.Instance.IsVista;

		/// <summary>
		/// Used both to find the equipment's visibility setting and as the property name on the
		/// location cell.
		/// </summary>
		private const string LatLongPropertyKey = "LatLong";

		public virtual async Task<IEnumerable<IPropertyCellViewModel>> GetCellViewModels(RepairItem obj, int orderId)
		{
			var retval = new List<IPropertyCellViewModel>();

			if (!PermissionManager.Instance.HasRight<RepairItem>(RightAction.View, RightState.Any))
				return retval;

			// Starts the session on the repair item so cells created without switch actions bind
			// to obj.Id.
			CellProvider.Instance.InitalizeForPropertySession(obj.Id, typeof(RepairItem).Name);

			// A null EquipmentId is passed as 0.
			var equipment = await DM.CDB.GetEquipmentAndChildren(obj.EquipmentId ?? 0);

			// Repair item settings use an empty subtype; equipment settings are appended, and each
			// cell later picks its own entry by entity type and field name.
			var visibilitySettings = await obj.GetFieldVisibilitySettingsForModel("", false);
			visibilitySettings.AddRange(await equipment.GetFieldVisibilitySettingsForModel("RepairItemEntry"));

			// Keeps the loaded equipment on the instance; each call to this method overwrites it.
			_equipment = equipment;

			// Equipment cells are gated by the first flag and repair item cells by the second.
			var hasRightToEditEquipment = PermissionManager.Instance.HasRight<Equipment>(RightAction.Edit, RightState.Any) || (PermissionManager.Instance.HasRight<Equipment>(RightAction.Edit, RightState.Any) && obj.Id < 0);
			var hasRightToEditRepairItem = PermissionManager.Instance.HasRight<RepairItem>(RightAction.Edit, RightState.Any) || (PermissionManager.Instance.HasRight<RepairItem>(RightAction.Edit, RightState.Any) && obj.Id < 0);
			// A null EquipmentId compares false here, so it takes the same branch as a positive
			// id.
			var isNewEquipment = obj.EquipmentId < 0;

			// Points the session at the equipment; providerReset points it back at the repair
			// item.
			Action providerInitalize = () =>
			{
				CellProvider.Instance.InitalizeForPropertySession(equipment.Id, typeof(Equipment).Name);
			};

			Action providerReset = () =>
			{
				CellProvider.Instance.InitalizeForPropertySession(obj.Id, typeof(RepairItem).Name);
			};

			var warrantyContractValues = await EquipmentRepairItemHelper.Instance.GetEquipmentWarrantyInfoAsync(equipment);
			// The status dictionary fills the four placeholders of the shared body text in the
			// order Status, StartDate, PartsExpDate, LaborExpDate.
			var warrantyContract = string.Format(LLR.Instance.WarrantyContractInfoBody, warrantyContractValues["Status"], warrantyContractValues["StartDate"], warrantyContractValues["PartsExpDate"], warrantyContractValues["LaborExpDate"]);
			// Sort orders -2 and -1 put the warranty and contract summaries ahead of every other
			// cell, which start at 10.
			retval.Add(await CreateStringField<Equipment>(GetFVS<Equipment>(visibilitySettings, "WarrantyInfo"), -2, false,
				"WarrantyInfo", warrantyContract, default(int?), LLR.Instance.WarrantyInfoHeader, null, null, true));

			var serviceContractValues = await EquipmentRepairItemHelper.Instance.GetEquipmentContractInfoAsync(equipment);
			// Reuses the warranty body format, so both summaries read the same way.
			var serviceContract = string.Format(LLR.Instance.WarrantyContractInfoBody, serviceContractValues["Status"], serviceContractValues["StartDate"], serviceContractValues["PartsExpDate"], serviceContractValues["LaborExpDate"]);
			retval.Add(await CreateStringField<Equipment>(GetFVS<Equipment>(visibilitySettings, "ContractInfo"), -1, false,
				"ContractInfo", serviceContract, default(int?), LLR.Instance.ContractInfoHeader, null, null, true));

			// Falls back to the equipment's inventory number when the repair item's is blank, so
			// an empty or whitespace value shows the equipment's number; not editable on Vista.
			retval.Add(await CreateInventoryNumberField<RepairItem>(visibilitySettings, 10, hasRightToEditRepairItem && !SettingsAbstraction.Instance.IsVista, string.IsNullOrWhiteSpace(obj.InventoryNumber) ? equipment.InventoryNumber : obj.InventoryNumber, 250, default(string), providerInitalize, providerReset, true));
			retval.Add(await CreateManufacturerNameField<Equipment>(visibilitySettings, 20, hasRightToEditEquipment, equipment.ManufacturerName, 50, default(string), providerInitalize, providerReset, false));
			// Typed for the repair item and given no switch actions, yet gated by equipment edit
			// rights.
			retval.Add(await CreateSerialNumberField<RepairItem>(visibilitySettings, 20, hasRightToEditEquipment, obj.Id, equipment.SerialNumberId, LLR.Instance.MobileSerialNumberKey, true));
			retval.Add(await CreateManufacturerSerialNumberField(visibilitySettings, 23, hasRightToEditEquipment, equipment.ManufacturerSerialNumber, 50, default(string), providerInitalize, providerReset, true));
			retval.Add(await CreateLotNumberField(visibilitySettings, 25, hasRightToEditEquipment, equipment.LotNumber, 50, default(string), providerInitalize, providerReset, false));
			retval.Add(await CreateQuantityField(visibilitySettings, 26, hasRightToEditEquipment, equipment.Quantity, default(string), providerInitalize, providerReset, true));
			retval.Add(await CreateSLAField(visibilitySettings, 27, hasRightToEditEquipment, equipment.ServiceLevelAgreementId, default(string), providerInitalize, providerReset, false));
			retval.Add(await CreateDescriptionField<Equipment>(visibilitySettings, 35, hasRightToEditEquipment, equipment.Description, 1000, default(string), providerInitalize, providerReset, false));
			// Equipment class and type are always shown read-only here.
			retval.Add(await CreateEquipmentClassField<Equipment>(visibilitySettings, 40, false, equipment.EquipmentClass?.Value, equipment.EquipmentClass?.CodeNumber, default(int?), null, providerInitalize, providerReset, false));
			retval.Add(await CreateEquipmentTypeField<Equipment>(visibilitySettings, 50, false, equipment.EquipmentType?.EquipmentType, equipment.EquipmentType?.Description, default(int?), null, providerInitalize, providerReset, false));
			retval.Add(await CreateIsActiveField(visibilitySettings, 55, hasRightToEditEquipment, equipment.IsActive, null, providerInitalize, providerReset, false));
			retval.Add(await CreateEquipmentNumberField(visibilitySettings, 60, hasRightToEditEquipment && !SettingsAbstraction.Instance.IsVista, equipment.EquipmentNumber, 50, default(string), providerInitalize, providerReset, true));
			retval.Add(await CreateEquipmentStatusField(visibilitySettings, 61, hasRightToEditEquipment, equipment.EquipmentStatusId, null, providerInitalize, providerReset, true));
			retval.Add(await CreateNotesField<Equipment>(visibilitySettings, 70, hasRightToEditEquipment, equipment.Notes, -1, LLR.Instance.MobileEquipmentNotesKey, providerInitalize, providerReset, true));
			retval.Add(await CreateInServiceDateField(visibilitySettings, 75, hasRightToEditEquipment, equipment.InServiceDate, default(string), providerInitalize, providerReset, true));
			// When EquipmentId is negative, coverage cells edit the equipment's own values;
			// otherwise labor and parts coverage come from the repair item and only the expiration
			// dates come from the equipment.
			if (isNewEquipment)
			{
				// Switches the session before the block so the cells bind to the equipment, not to
				// obj.
				providerInitalize?.Invoke();
				retval.Add(await CreateWarrantyLaborField<Equipment>(visibilitySettings, 70, hasRightToEditEquipment && !isVista, equipment.WarrantyLaborCovered, default(string), providerInitalize, providerReset, true));
				retval.Add(await CreateWarrantyLaborExpirationDate(visibilitySettings, 71, hasRightToEditEquipment, equipment.WarrantyLaborExpirationDate, null, providerInitalize, providerReset, false));
				// This cell switches the session to the equipment itself, like the cells around it.
				retval.Add(await CreateWarrantyPartsField<Equipment>(visibilitySettings, 90, hasRightToEditEquipment && !isVista, equipment.WarrantyPartsCovered, default(string), providerInitalize, providerReset, true));
				retval.Add(await CreateWarrantyPartsExpirationDate(visibilitySettings, 91, hasRightToEditEquipment, equipment.WarrantyPartsExpirationDate, null, providerInitalize, providerReset, false));
				retval.Add(await CreateIsCriticalField(visibilitySettings, 93, hasRightToEditEquipment, equipment.IsCritical, default(string), providerInitalize, providerReset, true));
				retval.Add(await CreateExtPartsField(visibilitySettings, 95, hasRightToEditEquipment, equipment.ExtendedPartsPeriod, default(string), providerInitalize, providerReset, true));
				retval.Add(await CreateExtLaborField(visibilitySettings, 97, hasRightToEditEquipment, equipment.ExtendedLaborPeriod, default(string), providerInitalize, providerReset, true));
				// Restores the repair item session so later cells without actions bind to obj
				// again.
				providerReset?.Invoke();
			}
			else
			{
				// Null actions keep this cell on the repair item session.
				retval.Add(await CreateWarrantyLaborField<RepairItem>(visibilitySettings, 70, hasRightToEditEquipment && !isVista, obj.WarrantyLaborCoverage, LLR.Instance.WarrantyLaborCoverageKey, null, null, true));
				retval.Add(await CreateWarrantyLaborExpirationDate(visibilitySettings, 71, hasRightToEditEquipment, equipment.WarrantyLaborExpirationDate, null, providerInitalize, providerReset, false));
				retval.Add(await CreateWarrantyPartsField<RepairItem>(visibilitySettings, 90, hasRightToEditEquipment && !isVista, obj.WarrantyPartsCoverage, LLR.Instance.WarrantyPartsCoverageKey, null, null, true));
				retval.Add(await CreateWarrantyPartsExpirationDate(visibilitySettings, 91, hasRightToEditEquipment, equipment.WarrantyPartsExpirationDate, null, providerInitalize, providerReset, false));
			}
			// Added in both branches, after the coverage cells.
			retval.Add(await CreateTeleNumSupportField(visibilitySettings, 91, hasRightToEditEquipment, equipment.ContractTelephoneSupportCovered, default(string), providerInitalize, providerReset, false));
			// Repair item notes take no actions, so they stay bound to the repair item.
			retval.Add(await CreateNotesField<RepairItem>(visibilitySettings, 100, hasRightToEditRepairItem, obj.Notes, -1, LLR.Instance.MobileRepairItemNotesKey, default(Action), default(Action), true));

			// Looked up by hand because the location cell is built directly rather than through a
			// Create helper.
			var latLongFvs = visibilitySettings.FirstOrDefault(x => x.EntityType == nameof(Equipment) && x.FieldName == LatLongPropertyKey);
			if (latLongFvs.GetShowOnMobile(true))
			{
				// Built outside the helpers, so the session is switched explicitly around it.
				providerInitalize?.Invoke();
				retval.Add(ViewModels.CellBuilder.Build(latLongFvs.GetMobileSortOrder(110), () =>
				{
					// Seeds the cell with the equipment's coordinates and keys it to the equipment
					// id under the LatLong property.
					var entityPropertyLocationCellViewModel = new EntityPropertyLocationCellViewModel(equipment.Latitude, equipment.Longitude);
					entityPropertyLocationCellViewModel.EntityId = equipment.Id;
					entityPropertyLocationCellViewModel.PropertyName = LatLongPropertyKey;
					entityPropertyLocationCellViewModel.LocalizationKey = LLR.Instance.MobileLatitudeAndLongitudeKey;

					return entityPropertyLocationCellViewModel;
				}, false, false, 50, true
			  ));
				providerReset?.Invoke();
			}
			retval.Add(await CreateLocationField(visibilitySettings, 140, hasRightToEditEquipment, equipment.Location, 250, default(string), providerInitalize, providerReset, true));

			// Only added when a meter is found; the text joins description and reading, so
			// "Status" with reading 3 shows "Status: 3".
			var bulkInspectStatusMeter = await GetBulkInspectMeterField(equipment);
			if (bulkInspectStatusMeter != null)
			{
				retval.Add(CreateLastEquipmentStatusField(visibilitySettings, 130, $"{bulkInspectStatusMeter.Description}: {bulkInspectStatusMeter.Reading}", LLR.Instance.LastEquipmentReadingStatus, providerInitalize, providerReset, true));
			}

			// Drops the null entries the helpers returned.
			var equip = retval.Where(x => x != null);
			// User-defined equipment cells are locked and filtered by the equipment's settings
			// only.
			var udf = await equipment.UserDefinedCellViewModels(subType: "",
					typeFilter: "",
					locked: true,
					visibilitySettings: visibilitySettings.Where(x => x.EntityType == nameof(Equipment)).ToList());
			// Union also removes duplicate cells that appear in both sequences.
			return equip.Union(udf);
		}
	}
}
