/*
 * Builds the editable cells for an order segment form, checking view and edit rights and the
 * per-field visibility settings, and loading lookup lists such as statuses, jobs, components,
 * modifiers and call types from DM.CDB. The job, component, modifier, description and flat-rate
 * cells are stored in instance fields so their ValueChanged handlers can act on each other after
 * the form is built. Job, component and modifier changes rebuild the description text. The segment
 * flat rate and the line flat rates lock each other out. Status picks are routed through a
 * confirmation prompt before they are applied. The handlers only see cells from the latest
 * GetCellViewModels call, so that call must come first.
 */
using Common.Database;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;
using Coms = Forms.Providers.CellProvider;
using Common.Extensions;
using Forms.Helpers;
using Forms.ViewModels;
using Pelravel.MobileServices.Abstractions;
using SQLite;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using ViewModels;
using ViewModels.Infos;

namespace Forms.FieldProviders
{
	public class BaseOrderSegmentFieldProvider : BaseOrderRepairItemIdPickerFieldProvider, IOrderSegmentFieldProvider
	{
		/// <summary>
		/// Each cell field is assigned only when its field is shown, and otherwise keeps whatever
		/// the previous GetCellViewModels call left, so the handlers check them for null.
		/// </summary>
		private EntityStringCellViewModel _descriptionCell;
		private EntityPickerViewModel<Job> _jobCell;
		private EntityPickerViewModel<Component> _componentCell;
		private EntityPickerViewModel<Modifier> _modifierCell;
		private IPropertyCellViewModel _standardFlatRateCell;
		private IPropertyCellViewModel _inventoryFlatRateCell;
		private IPropertyCellViewModel _serviceTechFlatRateCell;
		private IPropertyCellViewModel _inspectionFlatRateCell;
		private IPropertyCellViewModel _taskFlatRateCell;

		/// <summary>
		/// Used by CodeCellOnValueChanged to write the description straight to the database when no
		/// description cell was built.
		/// </summary>
		private int _orderSegmentId;

		/// <summary>
		/// Supplies the OrderSegment property name that the inherited repair item picker logic
		/// works with.
		/// </summary>
		protected override string GetRepairItemPickerString()
		{
			return nameof(OrderSegment.RepairItemId);
		}

