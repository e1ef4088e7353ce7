/*
 * Builds the list of property cells shown for one Equipment record on a mobile form. It checks the
 * view right first, then opens a CellProvider property session keyed by the record's Id and entity
 * name. Each field cell is created through helpers inherited from
 * BaseEquipmentRepairItemFieldProvider, then a location cell and an optional last-meter-reading
 * cell are added, and the session is closed. Edit rights, the Vista setting and the visibility
 * settings decide which cells are editable or shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Common.Models.Generated;
using ViewModels;
using Common;
using Common.Extensions;
using Common.Helpers;
using Forms.Helpers;
using Forms.Providers;
using Forms.ViewModels;
using ViewModels.Infos;
using Common.Models;
using Common.Database;

namespace Forms.FieldProviders
{
	public class BaseEquipmentFieldProvider : BaseEquipmentRepairItemFieldProvider, IEquipmentFieldProvider
	{
		/// <summary>
		/// Used both to find the location entry in the visibility settings and as the PropertyName
		/// of the location cell, so the two uses must match.
		/// </summary>
		private const string LatLongPropertyKey = "LatLong";

		public virtual async Task<IEnumerable<IPropertyCellViewModel>> GetCellViewModels(Equipment obj, bool isNew = false, List<FieldVisibilitySettings> visibilitySettings = null)
		{
			var retval = new List<IPropertyCellViewModel>();

			// Returns an empty list before the session is opened, so no reset is needed on this
			// path.
			if (!PermissionManager.Instance.HasRight<Equipment>(RightAction.View))
				return retval;

			// Stored in the inherited _equipment field before any field helper runs, and
			// overwritten on every call.
			_equipment = obj;

			// Must come before the Create helpers and is paired with ResetPropertySession at the
			// end; there is no try/finally, so an exception from an awaited call leaves the
			// session open.
			CellProvider.Instance.InitalizeForPropertySession(obj.Id, nameof(Equipment));

			// && binds tighter than ||, so the cells are editable with the general edit right, or
			// with the edit-new right only while obj.Id is negative. Example: Id -5 with only the
			// new right gives true; Id 12 with only the new right gives false.
			var hasRightToEditEquipment = (PermissionManager.Instance.HasRight<Equipment>(RightAction.Edit)
									   || PermissionManager.Instance.HasRight<Equipment>(RightAction.Edit, RightState.New)
									   && obj.Id < 0);

			var isVista = Common.Helpers.SettingsAbstraction.Instance.IsVista;

			var contractData = await EquipmentRepairItemHelper.Instance.GetEquipmentWarrantyInfoAsync(obj);
            // The warranty and contract texts use the same format string, filling its four
            // placeholders from the Status, StartDate, PartsExpDate and LaborExpDate entries in
            // that order.
            var contractText = String.Format(LLR.Instance.WarrantyContractInfoBody, contractData["Status"], contractData["StartDate"], contractData["PartsExpDate"], contractData["LaborExpDate"]);

			// Order values -2 and -1 put the two read-only info cells ahead of every other field,
			// whose values start at 10.
			retval.Add(await CreateStringField<Equipment>(GetFVS<Equipment>(visibilitySettings, "WarrantyInfo"), -2, false, "WarrantyInfo", contractText, null, LLR.Instance.WarrantyInfoHeader, null, null, true));

            var termData = await EquipmentRepairItemHelper.Instance.GetEquipmentContractInfoAsync(obj);
            var termText = String.Format(LLR.Instance.WarrantyContractInfoBody, termData["Status"], termData["StartDate"], termData["PartsExpDate"], termData["LaborExpDate"]);

			retval.Add(await CreateStringField<Equipment>(GetFVS<Equipment>(visibilitySettings, "ContractInfo"), -1, false, "ContractInfo", termText, null, LLR.Instance.ContractInfoHeader, null, null, true));

			// Inventory number, like equipment number below, is editable only when the Vista
			// setting is off as well as when the user may edit.
			retval.Add(await CreateInventoryNumberField<Equipment>(visibilitySettings, 10, hasRightToEditEquipment && !SettingsAbstraction.Instance.IsVista, obj.InventoryNumber, maxLength: 250));
			retval.Add(await CreateManufacturerNameField<Equipment>(visibilitySettings, 20, hasRightToEditEquipment, obj.ManufacturerName, maxLength: 50));
			retval.Add(await CreateSerialNumberField<Equipment>(visibilitySettings, 30, hasRightToEditEquipment, obj.Id, obj.SerialNumberId, LLR.Instance.MobileSerialNumberKey));
			retval.Add(await CreateManufacturerSerialNumberField(visibilitySettings, 33, hasRightToEditEquipment, obj.ManufacturerSerialNumber, maxLength: 50));
			retval.Add(await CreateLotNumberField(visibilitySettings, 35, hasRightToEditEquipment, obj.LotNumber, maxLength: 50));
			retval.Add(await CreateQuantityField(visibilitySettings, 36, hasRightToEditEquipment, obj.Quantity));
			retval.Add(await CreateSLAField(visibilitySettings, 37, hasRightToEditEquipment, obj.ServiceLevelAgreementId));
			retval.Add(await CreateDescriptionField<Equipment>(visibilitySettings, 40, hasRightToEditEquipment, obj.Description, maxLength: 1000));
			// Class and type are always read-only, and ?. passes null values instead of throwing
			// when the class or type is missing.
			retval.Add(await CreateEquipmentClassField<Equipment>(visibilitySettings, 41, false, obj.EquipmentClass?.Value, obj.EquipmentClass?.CodeNumber));
			retval.Add(await CreateEquipmentTypeField<Equipment>(visibilitySettings, 42, false, obj.EquipmentType?.EquipmentType, obj.EquipmentType?.Description));
			retval.Add(await CreateIsActiveField(visibilitySettings, 43, hasRightToEditEquipment, obj.IsActive));
			retval.Add(await CreateEquipmentNumberField(visibilitySettings, 44, hasRightToEditEquipment && !SettingsAbstraction.Instance.IsVista, obj.EquipmentNumber, maxLength: 50));
			retval.Add(await CreateEquipmentStatusField(visibilitySettings, 45, hasRightToEditEquipment, obj.EquipmentStatusId));
			retval.Add(await CreateInServiceDateField(visibilitySettings, 46, hasRightToEditEquipment, obj.InServiceDate));

			//---  Warranty / Contract Section
			retval.Add(await CreateWarrantyLaborField<Equipment>(visibilitySettings, 60, hasRightToEditEquipment && !isVista, obj.WarrantyLaborCovered));
			retval.Add(await CreateWarrantyPartsField<Equipment>(visibilitySettings, 80, hasRightToEditEquipment && !isVista, obj.WarrantyPartsCovered));
			retval.Add(await CreateWarrantyPartsExpirationDate(visibilitySettings, 81, hasRightToEditEquipment, obj.WarrantyPartsExpirationDate));
			// The numeric argument, not the position in retval, carries the ordering value: labor
			// expiration gets 61 to sit beside labor coverage (60), even though it is added after
			// the parts fields.
			retval.Add(await CreateWarrantyLaborExpirationDate(visibilitySettings, 61, hasRightToEditEquipment, obj.WarrantyLaborExpirationDate));
			retval.Add(await CreateTeleNumSupportField(visibilitySettings, 85, hasRightToEditEquipment, obj.ContractTelephoneSupportCovered));
			retval.Add(await CreateIsCriticalField(visibilitySettings, 90, hasRightToEditEquipment, obj.IsCritical));
			retval.Add(await CreateExtPartsField(visibilitySettings, 100, hasRightToEditEquipment, obj.ExtendedPartsPeriod));
			retval.Add(await CreateExtLaborField(visibilitySettings, 110, hasRightToEditEquipment, obj.ExtendedLaborPeriod));
			retval.Add(await CreateNotesField<Equipment>(visibilitySettings, 120, hasRightToEditEquipment, obj.Notes, maxLength: -1));


			// latlongFvs is null when visibilitySettings is null or holds no Equipment/LatLong
			// entry, and it is still passed to the GetShowOnMobile and GetMobileSortOrder
			// extensions, called here with true and 130.
			var latlongFvs = visibilitySettings?.FirstOrDefault(x => x.EntityType == nameof(Equipment) && x.FieldName == LatLongPropertyKey);

			if (latlongFvs.GetShowOnMobile(true))
			{
				retval.Add(CellBuilder.Build(latlongFvs.GetMobileSortOrder(130), () =>
				{
					// The location cell is built directly rather than through CellProvider, so its
					// entity id, type, property key and localization key are set by hand.
					var LatLong = new EntityPropertyLocationCellViewModel(obj.Latitude, obj.Longitude);

					LatLong.EntityId = obj.Id;
					LatLong.EntityType = nameof(Equipment);
					LatLong.PropertyName = LatLongPropertyKey;
					LatLong.LocalizationKey = LLR.Instance.MobileLatitudeAndLongitudeKey;

					return LatLong;
				}, false, false, 50));
			}

			retval.Add(await CreateLocationField(visibilitySettings, 140, hasRightToEditEquipment, obj.Location, maxLength: 250));

            // A null result means no reading cell is added.
            var MeterField = await GetBulkInspectMeterField(obj);

			if (MeterField != null)
			{
                // The label joins description and reading, so Description "Hours" with Reading
                // 1200 gives "Hours: 1200"; its order 130 matches the default used for the
                // location cell.
                retval.Add(CreateLastEquipmentStatusField(visibilitySettings, 130, $"{MeterField.Description}: {MeterField.Reading}", LLR.Instance.LastEquipmentReadingStatus));
			}

			//---  Binding Session Cleanup
			CellProvider.Instance.ResetPropertySession();

			// Create helpers may return null, and this filter drops them; the result is a deferred
			// query over retval, not a new list.
			return retval.Where(x => x != null);
		}
	}
}
