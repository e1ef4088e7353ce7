/*
 * Builds the editable cells for a labor time entry and for the order line that holds it, then
 * keeps the time-related cells consistent while the user edits. GetCellViewModels creates the
 * time-entry cells, keeps the technician, start, end, total-hours and repair-time cells in fields,
 * and subscribes the start and end handlers. GetTechLineCellViewModels builds the order-line cells
 * and keeps the promise-date, craft and labor-class cells. Each time handler loads the saved
 * entry, applies the edited value, checks for overlaps and start/end order, and writes the
 * resulting hours into the cells. When a check fails, the handler puts back the last accepted
 * value, and a craft change reloads the labor-class choices.
 */
using Common.Database;
using Common.Extensions;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Forms.Helpers;
using Forms.Providers;
using Forms.ViewModels;
using Pelravel.MobileServices.Abstractions;
using ViewModels;
using Xamarin.Essentials;
using Pelravel.CustomForms.Extensions;

namespace Forms.FieldProviders
{
	public class BaseActualTimeFieldProvider : BaseOrderLineFieldProvider, IActualTimeFieldProvider
	{
		private const int digitPrecision = 7;
		private int _orderLineId;
		private EntityTimeSpanCellViewModel _totalHoursCell;
		private EntityTimeSpanCellViewModel _repairTimeCell;
		private EntityDateTimeCellViewModel _startTimeCell;
		private EntityDateTimeCellViewModel _endTimeCell;
		private EntityPickerViewModel<ServiceTech> _techCell;
		private EntityPickerViewModel<Craft> _craftCell;
		private EntityPickerViewModel<LaborClass> _laborClassCell;
		private bool _canEditCraftAndLaborClass;
		private EntityDateCellViewModel _promiseDateCell;
		/// <summary>
		/// Last accepted start and end in local time. The handlers restore the cell from these when
		/// they reject an edit, and update them only after an edit passes every check.
		/// </summary>
		private DateTime? CurrentStartDate { get; set; }
		private DateTime? CurrentEndDate { get; set; }
		private int CurrentTechIndex { get; set; }
		/// <summary>
		/// Each lock is set while its handler runs, so value writes the handler makes to its own
		/// cell return at once. Every return after the lock is set clears it again.
		/// </summary>
		private bool _startTimeChangedLock = false;
		private bool _endTimeChangedLock = false;