		public virtual async Task<IEnumerable<IPropertyCellViewModel>> GetCellViewModels(OrderSegment obj, List<FieldVisibilitySettings> visibilitySettings, bool allowEditWithRights)
		{
			var vistaCompanyFinder = DependencyManager.GetService<IVistaCompanyFinder>();
			var cellViewModels = new List<IPropertyCellViewModel>();

			// Without the view right the caller gets an empty list and no session is started.
			if (!PermissionManager.Instance.HasRight<OrderSegment>(RightAction.View))
				return cellViewModels;

			// Starts the cell provider's property session for this segment before the
			// Coms.Instance getters below are used.
			Coms.Instance.InitalizeForPropertySession(obj.Id, nameof(OrderSegment));

			// An Id of zero or less marks a segment that has not been saved yet.
			var isOrderSegmentNew = obj.Id <= 0;
			_orderSegmentId = obj.Id;

			// The caller's flag must be true, and the user needs either the general edit right or
			// the edit-new right on an unsaved segment. With only the edit-new right, Id 0 gives
			// true and Id 5 gives false.
			var canEdit = allowEditWithRights && (PermissionManager.Instance.HasRight<OrderSegment>(RightAction.Edit) || (PermissionManager.Instance.HasRight<OrderSegment>(RightAction.Edit, RightState.New) && isOrderSegmentNew));

			var segmentNumber = visibilitySettings.FirstOrDefault(x => x.EntityType == nameof(OrderSegment) && x.FieldName == nameof(OrderSegment.SegmentNumber));
			// In Vista mode, a segment with no LastIntegratedDateTime shows the localized
			// new-segment text instead of its own SegmentNumber.
			if (segmentNumber.GetShowOnMobile(true))
				cellViewModels.Add(CellBuilder.Build(segmentNumber, () => Coms.Instance.GetRequiredString("SegmentNumber", Common.Helpers.SettingsAbstraction.Instance.IsVista && !obj.LastIntegratedDateTime.HasValue ? LLR.Instance.MobileNewSegment : obj.SegmentNumber), 10, isEditable: canEdit));

			var description = visibilitySettings.FirstOrDefault(x => x.EntityType == nameof(OrderSegment) && x.FieldName == nameof(OrderSegment.Description));
			if (description.GetShowOnMobile(true))
			{
				_descriptionCell = (EntityStringCellViewModel)CellBuilder.Build(description, () => Coms.Instance.GetString(nameof(OrderSegment.Description), obj.Description, -1, nameof(OrderSegment.Description)), 20, isEditable: canEdit);
				cellViewModels.Add(_descriptionCell);
			}

			var orderSegmentStatus = visibilitySettings.FirstOrDefault(x => x.EntityType == nameof(OrderSegment) && x.FieldName == nameof(OrderSegment.OrderSegmentStatusId));
			if (SettingsAbstraction.Instance.OrderSegmentStatusEnabled && orderSegmentStatus.GetShowOnMobile(true))
			{
				var orderSegmentStatuses = new List<OrderSegmentStatus>();
				var orderSegmentStatusProgressions = new List<OrderSegmentStatusProgression>();
				// Non-deleted statuses are loaded in SortOrder, so the picker lists them in that
				// order.
				orderSegmentStatuses = await DM.CDB.QueryAsync<OrderSegmentStatus>($"SELECT * FROM {nameof(OrderSegmentStatus)} WHERE IsDeleted = 0 ORDER BY {nameof(OrderSegmentStatus.SortOrder)}");
				orderSegmentStatusProgressions = await DM.CDB.QueryAsync<OrderSegmentStatusProgression>($"SELECT * FROM {nameof(OrderSegmentStatusProgression)} WHERE IsDeleted = 0");
				// The filtered picker is used only when the cell is editable and at least one
				// progression exists. In every other case a plain picker is built.
				if (canEdit && orderSegmentStatusProgressions.Any())
				{
					// Each status gets its own progression rows attached, matched on
					// OrderSegmentStatusId.
					foreach (var status in orderSegmentStatuses)
						status.OrderSegmentStatusProgression = orderSegmentStatusProgressions.Where(x => x.OrderSegmentStatusId == status.Id).ToList();

					// This branch passes isEditable: true directly, because it is only reached
					// when canEdit is already true.
					cellViewModels.Add(CellBuilder.Build(orderSegmentStatus, () =>
					{
						var picker = Coms.Instance.GetFilteredPicker(nameof(OrderSegment.OrderSegmentStatusId), obj.OrderSegmentStatusId, orderSegmentStatuses, true, LLR.Instance.OrderSegmentStatus);
						// Status changes go through SaveOrderSegmentStatusAsync, so completed or
						// closed statuses ask for confirmation first.
						picker.SetValueAsync = SaveOrderSegmentStatusAsync;
						return picker;
					}, orderSegmentStatus.GetMobileSortOrder(25), null, true, true, isEditable: true));
				}
				else
				{
					cellViewModels.Add(CellBuilder.Build(orderSegmentStatus, () =>
					{
						var picker = Coms.Instance.GetPicker(nameof(OrderSegment.OrderSegmentStatusId), obj.OrderSegmentStatusId, orderSegmentStatuses, false, false, false, LLR.Instance.OrderSegmentStatus);
						picker.SetValueAsync = SaveOrderSegmentStatusAsync;
						return picker;
					}, orderSegmentStatus.GetMobileSortOrder(25), isEditable: canEdit));
				}
			}

			var jobs = await DM.CDB.GetAllWhereAsync<Job>(x => !x.IsDeleted);
			var job = visibilitySettings.FirstOrDefault(x => x.EntityType == nameof(OrderSegment) && x.FieldName == nameof(OrderSegment.JobId));
			if (job.GetShowOnMobile(false))
			{
				// The last lambda is true when the segment points at a job missing from the
				// non-deleted list. For example, JobId 7 gives true when job 7 is deleted.
				_jobCell = (EntityPickerViewModel<Job>)CellBuilder.Build(job, () => Coms.Instance.GetPicker(nameof(OrderSegment.JobId), obj.JobId, jobs, false, false, false, LLR.Instance.Job, null, () => obj.JobId.HasValue && !jobs.Any(j => j.Id == obj.JobId)), 30, null, false, true, isEditable: canEdit);
				// Job, component and modifier changes all feed the same handler, which rebuilds
				// the description from all three.
				_jobCell.ValueChanged += CodeCellOnValueChanged;
				cellViewModels.Add(_jobCell);
			}

			var components = await DM.CDB.GetAllWhereAsync<Component>(x => !x.IsDeleted);
			var component = visibilitySettings.FirstOrDefault(x => x.EntityType == nameof(OrderSegment) && x.FieldName == nameof(OrderSegment.ComponentId));
			if (component.GetShowOnMobile(false))
			{
				_componentCell = (EntityPickerViewModel<Component>)CellBuilder.Build(component, () => Coms.Instance.GetPicker(nameof(OrderSegment.ComponentId), obj.ComponentId, components, false, false, false, LLR.Instance.Component, null, () => obj.ComponentId.HasValue && !components.Any(c => c.Id == obj.ComponentId)), 40, null, false, true, isEditable: canEdit);
				_componentCell.ValueChanged += CodeCellOnValueChanged;
				cellViewModels.Add(_componentCell);
			}

			var modifier = visibilitySettings.FirstOrDefault(x => x.EntityType == nameof(OrderSegment) && x.FieldName == nameof(OrderSegment.ModifierId));
			if (modifier.GetShowOnMobile(false))
			{
				// In Vista mode only modifiers for the company's SMCo are listed. Otherwise only
				// modifiers whose VistaSMCo is null are listed.
				var vistaSMCo = SettingsAbstraction.Instance.IsVista ? vistaCompanyFinder.GetSMCo() : (byte?)null;
				var modifiers = await DM.CDB.GetAllWhereAsync<Modifier>(x => !x.IsDeleted && x.VistaSMCo == vistaSMCo);
				// The component and modifier cells share sort value 40. The modifier cell passes
				// the new-in-Vista condition that the call-type cell passes as isRequired.
				_modifierCell = (EntityPickerViewModel<Modifier>)CellBuilder.Build(modifier, () => Coms.Instance.GetPicker(nameof(OrderSegment.ModifierId), obj.ModifierId, modifiers, false, false, false, LLR.Instance.Modifier, null, () => obj.ModifierId.HasValue && !modifiers.Any(m => m.Id == obj.ModifierId)), 40, isOrderSegmentNew && SettingsAbstraction.Instance.IsVista, false, isEditable: canEdit);
				_modifierCell.ValueChanged += CodeCellOnValueChanged;
				cellViewModels.Add(_modifierCell);
			}

			if (SettingsAbstraction.Instance.MobileDisplayFlatRates)
			{
				// Only strictly positive decimals count as set, so an amount of 0 leaves both
				// groups open.
				var hasSegmentFlatRate = IsValidValue(obj.SegmentAmount);
				var hasLineFlatRate = IsValidValue(obj.InventoryAmount) || IsValidValue(obj.InspectionAmount) || IsValidValue(obj.ServiceTechAmount) || IsValidValue(obj.TaskAmount);
				
				// New segments show both groups, while a saved segment shows only the group that
				// holds a positive amount. If SegmentAmount is 50 and all line amounts are 0, only
				// the segment cell appears.
				if (isOrderSegmentNew || hasSegmentFlatRate)
				{
					// The segment amount is editable only while no line amount is positive, and
					// the line cells below are locked by the reverse rule.
					_standardFlatRateCell = CellBuilder.Build(50, () => Coms.Instance.GetDecimal(nameof(OrderSegment.SegmentAmount), obj.SegmentAmount, digitsToDisplayAfterDecimalPoint: 2u, key: LLR.Instance.MobileSegmentFlatRateKey), required: false, editable: !hasLineFlatRate && canEdit);
					_standardFlatRateCell.ValueChanged += SegmentFlatRateCellValueChanged;
					cellViewModels.Add(_standardFlatRateCell);
				}

				if (isOrderSegmentNew || hasLineFlatRate)
				{
					_inventoryFlatRateCell = CellBuilder.Build(51, () => Coms.Instance.GetDecimal(nameof(OrderSegment.InventoryAmount), obj.InventoryAmount, digitsToDisplayAfterDecimalPoint: 2u, key: LLR.Instance.MobileInventoryFlatRateKey), required: false, editable: !hasSegmentFlatRate && canEdit);
					_inventoryFlatRateCell.ValueChanged += LineFlatRateCellValueChanged;
					cellViewModels.Add(_inventoryFlatRateCell);

					_serviceTechFlatRateCell = CellBuilder.Build(52, () => Coms.Instance.GetDecimal(nameof(OrderSegment.ServiceTechAmount), obj.ServiceTechAmount, digitsToDisplayAfterDecimalPoint: 2u, key: LLR.Instance.MobileServiceTechFlatRateKey), required: false, editable: !hasSegmentFlatRate && canEdit);
					_serviceTechFlatRateCell.ValueChanged += LineFlatRateCellValueChanged;
					cellViewModels.Add(_serviceTechFlatRateCell);

					// Inspection is the only line amount with a visibility setting, so it alone
					// may be null while the other line cells exist.
					var inspectionSettings = visibilitySettings.Where(x => x.EntityType == nameof(OrderSegment) && x.FieldName == nameof(OrderSegment.InspectionAmount)).FirstOrDefault();
					if (inspectionSettings.GetShowOnMobile(true))
					{
						_inspectionFlatRateCell = CellBuilder.Build(53, () => Coms.Instance.GetDecimal(nameof(OrderSegment.InspectionAmount), obj.InspectionAmount, digitsToDisplayAfterDecimalPoint: 2u, key: LLR.Instance.MobileInspectionFlatRateKey), required: false, editable: !hasSegmentFlatRate && canEdit);
						_inspectionFlatRateCell.ValueChanged += LineFlatRateCellValueChanged;
						cellViewModels.Add(_inspectionFlatRateCell);
					}

					_taskFlatRateCell = CellBuilder.Build(54, () => Coms.Instance.GetDecimal(nameof(OrderSegment.TaskAmount), obj.TaskAmount, digitsToDisplayAfterDecimalPoint: 2u, key: LLR.Instance.MobileTaskFlatRateKey), required: false, editable: !hasSegmentFlatRate && canEdit);
					_taskFlatRateCell.ValueChanged += LineFlatRateCellValueChanged;
					cellViewModels.Add(_taskFlatRateCell);
				}
			}

			var serviceCenterDivision = visibilitySettings.FirstOrDefault(x => x.EntityType == nameof(OrderSegment) && x.FieldName == nameof(OrderSegment.ServiceCenterDivisionId));
			if (serviceCenterDivision.GetShowOnMobile(false))
			{
				var serviceCenterDivisions = await DM.CDB.GetByIdAsync<ServiceCenterDivision>(obj.ServiceCenterDivisionId);
				cellViewModels.Add(CellBuilder.Build(serviceCenterDivision, () => Coms.Instance.GetDisplayString(nameof(ServiceCenterDivision),
					DisplayStringHelper.Instance.Dash(serviceCenterDivisions?.DivisionNumber, serviceCenterDivisions?.Description)), 60, isEditable: true));
			}

			var segmentCallTypes = await DM.CDB.GetAllWhereAsync<SegmentCallType>(x => !x.IsDeleted);
			var segmentCallType = visibilitySettings.FirstOrDefault(x => x.EntityType == nameof(OrderSegment) && x.FieldName == nameof(OrderSegment.SegmentCallTypeId));
			if (segmentCallType.GetShowOnMobile(false))
				cellViewModels.Add(CellBuilder.Build(segmentCallType, () => Coms.Instance.GetPicker(nameof(OrderSegment.SegmentCallTypeId), obj.SegmentCallTypeId, segmentCallTypes, false, false, false, LLR.Instance.SegmentCallType, null, () => obj.SegmentCallTypeId.HasValue && !segmentCallTypes.Any(sct => sct.Id == obj.SegmentCallTypeId)), 70, isRequired: isOrderSegmentNew && Common.Helpers.SettingsAbstraction.Instance.IsVista, isEditable: canEdit));
			cellViewModels.Add(await CreateRepairItemField<OrderSegment>(visibilitySettings, 80, CanEditRepairItemPicker<OrderSegment>(obj.Id, allowEditWithRights), obj.OrderId.GetValueOrDefault(), obj.Id, obj.RepairItemId));

			var notes = visibilitySettings.FirstOrDefault(x => x.EntityType == nameof(OrderSegment) && x.FieldName == nameof(OrderSegment.Notes));
			if (notes.GetShowOnMobile(true))
				cellViewModels.Add(CellBuilder.Build(notes, () => Coms.Instance.GetString(nameof(OrderSegment.Notes), obj.Notes, -1, nameof(OrderSegment.Notes)), 90, isEditable: canEdit));

			return cellViewModels.Where(x => x != null);
		}

