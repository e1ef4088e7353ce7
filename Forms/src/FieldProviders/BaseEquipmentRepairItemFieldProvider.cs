/*
 * Builds the form cells, or property cell view models, for equipment and repair item records, and
 * keeps an equipment's active state and deactivation time in step with its status. Most
 * public-facing helpers come in pairs: one looks up the FieldVisibilitySettings entry from a list,
 * and the other takes that entry directly and passes it to a shared string, date, double, bool or
 * picker builder along with a property name. Serial number, SLA and equipment status cells query
 * CDB themselves before building. A status picker's ValueChanged handler uses the two shared
 * fields: if CreateIsActiveField has stored an IsActive cell, it updates that cell; otherwise it
 * writes IsActive and DeactivatedDateTime straight to _equipment and the database. It then records
 * a LocalChange and uploads it through whichever sync path the app settings select.
 * GetBulkInspectMeterField separately picks one meter reading to show for an equipment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Common;
using Common.Database;
using Common.Extensions;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;
using Common.Sync;
using Forms.Helpers;
using Forms.Providers;
using Forms.ViewModels;
using ViewModels;
using static Common.Database.DM;

namespace Forms.FieldProviders
{
	/// <summary>
	/// Base abstract class for EquipmentFieldProvider and RepairItemFieldProvider.  Both of those have a lot of methods that are
	/// similar or identical except for a few tweaks.  Most of the common methods are here and are virtual, overridden when needed.
	/// </summary>
	public abstract class BaseEquipmentRepairItemFieldProvider : BaseEntityFieldProvider
	{
		/// <summary>
		/// Set only by CreateIsActiveField. When it is non-null, a status change updates this cell
		/// instead of writing to the database, so calling CreateIsActiveField before the status
		/// picker is used changes which path EquipmentStatusId_ValueChanged takes.
		/// </summary>
		private EntityBoolCellViewModel _isActiveCell;
		/// <summary>
		/// The equipment record that status changes write to when no IsActive cell exists.
		/// UpdateDeactivatedDateTime dereferences it on both paths, so it must be set before a
		/// status picker fires.
		/// </summary>
		protected Equipment _equipment;

		/// <summary>
		/// Creates a serial number field using serialNumberId to get the serial
		/// </summary>
		protected Task<IPropertyCellViewModel> CreateSerialNumberField<TModel>(IEnumerable<FieldVisibilitySettings> visibilitySettings, int sortOrder, bool hasRightToEdit, int parentReferenceId
			, int? serialNumberId, string key = null, bool defaultFVSShow = true) where TModel : class, ISQLiteModel
		{
			// The visibility entry is always looked up under Equipment.SerialNumberId, even when
			// TModel is RepairItem, so both entity types share one serial visibility setting.
			FieldVisibilitySettings serialFVS = GetFVS<Equipment>(visibilitySettings, nameof(Equipment.SerialNumberId));
			return CreateSerialNumberField<TModel>(serialFVS, sortOrder, hasRightToEdit, parentReferenceId, serialNumberId, key, defaultFVSShow);
		}

		/// <summary>
		/// Creates a serial number field using serialNumberId to get the serial
		/// </summary>
		protected Task<IPropertyCellViewModel> CreateSerialNumberField(IEnumerable<FieldVisibilitySettings> visibilitySettings, int sortOrder, bool hasRightToEdit, int parentReferenceId, string parentType
			, int? serialNumberId, string key = null, bool defaultFVSShow = true)
		{
			FieldVisibilitySettings serialFVS = GetFVS<Equipment>(visibilitySettings, nameof(Equipment.SerialNumberId));
			return CreateSerialNumberField(serialFVS, sortOrder, hasRightToEdit, parentReferenceId, parentType, serialNumberId, key, defaultFVSShow);
		}

		/// <summary>
		/// Creates a serial number field using serialNumberId to get the serial
		/// </summary>
		protected Task<IPropertyCellViewModel> CreateSerialNumberField<TModel>(FieldVisibilitySettings serialFVS, int sortOrder, bool hasRightToEdit, int parentReferenceId,
			int? serialNumberId, string key = null, bool defaultFVSShow = true) where TModel : class, ISQLiteModel
		{
			// The generic overload only turns TModel into its type name. For example, TModel =
			// RepairItem gives parentType "RepairItem", which SetupSerialField later matches to
			// choose the property name.
			return CreateSerialNumberField(serialFVS, sortOrder, hasRightToEdit, parentReferenceId, typeof(TModel).Name, serialNumberId, key, defaultFVSShow);
		}

		/// <summary>
		/// Creates a serial number field using serialNumberId to get the serial
		/// </summary>
		protected async Task<IPropertyCellViewModel> CreateSerialNumberField(FieldVisibilitySettings serialFVS, int sortOrder, bool hasRightToEdit, int parentReferenceId, string parentType
			, int? serialNumberId, string key = null, bool defaultFVSShow = true)
		{
			SerialNumber serialNumber;
			IPropertyCellViewModel serialField = null;
			// Returns null when the user lacks the Equipment view right or the setting hides the
			// field on mobile. Callers must therefore accept a null cell, and no query runs in
			// that case.
			if (PermissionManager.Instance.HasRight<Equipment>(RightAction.View, RightState.Any)
			&& serialFVS.GetShowOnMobile(defaultFVSShow))
			{
				// Get the serial number model
				serialNumber = serialNumberId.HasValue
					? await CDB.FindWithQueryAsync<SerialNumber>($"SELECT {nameof(SerialNumber.Id)}, " +
						$"{nameof(SerialNumber.Serial)} FROM {nameof(SerialNumber)} WHERE {nameof(SerialNumber.Id)} = {serialNumberId}")
					: null;

				// An editable serial cell needs both the caller's edit right and a mobile-editable
				// setting. If either is missing, the field falls back to a read-only display
				// string. GetEditableOnMobile defaults to true when the setting does not say
				// otherwise.
				if (hasRightToEdit && serialFVS.GetEditableOnMobile(true))
				{
					// The factory lambda captures serialNumber from the query above. A null
					// serialNumberId therefore produces a cell with null serial text and a null id
					// rather than failing.
					serialField = CellBuilder.Build(serialFVS, () =>
					{
						// The serial cell is given the parent's id and type as well as the
						// serial's own id, so it can tie an edited serial back to the owning
						// Equipment or RepairItem.
						var serialNumberVM = new EntitySerialNumberCellViewModel(serialNumber?.Serial, serialNumber?.Id, parentReferenceId, parentType);
						SetupSerialField(serialNumberVM, parentType, parentReferenceId );
						serialNumberVM.SetTitleLocalized(key);
						return serialNumberVM;
					}, sortOrder);
				}
				else
				{
					// The read-only branch shows only the serial text under the
					// SerialNumber.Serial property name, and null when no serial was found.
					serialField = CellBuilder.Build(serialFVS, () => CellProvider.Instance.GetDisplayString(nameof(SerialNumber.Serial), serialNumber?.Serial, key), sortOrder);
				}
			}

			return serialField;
		}

		/// <summary>
		/// Points a serial cell at its owning entity and picks the property it edits. RepairItem
		/// maps to SerialNumber and Equipment maps to Serial. Any other parentType leaves
		/// PropertyName as the view model set it.
		/// </summary>
		private void SetupSerialField(EntitySerialNumberCellViewModel esncvm, string parentType, int parentId)
		{
			esncvm.EntityId = parentId;
			esncvm.EntityType = parentType;
			// The title is fixed so the user edits only the serial value, not the label.
			esncvm.IsTitleEditable = false;
			if (parentType == nameof(RepairItem))
			{
				esncvm.PropertyName = nameof(RepairItem.SerialNumber);
			}
			else if (parentType == nameof(Equipment))
			{
				esncvm.PropertyName = nameof(Equipment.Serial);
			}
		}

		/// <summary>
		/// Creates the Lot Number field
		/// </summary>
		protected Task<IPropertyCellViewModel> CreateLotNumberField(IEnumerable<FieldVisibilitySettings> visibilitySettings, int sortOrder, bool hasRightToEdit
			, string lotNumber, int? maxLength = null, string key = null, Action providerInitalize = null, Action providerReset = null, bool defaultFVSShow = true)
		{
			// Like every Equipment-keyed helper here, this looks up visibility by the Equipment
			// property name whichever entity is being shown.
			FieldVisibilitySettings lotNumberFVS = GetFVS<Equipment>(visibilitySettings, nameof(Equipment.LotNumber));
			return CreateLotNumberField(lotNumberFVS, sortOrder, hasRightToEdit, lotNumber, maxLength, key, providerInitalize, providerReset, defaultFVSShow);
		}

		/// <summary>
		/// Creates the Lot Number field
		/// </summary>
		protected Task<IPropertyCellViewModel> CreateLotNumberField(FieldVisibilitySettings lotNumberFVS, int sortOrder, bool hasRightToEdit, string lotNumber
			, int? maxLength = null, string key = null, Action providerInitalize = null, Action providerReset = null, bool defaultFVSShow = true)
		{
			// Lot number, equipment number, location and manufacturer serial number all go through
			// CreateStringField<Equipment> and differ only in the property name they pass.
			return CreateStringField<Equipment>(lotNumberFVS, sortOrder, hasRightToEdit, nameof(Equipment.LotNumber), lotNumber, maxLength, key, providerInitalize, providerReset, defaultFVSShow);
		}

		/// <summary>
		/// Creates a SLA field using slaId to get the SLA model
		/// </summary>
		protected Task<IPropertyCellViewModel> CreateSLAField(IEnumerable<FieldVisibilitySettings> visibilitySettings, int sortOrder, bool hasRightToEdit, int? slaId
			, string key = null, Action providerInitalize = null, Action providerReset = null, bool defaultFVSShow = true)
		{
			FieldVisibilitySettings slaFVS = GetFVS<Equipment>(visibilitySettings, nameof(Equipment.ServiceLevelAgreementId));
			return CreateSLAField(slaFVS, sortOrder, hasRightToEdit, slaId, key, providerInitalize, providerReset, defaultFVSShow);
		}

		/// <summary>
		/// Creates a SLA field using slaId to get the SLA model
		/// </summary>
		protected async Task<IPropertyCellViewModel> CreateSLAField(FieldVisibilitySettings slaFVS, int sortOrder, bool hasRightToEdit, int? slaId
			, string key = null, Action providerInitalize = null, Action providerReset = null, bool defaultFVSShow = true)
		{
			IPropertyCellViewModel slaField = null;
			// Visibility and the Equipment view right gate the whole field. When either fails,
			// neither providerInitalize nor providerReset runs and null is returned.
			if (PermissionManager.Instance.HasRight<Equipment>(RightAction.View, RightState.Any)
			&& slaFVS.GetShowOnMobile(defaultFVSShow))
			{
				// providerInitalize runs before any cell is built and providerReset runs after, so
				// a caller can switch provider state for just this field's construction.
				providerInitalize?.Invoke();
				if (hasRightToEdit && slaFVS.GetEditableOnMobile(true))
				{
					// Only SLAs whose IsDeleted is false are offered in the picker, and the list
					// is loaded only when the field is editable.
					List<ServiceLevelAgreement> slas = await DM.CDB.GetAllWhereAsync<ServiceLevelAgreement>(x => !x.IsDeleted);

					// isMissingDataCheck reports a value that is set but not among the loaded
					// SLAs. For example, slaId = 7 pointing at a deleted SLA is absent from slas
					// and is flagged as missing. A null slaId is never flagged.
					slaField = CellBuilder.Build(slaFVS,
						() => CellProvider.Instance.GetPicker(nameof(Equipment.ServiceLevelAgreementId), slaId, slas, false, key: key,
						isMissingDataCheck: () => slaId.HasValue && !slas.Any(sla => sla.Id == slaId)), sortOrder, false);
				}
				else
				{
					// The read-only path fetches only CodeNumber and Value for the single SLA,
					// which is all DisplayStringHelper is given to format. A null slaId skips the
					// query and formats null.
					ServiceLevelAgreement sla = slaId.HasValue
						? await CDB.FindWithQueryAsync<ServiceLevelAgreement>($"SELECT {nameof(ServiceLevelAgreement.CodeNumber)}, " +
							$"{nameof(ServiceLevelAgreement.Value)} FROM {nameof(ServiceLevelAgreement)} WHERE {nameof(ServiceLevelAgreement.Id)} = {slaId}")
						: null;

					slaField = CellBuilder.Build(slaFVS, () => CellProvider.Instance.GetDisplayString(nameof(Equipment.ServiceLevelAgreementId),
						DisplayStringHelper.Instance.GetDisplayString(sla), key), sortOrder);
				}
				// Runs after either branch has built its cell, matching the providerInitalize call
				// above.
				providerReset?.Invoke();
			}

			return slaField;
		}

		/// <summary>
		/// Creates the Equipment Number field
		/// </summary>
		protected Task<IPropertyCellViewModel> CreateEquipmentNumberField(IEnumerable<FieldVisibilitySettings> visibilitySettings, int sortOrder, bool hasRightToEdit
			, string equipmentNumber, int? maxLength = null, string key = null, Action providerInitalize = null, Action providerReset = null, bool defaultFVSShow = true)
		{
			FieldVisibilitySettings eqNumberFVS = GetFVS<Equipment>(visibilitySettings, nameof(Equipment.EquipmentNumber));
			return CreateEquipmentNumberField(eqNumberFVS, sortOrder, hasRightToEdit, equipmentNumber, maxLength, key, providerInitalize, providerReset, defaultFVSShow);
		}

		/// <summary>
		/// Creates the Equipment Number field
		/// </summary>
		protected Task<IPropertyCellViewModel> CreateEquipmentNumberField(FieldVisibilitySettings eqNumberFVS, int sortOrder, bool hasRightToEdit, string equipmentNumber, int? maxLength = null
			, string key = null, Action providerInitalize = null, Action providerReset = null, bool defaultFVSShow = true)
		{
			// Routes to the shared string builder under Equipment.EquipmentNumber, so maxLength,
			// key and the provider callbacks are handled there.
			return CreateStringField<Equipment>(eqNumberFVS, sortOrder, hasRightToEdit, nameof(Equipment.EquipmentNumber), equipmentNumber, maxLength, key, providerInitalize, providerReset, defaultFVSShow);
		}

		/// <summary>
		/// Creates the In Service date field
		/// </summary>
		protected Task<IPropertyCellViewModel> CreateInServiceDateField(IEnumerable<FieldVisibilitySettings> visibilitySettings, int sortOrder, bool hasRightToEdit, DateTime? inServiceDate
			, string key = null, Action providerInitalize = null, Action providerReset = null, bool defaultFVSShow = true)
		{
			FieldVisibilitySettings serDateFVS = GetFVS<Equipment>(visibilitySettings, nameof(Equipment.InServiceDate));
			return CreateInServiceDateField(serDateFVS, sortOrder, hasRightToEdit, inServiceDate, key, providerInitalize, providerReset, defaultFVSShow);
		}

		/// <summary>
		/// Creates the In Service date field
		/// </summary>
		protected Task<IPropertyCellViewModel> CreateInServiceDateField(FieldVisibilitySettings serDateFVS, int sortOrder, bool hasRightToEdit, DateTime? inServiceDate
			, string key = null, Action providerInitalize = null, Action providerReset = null, bool defaultFVSShow = true)
		{
			// In-service date and both warranty expiration dates are built by
			// CreateDateField<Equipment>. Only the property name and the default visibility
			// differ, and the expiration dates default to hidden.
			return CreateDateField<Equipment>(serDateFVS, sortOrder, hasRightToEdit, nameof(Equipment.InServiceDate), inServiceDate, key, providerInitalize, providerReset, defaultFVSShow);
		}

		/// <summary>
		/// Creates the Location field
		/// </summary>
		protected Task<IPropertyCellViewModel> CreateLocationField(IEnumerable<FieldVisibilitySettings> visibilitySettings, int sortOrder, bool hasRightToEdit
			, string location, int? maxLength = null, string key = null, Action providerInitalize = null, Action providerReset = null, bool defaultFVSShow = true)
		{
			FieldVisibilitySettings locationFVS = GetFVS<Equipment>(visibilitySettings, nameof(Equipment.Location));
			return CreateLocationField(locationFVS, sortOrder, hasRightToEdit, location, maxLength, key, providerInitalize, providerReset, defaultFVSShow);
		}

		/// <summary>
		/// Creates the Location field
		/// </summary>
		protected Task<IPropertyCellViewModel> CreateLocationField(FieldVisibilitySettings locationFVS, int sortOrder, bool hasRightToEdit
			, string location, int? maxLength = null, string key = null, Action providerInitalize = null, Action providerReset = null, bool defaultFVSShow = true)
		{
			return CreateStringField<Equipment>(locationFVS, sortOrder, hasRightToEdit, nameof(Equipment.Location), location, maxLength, key, providerInitalize, providerReset, defaultFVSShow);
		}

		/// <summary>
		/// Creates the Description field
		/// </summary>
		protected Task<IPropertyCellViewModel> CreateDescriptionField<TModel>(IEnumerable<FieldVisibilitySettings> visibilitySettings, int sortOrder, bool hasRightToEdit
			, string description, int? maxLength = null, string key = null, Action providerInitalize = null, Action providerReset = null, bool defaultFVSShow = true) where TModel : class, ISQLiteModel
		{
			// The property name used for both the visibility lookup and the cell comes from
			// GetDescriptionString<TModel>, so the same helper serves Equipment and RepairItem
			// descriptions.
			FieldVisibilitySettings descriptionFVS = GetFVS<TModel>(visibilitySettings, GetDescriptionString<TModel>());
			return CreateDescriptionField<TModel>(descriptionFVS, sortOrder, hasRightToEdit, description, maxLength, key, providerInitalize, providerReset, defaultFVSShow);
		}

		/// <summary>
		/// Creates the Description field
		/// </summary>
		protected Task<IPropertyCellViewModel> CreateDescriptionField<TModel>(FieldVisibilitySettings descriptionFVS, int sortOrder, bool hasRightToEdit, string description
			, int? maxLength = null, string key = null, Action providerInitalize = null, Action providerReset = null, bool defaultFVSShow = true) where TModel : class, ISQLiteModel
		{
			return CreateStringField<TModel>(descriptionFVS, sortOrder, hasRightToEdit, GetDescriptionString<TModel>(), description, maxLength, key, providerInitalize, providerReset, defaultFVSShow);
		}

		/// <summary>
		/// Creates the Last Equipment Status field
		/// </summary>
		protected IPropertyCellViewModel CreateLastEquipmentStatusField(IEnumerable<FieldVisibilitySettings> visibilitySettings, int sortOrder, string quantityInStatus
			, string propertyName, Action providerInitalize = null, Action providerReset = null, bool defaultFVSShow = true)
		{
			// Builds a display-only cell straight from sortOrder and the text. No visibility
			// lookup, permission check or provider callback is involved, so the cell is built
			// whatever the settings say.
			return CellBuilder.Build(sortOrder, () => CellProvider.Instance.GetDisplayString(propertyName,quantityInStatus.ToString()));
		}

		/// <summary>
		/// Creates a Notes field
		/// </summary>
		protected Task<IPropertyCellViewModel> CreateNotesField<TModel>(IEnumerable<FieldVisibilitySettings> visibilitySettings, int sortOrder, bool hasRightToEdit
			, string notes, int? maxLength = null, string key = null, Action providerInitalize = null, Action providerReset = null, bool defaultFVSShow = true) where TModel : class, ISQLiteModel
		{
			FieldVisibilitySettings notesFVS = GetFVS<TModel>(visibilitySettings, GetNotesString<TModel>());
			return CreateNotesField<TModel>(notesFVS, sortOrder, hasRightToEdit, notes, maxLength, key, providerInitalize, providerReset, defaultFVSShow);
		}

		/// <summary>
		/// Creates a Notes field
		/// </summary>
		protected Task<IPropertyCellViewModel> CreateNotesField<TModel>(FieldVisibilitySettings notesFVS, int sortOrder, bool hasRightToEdit, string notes
			, int? maxLength = null, string key = null, Action providerInitalize = null, Action providerReset = null, bool defaultFVSShow = true) where TModel : class, ISQLiteModel
		{
			return CreateStringField<TModel>(notesFVS, sortOrder, hasRightToEdit, GetNotesString<TModel>(), notes, maxLength, key, providerInitalize, providerReset, defaultFVSShow);
		}

		/// <summary>
		/// Creates an Inventory Number field
		/// </summary>
		protected Task<IPropertyCellViewModel> CreateInventoryNumberField<TModel>(IEnumerable<FieldVisibilitySettings> visibilitySettings, int sortOrder, bool hasRightToEdit
			, string inventoryNumber, int? maxLength = null, string key = null, Action providerInitalize = null, Action providerReset = null, bool defaultFVSShow = true) where TModel : class, ISQLiteModel
		{
			FieldVisibilitySettings inventoryNumberFVS = GetFVS<TModel>(visibilitySettings, GetInventoryNumberString<TModel>());
			return CreateInventoryNumberField<TModel>(inventoryNumberFVS, sortOrder, hasRightToEdit, inventoryNumber, maxLength, key, providerInitalize, providerReset, defaultFVSShow);
		}

		/// <summary>
		/// Creates an Inventory Number field
		/// </summary>
		protected Task<IPropertyCellViewModel> CreateInventoryNumberField<TModel>(FieldVisibilitySettings inventoryNumberFVS, int sortOrder, bool hasRightToEdit, string inventoryNumber
			, int? maxLength = null, string key = null, Action providerInitalize = null, Action providerReset = null, bool defaultFVSShow = true) where TModel : class, ISQLiteModel
		{
			return CreateStringField<TModel>(inventoryNumberFVS, sortOrder, hasRightToEdit, GetInventoryNumberString<TModel>(), inventoryNumber, maxLength, key, providerInitalize, providerReset, defaultFVSShow);
		}

		/// <summary>
		/// Creates a Manufacturer Name field
		/// </summary>
		protected Task<IPropertyCellViewModel> CreateManufacturerNameField<TModel>(IEnumerable<FieldVisibilitySettings> visibilitySettings, int sortOrder, bool hasRightToEdit
			, string manufacturerName, int? maxLength = null, string key = null, Action providerInitalize = null, Action providerReset = null, bool defaultFVSShow = false) where TModel : class, ISQLiteModel
		{
			// Manufacturer name defaults to hidden (defaultFVSShow = false), unlike most string
			// fields here, and is always keyed and bound as an Equipment property.
			FieldVisibilitySettings manufacturerNameFVS = GetFVS<Equipment>(visibilitySettings, nameof(Equipment.ManufacturerName));
			return CreateStringField<Equipment>(manufacturerNameFVS, sortOrder, hasRightToEdit, nameof(Equipment.ManufacturerName), manufacturerName, maxLength, key, providerInitalize, providerReset, defaultFVSShow);
		}

		/// <summary>
		/// Creates an Equipment Class field
		/// </summary>
		protected Task<IPropertyCellViewModel> CreateEquipmentClassField<TModel>(IEnumerable<FieldVisibilitySettings> visibilitySettings, int sortOrder, bool hasRightToEdit
			, string classValue, string classCode, int? maxLength = null, string key = null, Action providerInitalize = null, Action providerReset = null, bool defaultFVSShow = false)
		{
			// Joins code and value with a separator. For example, code "A1" and value "Pumps" give
			// "A1 - Pumps". Null parts become empty strings in the concatenation, so two nulls
			// give " - ".
			var eqClassValue = classCode + " - " + classValue;
			FieldVisibilitySettings eqClassFVS = GetFVS<Equipment>(visibilitySettings, nameof(Equipment.EquipmentClassId));
			return CreateStringField<Equipment>(eqClassFVS, sortOrder, hasRightToEdit, nameof(Equipment.EquipmentClassId), eqClassValue, maxLength, key, providerInitalize, providerReset, defaultFVSShow);
		}

		/// <summary>
		/// Creates an Equipment Type field
		/// </summary>
		protected Task<IPropertyCellViewModel> CreateEquipmentTypeField<TModel>(IEnumerable<FieldVisibilitySettings> visibilitySettings, int sortOrder, bool hasRightToEdit
			, string type, string typeDescription, int? maxLength = null, string key = null, Action providerInitalize = null, Action providerReset = null, bool defaultFVSShow = false)
		{
			// Same shape as the class field: type "T2" with description "Motor" gives "T2 -
			// Motor". The text is bound under EquipmentTypeId, not a text property.
			var eqTypeValue = type + " - " + typeDescription;
			FieldVisibilitySettings eqTypeFVS = GetFVS<Equipment>(visibilitySettings, nameof(Equipment.EquipmentTypeId));
			return CreateStringField<Equipment>(eqTypeFVS, sortOrder, hasRightToEdit, nameof(Equipment.EquipmentTypeId), eqTypeValue, maxLength, key, providerInitalize, providerReset, defaultFVSShow);
		}

		/// <summary>
		/// Creates the Extended Labor Period field
		/// </summary>
		protected Task<IPropertyCellViewModel> CreateExtLaborField(IEnumerable<FieldVisibilitySettings> visibilitySettings, int sortOrder, bool hasRightToEdit
			, int? extLaborPeriod, string key = null, Action providerInitalize = null, Action providerReset = null, bool defaultFVSShow = true)
		{
			FieldVisibilitySettings extendedLaborFVS = GetFVS<Equipment>(visibilitySettings, nameof(Equipment.ExtendedLaborPeriod));
			return CreateExtLaborField(extendedLaborFVS, sortOrder, hasRightToEdit, extLaborPeriod, key, providerInitalize, providerReset, defaultFVSShow);
		}

		/// <summary>
		/// Creates the Extended Labor Period field
		/// </summary>
		protected Task<IPropertyCellViewModel> CreateExtLaborField(FieldVisibilitySettings extendedLaborFVS, int sortOrder, bool hasRightToEdit
			, int? extLaborPeriod, string key = null, Action providerInitalize = null, Action providerReset = null, bool defaultFVSShow = true)
		{
			// The int? period converts implicitly to the double? that CreateDoubleField takes. For
			// example, 12 becomes 12.0, and null stays null.
			return CreateDoubleField<Equipment>(extendedLaborFVS, sortOrder, hasRightToEdit, nameof(Equipment.ExtendedLaborPeriod), extLaborPeriod, key, providerInitalize, providerReset, defaultFVSShow);
		}

		/// <summary>
		/// Creates the Quantity field
		/// </summary>
		protected Task<IPropertyCellViewModel> CreateQuantityField(IEnumerable<FieldVisibilitySettings> visibilitySettings, int sortOrder, bool hasRightToEdit
			, double? quantity, string key = null, Action providerInitalize = null, Action providerReset = null, bool defaultFVSShow = true)
		{
			FieldVisibilitySettings quantityFVS = GetFVS<Equipment>(visibilitySettings, nameof(Equipment.Quantity));
			// Quantity has only the settings-list overload and, like the period fields, is built
			// as a double field under an Equipment property name.
			return CreateDoubleField<Equipment>(quantityFVS, sortOrder, hasRightToEdit, nameof(Equipment.Quantity), quantity, key, providerInitalize, providerReset, defaultFVSShow);
		}

		/// <summary>
		/// Creates the Equipment Status picker field
		/// </summary>
		protected async Task<IPropertyCellViewModel> CreateEquipmentStatusField(IEnumerable<FieldVisibilitySettings> visibilitySettings, int sortOrder, bool hasRightToEdit
			, int? equipmentStatusId, string key = null, Action providerInitalize = null, Action providerReset = null, bool defaultFVSShow = true)
		{
			IPropertyCellViewModel statusField = null;
			FieldVisibilitySettings statusFVS = GetFVS<Equipment>(visibilitySettings, nameof(Equipment.EquipmentStatusId));
			// Unlike the SLA and serial fields, this checks only visibility and no view right.
			// Editing is controlled solely by isEditable: hasRightToEdit.
			if(statusFVS.GetShowOnMobile(defaultFVSShow))
			{
				providerInitalize?.Invoke();
				// Statuses come from GetAllCodesForListAsync rather than an IsDeleted filter. A
				// stored id outside that list is flagged by isMissingDataCheck, and the picker
				// still builds.
				List<EquipmentStatus> statuses = await DM.CDB.GetAllCodesForListAsync<EquipmentStatus>();
                statusField = CellBuilder.Build(statusFVS, () => CellProvider.Instance.GetPicker(nameof(Equipment.EquipmentStatusId),
                    equipmentStatusId, statuses, false, key: key, isMissingDataCheck: () => equipmentStatusId.HasValue && !statuses.Any(sla => sla.Id == equipmentStatusId)), sortOrder, isEditable: hasRightToEdit);

				// Attaching the handler here is what links a status change to the equipment's
				// IsActive flag and deactivation time. Each cell built by this method gets its own
				// subscription.
				statusField.ValueChanged += EquipmentStatusId_ValueChanged;

				providerReset?.Invoke();
			}

			return statusField;
		}

		/// <summary>
		/// Reacts to a new status choice by copying that status's IsActive onto the equipment. This
		/// is async void, so callers cannot await it, and an exception in the database or upload
		/// calls is not returned to the picker.
		/// </summary>
		private async void EquipmentStatusId_ValueChanged(object sender, EventArgs e)
		{
			// Any sender that is not a status picker is ignored, so the handler is safe only on
			// cells built as EntityPickerViewModel<EquipmentStatus>.
			var equipmentStatusPicker = sender as EntityPickerViewModel<EquipmentStatus>;

			if (equipmentStatusPicker == null)
			{
				return;
			}

			// Reads the chosen status by SelectedIndex, so the index must point inside Items when
			// the event fires.
			var result = equipmentStatusPicker.Items[equipmentStatusPicker.SelectedIndex];

			// With no IsActive cell, the change is persisted directly. With one, only the cell is
			// updated, and saving is left to whatever handles that cell's binding.
			if (_isActiveCell == null)
			{
				if (_equipment != null)
				{
					// Nothing happens when the new status's IsActive already matches, so
					// reselecting a status with the same activity writes nothing and uploads
					// nothing.
					if (result.IsActive != _equipment.IsActive)
					{
						_equipment.IsActive = result.IsActive;
						// The id is translated before the UPDATE and the LocalChange, so both use
						// the value TranslateId returns rather than the one the equipment was
						// loaded with.
						_equipment.Id = await CDB.TranslateId(typeof(Equipment).Name, _equipment.Id);
						await CDB.ExecuteAsync($"UPDATE {nameof(Equipment)} SET {nameof(Equipment.IsActive)} = {_equipment.IsActive} WHERE {nameof(ISQLiteModel.Id)} = {_equipment.Id}");
						// Only a positive id produces a LocalChange and upload. For a non-positive
						// id, only the local UPDATE above runs.
						if (_equipment.Id > 0)
						{
							Equipment oldEquip = _equipment;
							// The change records IsActive with a null old value and the new
							// value's string form, for example "False".
							var lc = new LocalChange(oldEquip
								,nameof(Equipment.IsActive)
								, null
								, _equipment.IsActive.ToString());

							await CDB.SaveLocalChange(lc);

							// The same LocalChange goes to exactly one uploader, chosen by the
							// UseNewSync setting at the time of the change.
							if (DependencyManager.GetService<IAppSettings>().UseNewSync)
							{
								await SyncDataController.Instance.UploadChange(lc);
							}
							else
							{
								await MainSync.Instance.UploadChange(lc);
							}
						}
						// Runs after IsActive has been saved, so the deactivation time follows the
						// value just written.
						await UpdateDeactivatedDateTime(_equipment.IsActive);
					}
				}
			}
			else
			{
				// Compares against the cell's current value, so a status with the same IsActive as
				// the cell leaves both the cell and the deactivation time alone.
				if (result.IsActive != _isActiveCell.Value)
				{
					_isActiveCell.Value = result.IsActive;
					// Pushes the new value through the cell's binding, since setting Value alone
					// is followed by this explicit trigger.
					_isActiveCell.TriggerValueBinding();
					// Reaches _equipment even on this cell path, and uses its Id without the
					// TranslateId step the direct path performs.
					await UpdateDeactivatedDateTime(_isActiveCell.Value);
				}
			}
		}

		/// <summary>
		/// Sets or clears _equipment.DeactivatedDateTime to match isActive, saves it locally and,
		/// for a positive id, records and uploads the change. A null isActive takes the else branch
		/// and is treated as inactive.
		/// </summary>
		private async Task UpdateDeactivatedDateTime(bool?isActive)
		{
			if (isActive == true)
			{
				// Captures the previous time before clearing it. When there was none,
				// DateTime.MinValue stands in so the LocalChange still carries a formatted old
				// value.
				DateTime oldValue = (_equipment.DeactivatedDateTime != null) ? _equipment.DeactivatedDateTime.GetValueOrDefault() : DateTime.MinValue;
				_equipment.DeactivatedDateTime = null;
				// Reactivation always writes NULL, even when the date was already empty.
				await CDB.ExecuteAsync($"UPDATE {nameof(Equipment)} SET {nameof(Equipment.DeactivatedDateTime)} = NULL WHERE {nameof(ISQLiteModel.Id)} = {_equipment.Id}");
				if (_equipment.Id > 0)
				{
					// Old value is the formatted previous time and new value is null, the reverse
					// of the deactivation record below.
					var lc = new LocalChange(_equipment, nameof(Equipment.DeactivatedDateTime), oldValue.GetRENTADEXUpdateFormatString(), null);
					await CDB.SaveLocalChange(lc);
					if (DependencyManager.GetService<IAppSettings>().UseNewSync)
					{
						await SyncDataController.Instance.UploadChange(lc);
					}
					else
					{
						await MainSync.Instance.UploadChange(lc);
					}
				}
			}
			else
			{
				// Deactivation is stamped with the current UTC time, overwriting any earlier
				// deactivation time.
				_equipment.DeactivatedDateTime = DateTime.UtcNow;
				// The database column receives the time as Ticks, while the LocalChange below uses
				// the GetRENTADEXUpdateFormatString form of the same value, so the two records
				// hold different representations.
				await CDB.ExecuteAsync($"UPDATE {nameof(Equipment)} SET {nameof(Equipment.DeactivatedDateTime)} = {_equipment.DeactivatedDateTime.Value.Ticks} WHERE {nameof(ISQLiteModel.Id)} = {_equipment.Id}");

				if (_equipment.Id > 0)
				{
					var lc = new LocalChange(_equipment, nameof(Equipment.DeactivatedDateTime), null, _equipment.DeactivatedDateTime.Value.GetRENTADEXUpdateFormatString());
					await CDB.SaveLocalChange(lc);
					if (DependencyManager.GetService<IAppSettings>().UseNewSync)
					{
						await SyncDataController.Instance.UploadChange(lc);
					}
					else
					{
						await MainSync.Instance.UploadChange(lc);
					}
				}
			}
		}

		/// <summary>
		/// Builds the IsActive cell and remembers it in _isActiveCell, which switches later status
		/// changes to the cell-only path. It defaults to hidden.
		/// </summary>
		protected async Task<IPropertyCellViewModel> CreateIsActiveField(IEnumerable<FieldVisibilitySettings> visibilitySettings, int sortOrder, bool hasRightToEdit
			, bool? IsActive, string key = null, Action providerInitalize = null, Action providerReset = null, bool defaultFVSShow = false)
		{
			IPropertyCellViewModel isActiveField;
			// The last argument false is passed the same way as for the other bool fields here.
			isActiveField = await CreateBoolField<Equipment>(GetFVS<Equipment>(visibilitySettings, nameof(Equipment.IsActive)), sortOrder,
				hasRightToEdit, nameof(Equipment.IsActive), IsActive, key, providerInitalize, providerReset, defaultFVSShow, false);
			// A direct cast, so a cell of another type throws InvalidCastException. A null result
			// is allowed, leaves _isActiveCell null and keeps the direct-write path in use.
			_isActiveCell = (EntityBoolCellViewModel) isActiveField;

			return _isActiveCell;
		}

		/// <summary>
		/// Creates the Warranty Parts Expiration Date field
		/// </summary>
		protected Task<IPropertyCellViewModel> CreateWarrantyPartsExpirationDate(IEnumerable<FieldVisibilitySettings> visibilitySettings, int sortOrder, bool hasRightToEdit
			, DateTime? expirationDate, string key = null, Action providerInitalize = null, Action providerReset = null, bool defaultFVSShow = false)
		{
			// Hidden by default; otherwise identical in flow to the in-service date field.
			FieldVisibilitySettings warrantyPartsExpirationDateFVS = GetFVS<Equipment>(visibilitySettings, nameof(Equipment.WarrantyPartsExpirationDate));
			return CreateDateField<Equipment>(warrantyPartsExpirationDateFVS, sortOrder, hasRightToEdit, nameof(Equipment.WarrantyPartsExpirationDate), expirationDate, key, providerInitalize, providerReset, defaultFVSShow);
		}

		/// <summary>
		/// Creates the Extended Parts Period field
		/// </summary>
		protected Task<IPropertyCellViewModel> CreateExtPartsField(IEnumerable<FieldVisibilitySettings> visibilitySettings, int sortOrder, bool hasRightToEdit
			, int? extPartsPeriod, string key = null, Action providerInitalize = null, Action providerReset = null, bool defaultFVSShow = true)
		{
			FieldVisibilitySettings extendedPartsFVS = GetFVS<Equipment>(visibilitySettings, nameof(Equipment.ExtendedPartsPeriod));
			return CreateExtPartsField(extendedPartsFVS, sortOrder, hasRightToEdit, extPartsPeriod, key, providerInitalize, providerReset, defaultFVSShow);
		}

		/// <summary>
		/// Creates the Extended Parts Period field
		/// </summary>
		protected Task<IPropertyCellViewModel> CreateExtPartsField(FieldVisibilitySettings extendedPartsFVS, int sortOrder, bool hasRightToEdit
			, int? extPartsPeriod, string key = null, Action providerInitalize = null, Action providerReset = null, bool defaultFVSShow = true)
		{
			return CreateDoubleField<Equipment>(extendedPartsFVS, sortOrder, hasRightToEdit, nameof(Equipment.ExtendedPartsPeriod), extPartsPeriod, key, providerInitalize, providerReset, defaultFVSShow);
		}


		/// <summary>
		/// Creates the Warranty Labor Expiration Date field
		/// </summary>
		protected Task<IPropertyCellViewModel> CreateWarrantyLaborExpirationDate(IEnumerable<FieldVisibilitySettings> visibilitySettings, int sortOrder, bool hasRightToEdit
			, DateTime? expirationDate, string key = null, Action providerInitalize = null, Action providerReset = null, bool defaultFVSShow = false)
		{
			// Hidden by default like the parts expiration date, and bound to
			// Equipment.WarrantyLaborExpirationDate.
			FieldVisibilitySettings warrantyLaborExpirationDateFVS = GetFVS<Equipment>(visibilitySettings, nameof(Equipment.WarrantyLaborExpirationDate));
			return CreateDateField<Equipment>(warrantyLaborExpirationDateFVS, sortOrder, hasRightToEdit, nameof(Equipment.WarrantyLaborExpirationDate), expirationDate, key, providerInitalize, providerReset, defaultFVSShow);
		}

		/// <summary>
		/// Creates the Tele Num Support field
		/// </summary>
		protected Task<IPropertyCellViewModel> CreateTeleNumSupportField(IEnumerable<FieldVisibilitySettings> visibilitySettings, int sortOrder, bool hasRightToEdit
			, bool? teleSupportFlag, string key = null, Action providerInitalize = null, Action providerReset = null, bool defaultFVSShow = true)
		{
			FieldVisibilitySettings telSupportFVS = GetFVS<Equipment>(visibilitySettings, nameof(Equipment.ContractTelephoneSupportCovered));
			return CreateTeleNumSupportField(telSupportFVS, sortOrder, hasRightToEdit, teleSupportFlag, key, providerInitalize, providerReset, defaultFVSShow);
		}

		/// <summary>
		/// Creates the Tele Num Support field
		/// </summary>
		protected Task<IPropertyCellViewModel> CreateTeleNumSupportField(FieldVisibilitySettings telSupportFVS, int sortOrder, bool hasRightToEdit
			, bool? teleSupportFlag, string key = null, Action providerInitalize = null, Action providerReset = null, bool defaultFVSShow = true)
		{
			// Bound to Equipment.ContractTelephoneSupportCovered through the shared bool builder.
			return CreateBoolField<Equipment>(telSupportFVS, sortOrder, hasRightToEdit, nameof(Equipment.ContractTelephoneSupportCovered), teleSupportFlag, key, providerInitalize, providerReset, defaultFVSShow, false);
		}

		/// <summary>
		/// CreatesS the Is Critical Field
		/// </summary>
		protected Task<IPropertyCellViewModel> CreateIsCriticalField(IEnumerable<FieldVisibilitySettings> visibilitySettings, int sortOrder, bool hasRightToEdit
			, bool? isCritialFlag, string key = null, Action providerInitalize = null, Action providerReset = null, bool defaultFVSShow = true)
		{
			FieldVisibilitySettings isCriticalFVS = GetFVS<Equipment>(visibilitySettings, nameof(Equipment.IsCritical));
			return CreateIsCriticalField(isCriticalFVS, sortOrder, hasRightToEdit, isCritialFlag, key, providerInitalize, providerReset, defaultFVSShow);
		}

		/// <summary>
		/// CreatesS the Is Critical Field
		/// </summary>
		protected Task<IPropertyCellViewModel> CreateIsCriticalField(FieldVisibilitySettings telSupportFVS, int sortOrder, bool hasRightToEdit
			, bool? isCritialFlag, string key = null, Action providerInitalize = null, Action providerReset = null, bool defaultFVSShow = true)
		{
			// Built the same way as the telephone support flag, but bound to Equipment.IsCritical.
			return CreateBoolField<Equipment>(telSupportFVS, sortOrder, hasRightToEdit, nameof(Equipment.IsCritical), isCritialFlag, key, providerInitalize, providerReset, defaultFVSShow, false);
		}

		/// <summary>
		/// Creates the Warranty Labor Covered field
		/// </summary>
		protected Task<IPropertyCellViewModel> CreateWarrantyLaborField<TModel>(IEnumerable<FieldVisibilitySettings> visibilitySettings, int sortOrder, bool hasRightToEdit
			, bool? warrantyLaborFlag, string key = null, Action providerInitalize = null, Action providerReset = null, bool defaultFVSShow = true) where TModel : class, ISQLiteModel
		{
			FieldVisibilitySettings warrantyLaborCoveredFVS = GetFVS<TModel>(visibilitySettings, GetWarrantyLaborString<TModel>());
			return CreateWarrantyLaborField<TModel>(warrantyLaborCoveredFVS, sortOrder, hasRightToEdit, warrantyLaborFlag, key, providerInitalize, providerReset, defaultFVSShow);
		}


		/// <summary>
		/// Creates the Warranty Labor Covered field
		/// </summary>
		protected Task<IPropertyCellViewModel> CreateWarrantyLaborField<TModel>(FieldVisibilitySettings warrantyLaborCoveredFVS, int sortOrder, bool hasRightToEdit
			, bool? warrantyLaborFlag, string key = null, Action providerInitalize = null, Action providerReset = null, bool defaultFVSShow = true) where TModel : class, ISQLiteModel
		{
			// The bound property name comes from GetWarrantyLaborString<TModel>, so the visibility
			// lookup and the cell use the same name.
			return CreateBoolField<TModel>(warrantyLaborCoveredFVS, sortOrder, hasRightToEdit, GetWarrantyLaborString<TModel>(), warrantyLaborFlag, key, providerInitalize, providerReset, defaultFVSShow, false);
		}

		/// <summary>
		/// Creates the Warranty Parts Covered field
		/// </summary>
		protected Task<IPropertyCellViewModel> CreateWarrantyPartsField<TModel>(IEnumerable<FieldVisibilitySettings> visibilitySettings, int sortOrder, bool hasRightToEdit
			, bool? warrantyPartsFlag, string key = null, Action providerInitalize = null, Action providerReset = null, bool defaultFVSShow = true) where TModel : class, ISQLiteModel
		{
			FieldVisibilitySettings warrantyPartsCoveredFVS = GetFVS<TModel>(visibilitySettings, GetWarrantyPartsString<TModel>());
			return CreateWarrantyPartsField<TModel>(warrantyPartsCoveredFVS, sortOrder, hasRightToEdit, warrantyPartsFlag, key, providerInitalize, providerReset, defaultFVSShow);
		}

		/// <summary>
		/// Creates the Warranty Parts Covered field
		/// </summary>
		protected Task<IPropertyCellViewModel> CreateWarrantyPartsField<TModel>(FieldVisibilitySettings warrantyPartsCoveredFVS, int sortOrder, bool hasRightToEdit
			, bool? warrantyPartsFlag, string key = null, Action providerInitalize = null, Action providerReset = null, bool defaultFVSShow = true) where TModel : class, ISQLiteModel
		{
			return CreateBoolField<TModel>(warrantyPartsCoveredFVS, sortOrder, hasRightToEdit, GetWarrantyPartsString<TModel>(), warrantyPartsFlag, key, providerInitalize, providerReset, defaultFVSShow, false);
		}

		/// <summary>
		/// Creates the Manufacturer Serial Number field
		/// </summary>
		protected Task<IPropertyCellViewModel> CreateManufacturerSerialNumberField(IEnumerable<FieldVisibilitySettings> visibilitySettings, int sortOrder, bool hasRightToEdit
			, string manufacturerSerialNumber, int? maxLength = null, string key = null, Action providerInitalize = null, Action providerReset = null, bool defaultFVSShow = true)
		{
			FieldVisibilitySettings manufacturerSerialNumberFVS = GetFVS<Equipment>(visibilitySettings, nameof(Equipment.ManufacturerSerialNumber));
			return CreateManufacturerSerialNumberField(manufacturerSerialNumberFVS, sortOrder, hasRightToEdit, manufacturerSerialNumber, maxLength, key, providerInitalize, providerReset, defaultFVSShow);
		}

		/// <summary>
		/// Creates the Manufacturer Serial Number field
		/// </summary>
		protected Task<IPropertyCellViewModel> CreateManufacturerSerialNumberField(FieldVisibilitySettings manufacturerSerialNumberFVS, int sortOrder, bool hasRightToEdit
			, string manufacturerSerialNumber, int? maxLength = null, string key = null, Action providerInitalize = null, Action providerReset = null, bool defaultFVSShow = true)
		{
			return CreateStringField<Equipment>(manufacturerSerialNumberFVS, sortOrder, hasRightToEdit, nameof(Equipment.ManufacturerSerialNumber), manufacturerSerialNumber, maxLength, key, providerInitalize, providerReset, defaultFVSShow);
		}

		#region Helper Methods for CreateWarrantyLaborField, CreateWarrantyPartsField, and CreateInventoryNumberField

		/// <summary>
		/// Each helper passes both entity property names to GetCorrectPropertyName along with
		/// TModel. Where the two entities name the property differently, as here with
		/// WarrantyLaborCovered and WarrantyLaborCoverage, the choice depends on TModel.
		/// </summary>
		protected string GetWarrantyLaborString<TModel>() where TModel : class, ISQLiteModel
		{
			return GetCorrectPropertyName<TModel, Equipment, RepairItem>(nameof(Equipment.WarrantyLaborCovered), nameof(RepairItem.WarrantyLaborCoverage));
		}

		protected string GetWarrantyPartsString<TModel>() where TModel : class, ISQLiteModel
		{
			return GetCorrectPropertyName<TModel, Equipment, RepairItem>(nameof(Equipment.WarrantyPartsCovered), nameof(RepairItem.WarrantyPartsCoverage));
		}

		protected string GetInventoryNumberString<TModel>() where TModel : class, ISQLiteModel
		{
			// Both names passed here are InventoryNumber, so the result is the same string
			// whichever TModel is used.
			return GetCorrectPropertyName<TModel, Equipment, RepairItem>(nameof(Equipment.InventoryNumber), nameof(RepairItem.InventoryNumber));
		}

		protected string GetNotesString<TModel>() where TModel : class, ISQLiteModel
		{
			return GetCorrectPropertyName<TModel, Equipment, RepairItem>(nameof(Equipment.Notes), nameof(RepairItem.Notes));
		}

		protected string GetDescriptionString<TModel>() where TModel : class, ISQLiteModel
		{
			return GetCorrectPropertyName<TModel, Equipment, RepairItem>(nameof(Equipment.Description), nameof(RepairItem.Description));
		}
		#endregion Helper Methods for CreateWarrantyLaborField, CreateWarrantyPartsField, and CreateInventoryNumberField

		/// <summary>
		/// Gets the most recent Bulk Inspect meter reading, assuming there are meters associated with Bulk Inspect on the mobile device
		/// and this equipment has meter readings associated with those meters
		/// </summary>
		protected async Task<EquipmentMeterReading> GetBulkInspectMeterField(Equipment equipment)
		{
			// Picks one meter reading to show for the equipment. A fail reading in the newest
			// reading group is preferred; otherwise the group's newest reading is returned.
			// Returns null when the equipment has no bulk inspect readings.
			EquipmentMeterReading resultForLatestReading = null;
			var reading = new List<EquipmentMeterReading>();
			var eqMeters = new List<EquipmentMeter>();
			// The fail type is a MeterType whose CodeNumber equals nameof of the FAIL constant,
			// which is its identifier text "FAIL", and which is linked from a primary CellButton.
			// It stays null when no such type exists.
			MeterType failMeterType = null;
			// Get the Fail meter type
			failMeterType = await CDB.FindWithQueryAsync<MeterType>(
				$"SELECT mt.{nameof(MeterType.Id)}, mt.{nameof(MeterType.CodeNumber)} " +
				$"FROM {nameof(MeterType)} mt " +
				$"INNER JOIN {nameof(CellButton)} cb ON cb.{nameof(CellButton.LinkedObjectId)} = mt.{nameof(ISQLiteModel.Id)} " +
				$"WHERE cb.{nameof(CellButton.IsPrimary)} = 1 " +
				$"AND mt.{nameof(MeterType.CodeNumber)} == '{nameof(Constants.METER_READING.METER_TYPE.FAIL)}'");

			// Get all the meter readings associated with Bulk Inspect
			string query = $"SELECT DISTINCT emr.* " +
				$"FROM {nameof(EquipmentMeterReading)} emr " +
				$"INNER JOIN {nameof(EquipmentMeter)} em ON emr.{nameof(EquipmentMeterReading.MeterId)} = em.{nameof(EquipmentMeter.Id)} " +
				$"INNER JOIN {nameof(MeterType)} mt ON em.{nameof(EquipmentMeter.MeterTypeId)} = mt.{nameof(MeterType.Id)} " +
				$"INNER JOIN {nameof(CellButton)} cb ON cb.{nameof(CellButton.LinkedObjectId)} = mt.{nameof(ISQLiteModel.Id)} " +
				$"WHERE cb.{nameof(CellButton.TargetPage)} = '{nameof(Constants.TaskButtons.LINK_TYPE.BulkInspect)}' " +
				$"AND cb.{nameof(CellButton.IsPrimary)} = 1 " +
				$"AND em.{nameof(EquipmentMeter.EquipmentId)} = {equipment.Id} " +
				$"ORDER BY emr.{nameof(EquipmentMeterReading.DateMeterRead)} DESC, emr.{nameof(EquipmentMeterReading.OrderId)}";

			// Readings come back newest DateMeterRead first, ties ordered by ascending OrderId.
			// Only meters of this equipment whose type has a primary CellButton with TargetPage
			// set to nameof the BulkInspect constant are included.
			reading = await CDB.QueryAsync<EquipmentMeterReading>(query);

			// Loads just Id and MeterTypeId for the meters that appear in the readings, which is
			// enough to find the meter whose type is the fail type.
			eqMeters = await CDB.QueryAsync<EquipmentMeter>($"SELECT {nameof(EquipmentMeter.Id)}, {nameof(EquipmentMeter.MeterTypeId)} " +
				$"FROM {nameof(EquipmentMeter)} " +
				$"WHERE {nameof(EquipmentMeter.Id)} IN ({String.Join(", ", reading.Select(x => x.MeterId))})");

			// An equipment with no bulk inspect readings returns null before any grouping is done.
			if (!reading.Any())
			{
				return null;
			}


			// Get the latest datetime readings 
			var latestDateTimeReadings = reading.Where(r => r.OrderId == reading.FirstOrDefault().OrderId);

			// Check if there was a fail first
			var failMeter = eqMeters.FirstOrDefault(m => failMeterType != null && m.MeterTypeId == failMeterType.Id);
			// The group is every reading sharing the OrderId of the first, newest reading. For
			// example, readings (order 12, meter 3), (order 12, meter 9) and (order 10, meter 3)
			// give a group of the two order-12 readings. SingleOrDefault then expects at most one
			// of them on the fail meter and throws if there are two.
			EquipmentMeterReading failReading = latestDateTimeReadings != null ? latestDateTimeReadings.SingleOrDefault(x => x.MeterId == failMeter?.Id) : null;
			// If meter 9 in that example is the fail meter, its reading is returned. Otherwise the
			// group's reading with the latest DateMeterRead is returned.
			resultForLatestReading = failReading == null
				? latestDateTimeReadings.OrderByDescending(r => r.DateMeterRead).FirstOrDefault()
				: failReading;

			return resultForLatestReading;
		}
	}
}