		/// <summary>
		/// Returns an empty list when the user lacks the view right or obj is null. A negative Id
		/// marks an entry that is not yet saved, so the "New" edit right applies only to those. For
		/// example, a user with only the New edit right gets editable cells for Id -3 but read-only
		/// cells for Id 12.
		/// </summary>
		public async Task<IEnumerable<IPropertyCellViewModel>> GetCellViewModels(ActualTime obj, int orderId, List<FieldVisibilitySettings> visibilitySettings, bool allowEditWithRights)
		{
			var vistaCompanyFinder = DependencyManager.GetService<IVistaCompanyFinder>();
			// Outside Vista mode no company is looked up, and vistaSMCo stays null.
			var vistaSMCo = SettingsAbstraction.Instance.IsVista ? vistaCompanyFinder.GetSMCo() : (byte?)null;
			var list = new List<IPropertyCellViewModel>();

			if (PermissionManager.Instance.HasRight<ActualTime>(RightAction.View, RightState.Any) && obj != null)
			{
				var canEditTab = allowEditWithRights && (PermissionManager.Instance.HasRight<ActualTime>(RightAction.Edit, RightState.Any) ||
					(PermissionManager.Instance.HasRight<ActualTime>(RightAction.Edit, RightState.New) && obj.Id < 0));

				// Every CellProvider call below sits between this call and ResetPropertySession,
				// so all the cells are built inside the same property session.
				CellProvider.Instance.InitalizeForPropertySession(obj.Id, nameof(ActualTime));
				var line = await DM.CDB.GetByIdAsync<OrderLine>(obj.ActualOrderLineId);
				// When the order line is not found, the id stored on the entry is used, or 0 if
				// that is empty. LaborHelper later receives this id when it shows overlap
				// conflicts.
				_orderLineId = line?.Id ?? obj.ActualOrderLineId.GetValueOrDefault();
				// A new, still-open entry may have its start moved before the cells show it.
				if (obj.Id < 0 && obj.EndDateTime == null && SettingsAbstraction.Instance.MobileCheckLaborOverlap)
				{
					TimeSpan interval2 = TimeSpan.FromMinutes(SettingsAbstraction.Instance.MobilePunchClockRoundingInterval);
					await obj.EnsureStartTimeDoesNotConflict(interval2);
				}
				// The cells work in local time, while the entry stores UTC. The handlers convert
				// back with ToUniversalTime before comparing values.
				CurrentStartDate = obj.StartDateTime?.ToLocalTime();
				CurrentEndDate = obj.EndDateTime?.ToLocalTime();

				var techFVS = visibilitySettings.FirstOrDefault(x => x.EntityType == nameof(ActualTime) && x.FieldName == nameof(ActualTime.ServiceTechId));
				if (techFVS.GetShowOnMobile())
				{
					// In Vista mode only active, non-deleted technicians of the current company
					// are offered. Otherwise every non-deleted technician is offered.
					var techs = await DM.CDB.GetAllWhereAsync<ServiceTech>(
						(x) => x.IsDeleted == false
						&& ((SettingsAbstraction.Instance.IsVista && x.IsActive == true && x.VistaSMCo == vistaSMCo) || !SettingsAbstraction.Instance.IsVista));

					// The technician can be changed only on an unsaved entry (Id < 0), and only
					// with the SERVICE_TECH edit right on top of the tab's edit right.
					_techCell = (EntityPickerViewModel<ServiceTech>)CellBuilder.Build
					(
						techFVS,
						() => CellProvider.Instance.GetPicker<ServiceTech>(nameof(ActualTime.ServiceTechId), obj.ServiceTechId, techs,
							false, false, false, LLR.Instance.ServiceTech),
						70,
						allowEditableToChange: true,
						canEdit: canEditTab && PermissionManager.Instance.HasRight<ActualTime>(RightAction.Edit, "SERVICE_TECH", RightState.Any) && obj.Id < 0
					);

					// After CurrentTechIndex records the initial selection, the handlers never
					// touch the technician cell.
					CurrentTechIndex = _techCell.SelectedIndex;

					list.Add(_techCell);
				}

				var laborTypeFVS = visibilitySettings.FirstOrDefault(x => x.EntityType == nameof(ActualTime) && x.FieldName == nameof(ActualTime.LaborTypeId));
				if (laborTypeFVS.GetShowOnMobile())
				{
					var laborTypes = await DM.CDB.QueryAsync<LaborType>($"SELECT * FROM {nameof(LaborType)} WHERE {nameof(LaborType.IsDeleted)} = 0");

					list.Add(CellBuilder.Build(laborTypeFVS, () => CellProvider.Instance.GetPicker<LaborType>(nameof(ActualTime.LaborTypeId), obj.LaborTypeId, laborTypes,
						false, false, true, LLR.Instance.LaborType,
						isMissingDataCheck: () => obj.LaborTypeId.HasValue && !laborTypes.Any(lt => lt.Id == obj.LaborTypeId)), 50, null, true, true, canEdit: canEditTab));
				}

				var laborCodeFVS = visibilitySettings.FirstOrDefault(x => x.EntityType == nameof(ActualTime) && x.FieldName == nameof(ActualTime.LaborCodeId));
				if (laborCodeFVS.GetShowOnMobile())
				{
					// In Vista mode this appends a company filter. For example, SMCo 3 gives " AND
					// VistaSMCo = 3" after the IsDeleted condition. Outside Vista nothing is
					// appended.
					var additionalCriteria = SettingsAbstraction.Instance.IsVista ? $" AND {nameof(LaborCode.VistaSMCo)} = {vistaSMCo?.ToString() ?? "NULL"}" : string.Empty;
					var laborCodes = await DM.CDB.QueryAsync<LaborCode>($"SELECT * FROM {nameof(LaborCode)} WHERE {nameof(LaborCode.IsDeleted)} = 0{additionalCriteria}");

					list.Add(CellBuilder.Build(laborCodeFVS, () => CellProvider.Instance.GetPicker<LaborCode>(nameof(ActualTime.LaborCodeId), obj.LaborCodeId, laborCodes,
						true, false, false, LLR.Instance.LaborCode,
						isMissingDataCheck: () => obj.LaborCodeId.HasValue && !laborCodes.Any(lc => lc.Id == obj.LaborCodeId)), 51, canEdit: canEditTab));
				}

				var interval = SettingsAbstraction.Instance.MobilePunchClockRoundingInterval;

				// Editing the start, total-hours and repair-time cells requires this ACTUAL_TIME
				// right. The end cell is also editable without it while the entry is still open,
				// so such a user can close the entry once, as EndTimeValueChanged enforces.
				var canEditRepairTime = PermissionManager.Instance.HasRight<ActualTime>(RightAction.Edit, "ACTUAL_TIME", RightState.Any);

				var startDateTimeFVS = visibilitySettings.FirstOrDefault(x => x.EntityType == nameof(ActualTime) && x.FieldName == nameof(ActualTime.StartDateTime));
				// The start, end and total-hours cells are built without a GetShowOnMobile check
				// and are kept in fields. The handlers subscribed here read and update these
				// cells.
				_startTimeCell = (EntityDateTimeCellViewModel)CellBuilder.Build(startDateTimeFVS, () => CellProvider.Instance.GetDateTimeWithInterval(nameof(ActualTime.StartDateTime), obj.StartDateTime, LLR.Instance.StartTimeKey, interval), 10, null, true, true, canEdit: canEditTab && canEditRepairTime);
				_startTimeCell.ValueChanged += StartTimeValueChanged;
				list.Add(_startTimeCell);

				var endDateTimeFVS = visibilitySettings.FirstOrDefault(x => x.EntityType == nameof(ActualTime) && x.FieldName == nameof(ActualTime.EndDateTime));
				_endTimeCell = (EntityDateTimeCellViewModel)CellBuilder.Build(endDateTimeFVS, () => CellProvider.Instance.GetDateTimeWithInterval(nameof(ActualTime.EndDateTime), obj.EndDateTime, LLR.Instance.EndTimeKey, interval),
					20, null, true, true, canEdit: canEditTab && (canEditRepairTime || obj.EndDateTime == null));
				_endTimeCell.ValueChanged += EndTimeValueChanged;
				list.Add(_endTimeCell);

				var totalHoursFVS = visibilitySettings.FirstOrDefault(x => x.EntityType == nameof(ActualTime) && x.FieldName == nameof(ActualTime.TotalHours));
				_totalHoursCell = (EntityTimeSpanCellViewModel)CellBuilder.Build(totalHoursFVS, () => CellProvider.Instance.GetTimeSpan(nameof(ActualTime.TotalHours), obj.TotalHours, interval), 30, canEdit: canEditTab && canEditRepairTime); ;
				list.Add(_totalHoursCell);

				var repairTimeFVS = visibilitySettings.FirstOrDefault(x => x.EntityType == nameof(ActualTime) && x.FieldName == nameof(ActualTime.RepairTime));
				if (repairTimeFVS.GetShowOnMobile())
				{
					// The as-cast leaves _repairTimeCell null when the build gives no time-span
					// cell. The handlers null-check it before writing hours.
					_repairTimeCell = CellBuilder.Build(repairTimeFVS, () => CellProvider.Instance.GetTimeSpan(nameof(ActualTime.RepairTime), obj.RepairTime, interval), 40, canEdit: canEditTab && canEditRepairTime) as EntityTimeSpanCellViewModel;
					list.Add(_repairTimeCell);
				}

				var notesFVS = visibilitySettings.FirstOrDefault(x => x.EntityType == nameof(ActualTime) && x.FieldName == nameof(ActualTime.Notes));
				if (notesFVS.GetShowOnMobile())
				{
					list.Add(CellBuilder.Build(notesFVS, () => CellProvider.Instance.GetString(nameof(ActualTime.Notes), obj.Notes), 50, canEdit: canEditTab));
				}

				CellProvider.Instance.ResetPropertySession();
			}

			return list;
		}