		/// <summary>
		/// A null or non-decimal value becomes null and counts as 0. For example, 12.5m gives true,
		/// while 0m, -3m or a boxed double give false.
		/// </summary>
		private bool IsValidValue(object value)
		{
			var decimalValue = value as decimal?;
			if (decimalValue.GetValueOrDefault() > 0)
				return true;

			return false;
		}

		/// <summary>
		/// Line cells become editable again once the segment amount is no longer positive.
		/// </summary>
		private void SegmentFlatRateCellValueChanged(object sender, EventArgs e)
		{
			var isLineFlatRate = !IsValidValue(_standardFlatRateCell?.GetPropertyValue());
			// No line cells exist for a saved segment that had only a segment rate. Service tech
			// and task cells are built together with inventory, so only inspection needs its own
			// null check.
			if (_inventoryFlatRateCell == null)
				return;
			_inventoryFlatRateCell.IsEditable = isLineFlatRate;
			_serviceTechFlatRateCell.IsEditable = isLineFlatRate;
			if (_inspectionFlatRateCell != null)
			{
				_inspectionFlatRateCell.IsEditable = isLineFlatRate;
			}
			_taskFlatRateCell.IsEditable = isLineFlatRate;
		}

		/// <summary>
		/// The segment cell unlocks only when every line amount that exists is not positive.
		/// Missing cells pass null and count as unset.
		/// </summary>
		private void LineFlatRateCellValueChanged(object sender, EventArgs e)
		{
			var isSegmentFlatRate = !(IsValidValue(_inventoryFlatRateCell?.GetPropertyValue())
				|| IsValidValue(_serviceTechFlatRateCell?.GetPropertyValue())
				|| IsValidValue(_inspectionFlatRateCell?.GetPropertyValue())
				|| IsValidValue(_taskFlatRateCell?.GetPropertyValue()));
			if (_standardFlatRateCell == null)
				return;
			_standardFlatRateCell.IsEditable = isSegmentFlatRate;
		}

		/// <summary>
		/// Each picker item is cast to Code and its Value is used, and an unselected or missing
		/// picker contributes an empty string. Job "A1", no component and modifier "M" join to "A1
		/// M". Trim only strips the ends, so the inner double space remains.
		/// </summary>
		private async void CodeCellOnValueChanged(object sender, EventArgs eventArgs)
		{
			var jobString = _jobCell != null && _jobCell.SelectedIndex >= 0 ? ((Code)_jobCell.Items[_jobCell.SelectedIndex])?.Value : string.Empty;
			var componentString = _componentCell != null && _componentCell.SelectedIndex >= 0 ? ((Code)_componentCell.Items[_componentCell.SelectedIndex])?.Value : string.Empty;
			var modifierString = _modifierCell != null && _modifierCell.SelectedIndex >= 0 ? ((Code)_modifierCell.Items[_modifierCell.SelectedIndex])?.Value : string.Empty;

			var newDescription = string.Join(" ", jobString, componentString, modifierString).Trim();
			if (_descriptionCell != null)
			{
				_descriptionCell.Value = newDescription;

				// The binding is re-triggered about 1.25 seconds later on a thread-pool thread,
				// and this work is not awaited.
				_ = Task.Run(() =>
				{
					Thread.Sleep(1250);
					_descriptionCell.TriggerValueBinding();
				});
			}
			else
			{
				// With no description cell, the description is updated in the OrderSegment table
				// by the stored id.
				await DM.CDB.ExecuteAsync($"UPDATE {nameof(OrderSegment)} SET {nameof(OrderSegment.Description)} = ? WHERE {nameof(OrderSegment.Id)} = ?", newDescription, _orderSegmentId);

				// A local change is recorded only for saved segments, with an empty OldValue.
				if (_orderSegmentId > 0)
				{
					LocalChange segmentDescriptionChange = new LocalChange()
					{
						EntityId = _orderSegmentId,
						EntityType = nameof(OrderSegment),
						EntityField = nameof(OrderSegment.Description),
						ValueType = EntityHelpers.GetValueType(nameof(OrderSegment), nameof(OrderSegment.Description)),
						OldValue = string.Empty,
						NewValue = newDescription,
					};
					await DM.CDB.SaveLocalChange(segmentDescriptionChange);
				}
			}
		}