		/// <summary>
		/// Returns an empty list without the view right or without a line. Null results from the
		/// Create helpers are filtered out of the returned sequence. Edit rights follow the same
		/// rule as the entry cells, with a negative line Id meaning unsaved.
		/// </summary>
		public async Task<IEnumerable<IPropertyCellViewModel>> GetTechLineCellViewModels(OrderLine line, int orderId, List<FieldVisibilitySettings> visibilitySettings, bool allowEditWithRights)
		{
			var vistaCompanyFinder = DependencyManager.GetService<IVistaCompanyFinder>();
			var vistaSMCo = SettingsAbstraction.Instance.IsVista ? vistaCompanyFinder.GetSMCo() : (byte?)null;
			var list = new List<IPropertyCellViewModel>();

			if (!PermissionManager.Instance.HasRight<ActualTime>(RightAction.View, RightState.Any) || line == null)
				return list;

			CellProvider.Instance.InitalizeForPropertySession(line.Id, nameof(OrderLine));

			var canEditTab = allowEditWithRights && (PermissionManager.Instance.HasRight<ActualTime>(RightAction.Edit, RightState.Any) ||
				(PermissionManager.Instance.HasRight<ActualTime>(RightAction.Edit, RightState.New) && line.Id < 0));

			// Unit price and cost appear only with the PRICING view right, and editing them is
			// checked separately against the PRICING edit right.
			if (PermissionManager.Instance.HasRight<ActualTime>(RightAction.View, "PRICING", RightState.Any))
			{
				var canEditPricing = allowEditWithRights && (PermissionManager.Instance.HasRight<ActualTime>(RightAction.Edit, "PRICING", RightState.Any) ||
					(PermissionManager.Instance.HasRight<ActualTime>(RightAction.Edit, "PRICING", RightState.New) && line.Id < 0));

				list.Add(await CreateUnitPriceField(visibilitySettings, 1, canEditPricing, line.UnitPrice, null, true));
				list.Add(await CreateUnitCostField(visibilitySettings, 5, canEditPricing, line.UnitCost, null, true));
			}

			list.Add(await CreateDescriptionField(visibilitySettings, 30, canEditTab, line.Description, 1000, null, true));
			list.Add(await CreateItemNumberField(visibilitySettings, 40, canEditTab, line.ItemNumber, null, null, true));
			list.Add(await CreateStatusField(visibilitySettings, line?.LineType, 50, CanEditOrderLineStatus<ActualTime>(line.Id, allowEditWithRights), line.OrderLineStatusId, null, true));
			list.Add(await CreateSegmentField(visibilitySettings, 60, CanEditOrderSegmentPicker<ActualTime>(line.Id, allowEditWithRights), orderId, line.OrderSegmentId, true));
			list.Add(await CreateRepairItemField<OrderLine>(visibilitySettings, 70, CanEditRepairItemPicker<ActualTime>(line.Id, allowEditWithRights), orderId, line.Id, line.RepairItemId, null, true, false));
			list.Add(await CreatePayTypeField(visibilitySettings, 71, canEditTab, line.PayTypeId, vistaSMCo));
			list.Add(await CreateSMCostTypeField(visibilitySettings, 72, canEditTab, line.SMCostTypeId, vistaSMCo, "L"));

			// The promise-date cell is kept so StartTimeValueChanged can update it on screen. If
			// the as-cast leaves it null, that handler writes the promise date to the order line
			// in the database instead.
			var promiseDateCell = await CreatePromiseDateField(visibilitySettings, 80, canEditTab, line.PromiseDate, null, false);
			list.Add(promiseDateCell);
			_promiseDateCell = promiseDateCell as EntityDateCellViewModel;

			if (SettingsAbstraction.Instance.IsVista && PermissionManager.Instance.HasRight<ActualTime>(RightAction.View, "CRAFT_AND_LABOR_CLASS", RightState.Any))
			{
				var canEditCraftAndLaborClass = allowEditWithRights && (PermissionManager.Instance.HasRight<ActualTime>(RightAction.Edit, "CRAFT_AND_LABOR_CLASS", RightState.Any) ||
					(PermissionManager.Instance.HasRight<ActualTime>(RightAction.Edit, "CRAFT_AND_LABOR_CLASS", RightState.New) && line.Id < 0));

				// Uses the technician picked in this instance's time-entry cells when they exist,
				// otherwise the line's technician from the database. A missing technician makes
				// the company filter below 0.
				var tech = _techCell?.Value ?? await DM.CDB.GetByIdAsync<ServiceTech>(line.ServiceTechId);

				// Offers only crafts that have at least one non-deleted labor class and that
				// belong to the technician's VistaPRCo.
				var craftList = await DM.CDB.GetAllCodesForListAsync<Craft>(
					"Id IN (SELECT CraftId FROM LaborClass WHERE IsDeleted = 0) AND VistaPRCo = ?", tech?.VistaPRCo ?? 0);

				_craftCell = (EntityPickerViewModel<Craft>)CellBuilder.Build(GetCraftIdFVS(visibilitySettings), () => CellProvider.Instance.GetPicker<Craft>(nameof(OrderLine.CraftId), line.CraftId, craftList,
					true, false, false, LLR.Instance.Craft,
					isMissingDataCheck: () => line.CraftId.HasValue && !craftList.Any(c => c.Id == line.CraftId)), 85, canEdit: canEditCraftAndLaborClass);
				_craftCell.ValueChanged += CraftCellOnValueChanged;
				_craftCell.AllowEditableToChange = false;
				_craftCell.AllowShowOnMobileToChange = false;
				list.Add(_craftCell);

				// The first labor-class list follows the craft the picker starts on. With no craft
				// selected, the filter becomes "CraftId = 0".
				var craftId = _craftCell.Value?.Id;
				var laborClassList = await DM.CDB.GetAllCodesForListAsync<LaborClass>($"{nameof(LaborClass.CraftId)} = {craftId ?? 0}");

				_laborClassCell = (EntityPickerViewModel<LaborClass>)CellBuilder.Build(GetLaborClassIdFVS(visibilitySettings), () => CellProvider.Instance.GetPicker<LaborClass>(nameof(OrderLine.LaborClassId), line.LaborClassId, laborClassList,
					false, false, false, LLR.Instance.LaborClass,
					isMissingDataCheck: () => line.LaborClassId.HasValue && !laborClassList.Any(lc => lc.Id == line.LaborClassId)), 86, canEdit: canEditCraftAndLaborClass);
				_laborClassCell.AllowEditableToChange = false;
				_laborClassCell.AllowShowOnMobileToChange = false;
				list.Add(_laborClassCell);

				// Kept so CraftCellOnValueChanged can recompute whether the labor-class picker
				// stays editable after the craft changes.
				_canEditCraftAndLaborClass = canEditCraftAndLaborClass;
			}

			list.Add(await CreateNotesField(visibilitySettings, 90, canEditTab, line.Notes, -1, null, true));

			CellProvider.Instance.ResetPropertySession();

			return list.Where(x => x != null);
		}

		private TimeSpan EmptyTimeSpan => TimeSpan.FromHours(0);

		/// <summary>
		/// Gives end minus start in hours, and 0.0 when either side is null. For example, 08:00 to
		/// 10:30 gives 2.5, and 11:00 to 10:00 gives -1.0. The digitPrecision argument does not
		/// enter the calculation.
		/// </summary>
		private double CalculateTimeDifferenceDouble(DateTime? startDateTime, DateTime? endDateTime, int digitPrecision)
		{
			if (startDateTime == null || endDateTime == null)
				return 0.0;

			return (endDateTime.Value - startDateTime.Value).TotalHours;
		}

		/// <summary>
		/// The handlers test the result's TotalHours below zero to detect an end before the start.
		/// Otherwise they copy the result into the total-hours and repair-time cells.
		/// </summary>
		private TimeSpan CalculateTimeDifferenceTimeSpan(DateTime? startDateTime, DateTime? endDateTime, int digitPrecision)
		{
			var time = CalculateTimeDifferenceDouble(startDateTime, endDateTime, digitPrecision);

			var segmentFloatTime = TimeSpanExtensions.TryFromHours(time);

			return segmentFloatTime;
		}

		/// <summary>
		/// Runs on each start-cell change. It loads the entry by the cell's EntityId and applies
		/// the new start in UTC, checking overlaps when MobileCheckLaborOverlap is on. It then sets
		/// both hour cells and, in Vista mode, may move the promise date. Every rejection puts the
		/// cell back and shows an alert before returning.
		/// </summary>
		private async void StartTimeValueChanged(object sender, EventArgs eventArgs)
		{
			//This event gets called every change to the datetime value
			//Make sure that it's finalized before running the below code
			if (_startTimeChangedLock)
				return;

			var startCell = sender as EntityDateTimeCellViewModel;
			if (startCell == null)
				return;

			_startTimeChangedLock = true;

			// A cleared start is refused only when an earlier start was accepted. With no earlier
			// start, the null passes through and the hour cells are set to zero below.
			if (startCell.Value == null)
			{
				if (CurrentStartDate != null)
				{
					startCell.Value = CurrentStartDate;
					startCell.TriggerValueBinding();

					await FormsDialoger.Instance.DisplayAlert(LLR.Instance.MobileStartTimeRequiredDialogTitle, LLR.Instance.MobileStartTimeRequiredDialogBody, LLR.Instance.Ok);
					_startTimeChangedLock = false;
					return;
				}
			}

			var at = await DM.CDB.GetByIdAsync<ActualTime>(startCell.EntityId);

			// If the entry is no longer in the local database, the cell gets its previous start
			// back and a general update error is shown.
			if (at == null)
			{
				startCell.Value = CurrentStartDate;
				startCell.TriggerValueBinding();

				await FormsDialoger.Instance.DisplayAlert(string.Format(LLR.Instance.MobileErrorUpdating, LLR.Instance.ActualTimeHeader), LLR.Instance.MobileGeneralUpdateError, LLR.Instance.Ok);
				_startTimeChangedLock = false;
				return;
			}

			at.StartDateTime = startCell.Value?.ToUniversalTime();

			if (SettingsAbstraction.Instance.MobileCheckLaborOverlap)
			{
				// For an open entry, EnsureStartTimeDoesNotConflict may change at.StartDateTime.
				// When it returns true, the cell shows that resulting start rather than the user's
				// pick, and the user is told of the conflict.
				if (at.EndDateTime == null)
				{
					TimeSpan interval = TimeSpan.FromMinutes(SettingsAbstraction.Instance.MobilePunchClockRoundingInterval);
					if (await at.EnsureStartTimeDoesNotConflict(interval))
					{
						startCell.Value = at.StartDateTime?.UtcToLocal();
						startCell.TriggerValueBinding();
						await DisplayDateAlert(LLR.Instance.MobileInvalidTimeEntry, LLR.Instance.MobileConflictingLaborEntries);
						_startTimeChangedLock = false;
						return;
					}
				}
				else
				{
					// For a closed entry, any overlapping labor entries reject the new start. The
					// conflicts are listed with the order line id saved during cell building.
					var overlappingTimes = await at.GetOverlappingLaborStartTime();

					if (overlappingTimes != null && overlappingTimes.Any())
					{
						startCell.Value = CurrentStartDate;
						startCell.TriggerValueBinding();

						await LaborHelper.DisplayLaborConflictAlert(_orderLineId, overlappingTimes);
						_startTimeChangedLock = false;
						return;
					}
				}
			}

			// Without both ends no duration exists, so both hour cells show zero.
			if (at.EndDateTime == null || at.StartDateTime == null)
			{
				if (_repairTimeCell != null)
				{
					_repairTimeCell.Value = EmptyTimeSpan;
				}
				if (_totalHoursCell != null)
				{
					_totalHoursCell.Value = EmptyTimeSpan;
				}
			}
			else
			{
				var segmentFloatTime = CalculateTimeDifferenceTimeSpan(at.StartDateTime, at.EndDateTime, digitPrecision);

				// A start later than the end gives a negative span. For example, a start of 11:00
				// against an end of 10:00 gives -1 hour, and the previous start is restored.
				if (segmentFloatTime.TotalHours < 0)
				{
					startCell.Value = CurrentStartDate;
					startCell.TriggerValueBinding();
					await DisplayDateAlert(LLR.Instance.MobileInvalidTimeEntry, LLR.Instance.MobileStartTimeLaterThanEndTime);
					_startTimeChangedLock = false;
					return;
				}

				if (_repairTimeCell != null)
				{
					_repairTimeCell.Value = segmentFloatTime;
				}
				if (_totalHoursCell != null)
				{
					_totalHoursCell.Value = segmentFloatTime;
				}
			}

			//Set Promise Date to the start date of the time if this is a Vista tenant
			if (SettingsAbstraction.Instance.IsVista && at.StartDateTime != null)
			{
				// Takes the local calendar date of the start and marks it UTC without shifting the
				// clock. For example, a start at 23:30 local keeps that local day at midnight,
				// even if the UTC instant falls on the next day.
				var promiseDateValue = DateTime.SpecifyKind(at.StartDateTime.Value.ToLocalTime().Date, DateTimeKind.Utc);
				// Without a promise-date cell, the order line is updated directly and a local
				// change is recorded for PromiseDate. When AllowManyActualTimesPerTechLine is on,
				// only an empty promise date is filled, in both branches.
				if (_promiseDateCell == null)
				{
					var ol = await DM.CDB.GetByIdAsync<OrderLine>(at.ActualOrderLineId);
					if (ol != null && promiseDateValue.Date != ol.PromiseDate.GetValueOrDefault().Date)
					{
						if (!SettingsAbstraction.Instance.AllowManyActualTimesPerTechLine || ol.PromiseDate == null)
						{
							ol.PromiseDate = promiseDateValue;
							await DM.CDB.UpdateAsync(ol);
							await DM.CDB.SaveLocalChange(new LocalChange(ol, nameof(ol.PromiseDate), null, ol.PromiseDate.Value.GetRENTADEXUpdateFormatString()));
						}
					}
				}
				else
				{
					if (promiseDateValue.Date != _promiseDateCell.Value.GetValueOrDefault().Date)
					{
						if (!SettingsAbstraction.Instance.AllowManyActualTimesPerTechLine || _promiseDateCell.Value == null)
						{
							_promiseDateCell.Value = promiseDateValue;
							_promiseDateCell.TriggerValueBinding();
						}
					}
				}
			}

			// This is the point where the new start is accepted as the value to restore on the
			// next rejection.
			CurrentStartDate = startCell.Value;

			_startTimeChangedLock = false;
		}