		/// <summary>
		/// This flag is static, so it is shared by every instance. It is a one-shot flag: it makes
		/// the next call to SaveOrderSegmentStatusAsync return at once and is cleared by that call.
		/// </summary>
		private static bool revertStatusChange = false;

		private async Task SaveOrderSegmentStatusAsync(IPropertyCellViewModel picker, OrderSegmentStatus newStatus)
		{
			// Pickers of any other type are ignored without saving or prompting.
			var savePicker = picker as BaseEntityPickerCellViewModel<OrderSegmentStatus, PickerCellInfo<OrderSegmentStatus>, EntityPickerValueHandler<OrderSegmentStatus>>;
			if (savePicker == null)
				return;

			// The flag is set when the user declines below. The call that follows the reverted
			// selection skips the prompt and the save.
			if (revertStatusChange)
			{
				revertStatusChange = false;
				return;
			}

			// The loading state is cleared in finally, even when the prompt or the save throws.
			picker.IsLoading = true;

			try
			{
				var confirm = true;
				// Only completed or closed statuses prompt, and closed wins if both are set. A
				// null status needs no confirmation and is applied directly.
				if (newStatus != null && newStatus.IsCompletedStatus == true ||
					newStatus != null && newStatus.IsClosedStatus == true)
				{
					var message = newStatus != null && newStatus.IsClosedStatus == true ?
								  LLR.Instance.MobileOrderSegmentStatusClosePrompt :
								  LLR.Instance.MobileOrderSegmentStatusCompletePrompt;
					confirm = await FormsDialoger.Instance.DisplayAlert(LLR.Instance.Warning, message, LLR.Instance.Yes, LLR.Instance.No);
				}

				if (confirm)
				{
					savePicker.PerformSetValueAfterShouldChangeCheck(newStatus);
				}
				else
				{
					revertStatusChange = true;
					// Declining restores the current Value. A filtered picker is reset by item and
					// other pickers by index, with -1 when the items are null or the value is not
					// found.
					if (savePicker is EntityFilteredPickerViewModel<OrderSegmentStatus>)
					{
						savePicker.SelectedItem = savePicker.Value;
					}
					else
					{
						savePicker.SelectedIndex = savePicker.GetItems()?.IndexOf(savePicker.Value) ?? -1;
					}
				}
			}
			catch (Exception exc)
			{
				// Errors are logged and swallowed, so the caller never sees them.
				savePicker?.Logger?.Log(exc.ToString(), nameof(SaveOrderSegmentStatusAsync));
			}
			finally
			{
				picker.IsLoading = false;
			}
		}
	}
}