		/// <summary>
		/// Runs on each end-cell change. It checks edit rights, a cleared value, overlaps (only for
		/// users with edit rights) and start/end order, then sets both hour cells. On a rejection
		/// it restores the previous end, or the start-cell value when there was none.
		/// </summary>
		private async void EndTimeValueChanged(object sender, EventArgs eventArgs)
		{
			//This event gets called every change to the datetime value
			//Make sure that it's finalized before running the below code
			var endCell = sender as EntityDateTimeCellViewModel;
			// A cleared end goes on to the "end time required" branch below, past the confirmation
			// of an end that a technician without edit rights sets.
			if (_endTimeChangedLock || endCell == null)
				return;

			_endTimeChangedLock = true;

			// If the user does not have edit rights, confirm the end time before it is locked
			var canEditActualTime = PermissionManager.Instance.HasRight<ActualTime>(RightAction.Edit, "ACTUAL_TIME", RightState.Any);
			// Without the ACTUAL_TIME edit right, a new end earlier than the start cell is
			// rejected at once. Otherwise the user must confirm it. After confirming, this handler
			// unsubscribes and the cell becomes read-only, so the end can be set only once.
			if (!canEditActualTime && endCell.Value != null)
			{
				var oldStart = _startTimeCell?.Value?.ToUniversalTime();
				var newStart = endCell.Value?.ToUniversalTime();
				var timeDiff = CalculateTimeDifferenceTimeSpan(oldStart, newStart, digitPrecision);
				if (timeDiff.TotalHours < 0)
				{
					endCell.ResetValue(shouldFirePropertyChanged: false);
					endCell.TriggerValueBinding();
					await DisplayDateAlert(LLR.Instance.MobileInvalidTimeEntry, LLR.Instance.MobileEndTimeEarlierThanStartTime);
					_endTimeChangedLock = false;
					return;
				}
				else
				{
					var result = await FormsDialoger.Instance.DisplayAlert(LLR.Instance.Warning, string.Format(LLR.Instance.MobileEndTimeConfirmationMessage, endCell.Value?.ToString()),
						LLR.Instance.Ok, LLR.Instance.Cancel);

					if (!result)
					{
						endCell.ResetValue(shouldFirePropertyChanged: false);
						endCell.TriggerValueBinding();
						_endTimeChangedLock = false;
						return;
					}

					endCell.ValueChanged -= EndTimeValueChanged;
					endCell.IsEditable = false;
				}
			}

			// A cleared end is refused only when an earlier end was accepted, and the user is told
			// an end time is required.
			if (endCell.Value == null && CurrentEndDate != null)
			{
				endCell.Value = CurrentEndDate ?? _startTimeCell?.Value;
				endCell.TriggerValueBinding();
				await FormsDialoger.Instance.DisplayAlert(LLR.Instance.MobileEndTimeRequiredDialogTitle, LLR.Instance.MobileEndTimeRequiredDialogBody, LLR.Instance.Ok);
				_endTimeChangedLock = false;
				return;
			}

			var at = await DM.CDB.GetByIdAsync<ActualTime>(endCell.EntityId);

			if (at == null)
			{
				endCell.Value = CurrentEndDate ?? _startTimeCell?.Value;
				endCell.TriggerValueBinding();

				await FormsDialoger.Instance.DisplayAlert(string.Format(LLR.Instance.MobileErrorUpdating, LLR.Instance.ActualTimeHeader), LLR.Instance.MobileGeneralUpdateError, LLR.Instance.Ok);
				_endTimeChangedLock = false;
				return;
			}

			at.EndDateTime = endCell.Value?.ToUniversalTime();

			// Overlap checking of the end runs only for users with the ACTUAL_TIME edit right. A
			// user without it has already confirmed the end above.
			if (SettingsAbstraction.Instance.MobileCheckLaborOverlap && canEditActualTime)
			{
				var overlappingTimes = await at.GetOverlappingLaborEndTime();

				if (overlappingTimes != null && overlappingTimes.Any())
				{
					endCell.Value = CurrentEndDate ?? _startTimeCell?.Value;
					await LaborHelper.DisplayLaborConflictAlert(_orderLineId, overlappingTimes);
					_endTimeChangedLock = false;
					endCell.TriggerValueBinding();
					return;
				}
			}

			// With either end missing, both hour cells become zero, and the null or partial end is
			// still accepted as CurrentEndDate.
			if (at.EndDateTime == null || at.StartDateTime == null)
			{
				if (_repairTimeCell != null)
				{
					_repairTimeCell.Value = EmptyTimeSpan;
				}
				if (_totalHoursCell != null)
				{
					_totalHoursCell.Value = EmptyTimeSpan;
				}

				CurrentEndDate = endCell.Value;
				_endTimeChangedLock = false;
				return;
			}

			var segmentFloatTime = CalculateTimeDifferenceTimeSpan(at.StartDateTime, at.EndDateTime, digitPrecision);

			// For example, with a start of 09:00, an end of 08:30 gives -0.5 hours, and the
			// previous end is put back.
			if (segmentFloatTime.TotalHours < 0)
			{
				endCell.Value = CurrentEndDate ?? _startTimeCell?.Value;
				endCell.TriggerValueBinding();
				await DisplayDateAlert(LLR.Instance.MobileInvalidTimeEntry, LLR.Instance.MobileEndTimeEarlierThanStartTime);
				_endTimeChangedLock = false;
				return;
			}

			if (_repairTimeCell != null)
			{
				_repairTimeCell.Value = segmentFloatTime;
			}
			if (_totalHoursCell != null)
			{
				_totalHoursCell.Value = segmentFloatTime;
			}

			CurrentEndDate = endCell.Value;

			_endTimeChangedLock = false;
		}

		/// <summary>
		/// On a craft change, this remembers the current labor class, clears the selection and
		/// loads the classes for the new craft, or CraftId 0 when none is chosen. It then swaps the
		/// picker items and reselects a class. The work runs in an async local function, so the
		/// void handler returns before the database load finishes.
		/// </summary>
		private void CraftCellOnValueChanged(object sender, EventArgs e)
		{
			async void innerFunc()
			{
				var newCraft = sender as EntityPickerViewModel<Craft>;
				var craft = newCraft.SelectedIndex >= 0 ? newCraft.Items[newCraft.SelectedIndex] : null;
				var craftId = craft?.Id;

				var currentLaborClass = _laborClassCell.SelectedIndex >= 0 ? _laborClassCell.Items[_laborClassCell.SelectedIndex] : null;
				_laborClassCell.SelectedIndex = -1;
				var laborClassList = await DM.CDB.GetAllCodesForListAsync<LaborClass>($"{nameof(LaborClass.CraftId)} = {craftId ?? 0}");

				_laborClassCell.Items = laborClassList;

				// With no classes for the craft, one null entry is appended, so First() below is
				// null and index 0 is selected.
				if (laborClassList.Count == 0)
					laborClassList.Add(null);

				await Task.Delay(300);

				// A class with the same CodeNumber as the previous one is reselected by its index
				// in the new list. Otherwise the first class is selected. For example, if the
				// previous code sits third in the new list, index 2 is chosen.
				if (currentLaborClass != null && laborClassList.First() != null)
				{
					var laborClass = laborClassList.FirstOrDefault(x => x.CodeNumber == currentLaborClass.CodeNumber);
					_laborClassCell.SelectedIndex = laborClass == null ? 0 : laborClassList.IndexOf(laborClass);
				}
				else
				{
					_laborClassCell.SelectedIndex = 0;
				}

				_laborClassCell.IsEditable = _canEditCraftAndLaborClass && laborClassList?.Count > 0;
			}
			innerFunc();
		}

		/// <summary>
		/// Shows an alert with a single OK button. The time handlers use it for invalid-entry
		/// messages.
		/// </summary>
		private async Task DisplayDateAlert(string title, string alertText)
		{
			await FormsDialoger.Instance.DisplayAlert(title, alertText, LLR.Instance.Ok);
		}
	}
}
