/*
 * Builds the map settings screen from the single MapSettings row in the local database and makes
 * two of its groups act like radio buttons. LoadData reads or creates the row and resets a
 * conflicting map-mode combination to street only. It then builds one cell per setting, each with
 * a numeric sort order, and hands them to PerformGrouping, which splits them into titled sections
 * by sort-order range. The map-type and next-appointment sections are kept in fields so that
 * HandleUncheck, reached through ModeChanged, can clear the other boxes in the same section when
 * one is checked.
 */
using Common.Attributes;
using Common.Database;
using Common.Extensions;
using Common.Helpers;
using Common.Models;
using Forms.Providers;
using Forms.Views;
using Microsoft.AppCenter.Crashes;
using Pelravel.MobileServices;
using Pelravel.MobileServices.Abstractions;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ViewModels;
using ViewModels.Infos;

namespace Forms.ViewModels
{
    [ViewType(typeof(EntityListPage), typeof(MapSettingDataTemplateSelector))]
    public class MapSettingsListViewModel :
		GroupedListViewModel<SectionViewModel<ICellViewModel, SectionInfo<ICellViewModel>>,
			SectionInfo<ICellViewModel>, ICellViewModel, CollectionPageInfo<SectionViewModel<ICellViewModel, SectionInfo<ICellViewModel>>>>
	{
        #region Private Members
        /// <summary>
        /// Set by PerformGrouping so HandleUncheck can find the map-type cells; it is null until
        /// grouping has run.
        /// </summary>
        private SectionViewModel<ICellViewModel, SectionInfo<ICellViewModel>> mapTypeOptions;
        private SectionViewModel<ICellViewModel, SectionInfo<ICellViewModel>> nextApptBehaviorOptions;
        /// <summary>
        /// Static, so every instance of this view model shares it; PerformGrouping overwrites it
        /// with the checked map-type box, or with null when none is checked.
        /// </summary>
        private static EntityCheckBoxSettingCellViewModel previousMapTypeOptionCheckbox;
        private static EntityCheckBoxSettingCellViewModel previousNextApptBehaviorCheckbox;
 
        #endregion

        #region Constructor

        /// <summary>
        /// Sets up a fixed list with no search and no order header; a tap toggles a checkbox
        /// through OnBaseViewModelSelected rather than opening anything.
        /// </summary>
        public MapSettingsListViewModel()
			: base(DependencyManager.GetInfo<CollectionPageInfo<SectionViewModel<ICellViewModel, SectionInfo<ICellViewModel>>>>(
				x => x.CreateCollectionPage<SectionViewModel<ICellViewModel, SectionInfo<ICellViewModel>>>()), null)
        {
            LocalizationKey = LLR.Instance.MobileMapSettingsKey;
            ShouldAutoDeselect = true;
            SearchEnabled = false;
            DisplayOrderHeader = false;
        }

        #endregion

        #region Overriden Methods

        /// <summary>
        /// Each section takes the cells whose SortOrder lies strictly inside its range, so with the
        /// orders LoadData assigns, each cell lands in one section. For example, -20, -10 and 0
        /// pass &lt; 10 for map type, and 50 passes the appointment range (&gt; 0, &lt; 60) but not
        /// the punch-clock range (&gt; 50). A sort order inside a shared boundary, such as 55,
        /// would match two filters and appear twice.
        /// </summary>
        protected override Task PerformGrouping(IEnumerable<ICellViewModel> cells)
        {
            List<SectionViewModel<ICellViewModel, SectionInfo<ICellViewModel>>> sections = CreateSectionCollection().ToList();

            sections.Add(mapTypeOptions = CreateSection(LLR.Instance.MapTypeKey, 
                cells.Where(x => x.SortOrder < 10)));

            // Records which map-type box is checked right after its section is built.
            previousMapTypeOptionCheckbox = GetFirstCheckedCheckBox(mapTypeOptions);

            sections.Add(CreateSection(LLR.Instance.Appointment + " " + LLR.Instance.MapSettingsOptions,
                cells.Where(x => x.SortOrder > 0 && x.SortOrder < 60)));

            sections.Add(CreateSection(LLR.Instance.MobilePunchClock + " " + LLR.Instance.MapSettingsOptions,
                cells.Where(x => x.SortOrder > 50 && x.SortOrder < 80)));

            sections.Add(CreateSection(LLR.Instance.Inspection + " " + LLR.Instance.MapSettingsOptions, cells.Where(x => x.SortOrder > 70 && x.SortOrder < 100)));

            sections.Add(nextApptBehaviorOptions = CreateSection(LLR.Instance.MapSettingsNextButtonBehaviorKey,
                cells.Where(x => x.SortOrder > 90 && x.SortOrder < 120)));

            previousNextApptBehaviorCheckbox = GetFirstCheckedCheckBox(nextApptBehaviorOptions);

            sections.Add(CreateSection(LLR.Instance.MapSettingsOtherOptionsKey, cells.Where (x => x.SortOrder > 110)));

            // Replaces the list's sections with the six built here, in this order.
            return ResetAsync(sections);
        }

        public override async Task LoadData()
        {
            // Only the first MapSettings row is read, so the settings are held as a single row.
            MapSettings model = await DM.CDB.Table<MapSettings>().FirstOrDefaultAsync();

            MapSettings mapFilterSettings = model;

            // Default option if none is chosen,
            if (mapFilterSettings == null)
            {
                // The new row keeps the type's default flag values and is stored at once, so the
                // next load reads it instead of creating another.
                mapFilterSettings = new MapSettings();
                await DM.CDB.InsertAsync(mapFilterSettings);
            }

            // Any two map modes set together count as a conflict. For example, street and hybrid
            // both true match the third clause, which leaves only isStreetMapMode true and saves
            // the row. A row with no mode set passes unchanged.
            if (mapFilterSettings.isStreetMapMode && mapFilterSettings.isSatelliteMapMode || 
                mapFilterSettings.isSatelliteMapMode && mapFilterSettings.isHybridMapMode ||
                mapFilterSettings.isHybridMapMode && mapFilterSettings.isStreetMapMode ||
                mapFilterSettings.isStreetMapMode && mapFilterSettings.isSatelliteMapMode && mapFilterSettings.isHybridMapMode)
            {
                mapFilterSettings.isSatelliteMapMode = false;
                mapFilterSettings.isHybridMapMode = false;
                mapFilterSettings.isStreetMapMode = true;
                await DM.CDB.UpdateAsync(mapFilterSettings);
            }

            // The session for this row's Id and the MapSettings type name opens before any cell is
            // built and is reset only after grouping has finished; an exception thrown in between
            // skips the reset.
            CellProvider.Instance.InitalizeForPropertySession(mapFilterSettings.Id, nameof(MapSettings));

            List<SectionViewModel<ICellViewModel, SectionInfo<ICellViewModel>>> sections = CreateSectionCollection().ToList();

            List<ICellViewModel> cells = new List<ICellViewModel>();

            // Map-type boxes get sort orders -20 to 0 and the ModeChanged callback, so checking
            // one clears the others.
            cells.AddRange(new List<ICellViewModel>
            {
                
                CellBuilder.Build(-20, geCheckBoxCell: () => GetCheckBoxCell(nameof(MapSettings.isStreetMapMode), mapFilterSettings.isStreetMapMode,
                    LLR.Instance.MapSettingsStreetKey, ModeChanged)),
                CellBuilder.Build(-10, geCheckBoxCell: () => GetCheckBoxCell(nameof(MapSettings.isSatelliteMapMode), mapFilterSettings.isSatelliteMapMode,
                    LLR.Instance.MapSettingsSatelliteKey, ModeChanged)),
                CellBuilder.Build(0, geCheckBoxCell: () => GetCheckBoxCell(nameof(MapSettings.isHybridMapMode), mapFilterSettings.isHybridMapMode,
                    LLR.Instance.MapSettingsHybridKey, ModeChanged))
            });

            // Appointment visibility boxes (10 to 50) have no callback, so each one toggles on its
            // own; the hex strings are passed to the cell as colors.
            cells.AddRange(new List<ICellViewModel>
            {
                CellBuilder.Build(10, geCheckBoxCell:() => CellProvider.Instance.GetCheckBox(nameof(MapSettings.isTodaysAppointmentsVisible),
                    mapFilterSettings.isTodaysAppointmentsVisible, ImagesHelper.Instance.TimerGps,key:LLR.Instance.MapSettingsTodayKey)),
                CellBuilder.Build(20,geCheckBoxCell: () => CellProvider.Instance.GetCheckBox(nameof(MapSettings.isTommorrowsAppointmentsVisible),
                    mapFilterSettings.isTommorrowsAppointmentsVisible, ImagesHelper.Instance.TimerGps,"#FFF89406", key: LLR.Instance.MapSettingsTomorrowKey)),
                CellBuilder.Build(30, geCheckBoxCell: () => CellProvider.Instance.GetCheckBox(nameof(MapSettings.isUnfinishedAppointmentsVisible),
                    mapFilterSettings.isUnfinishedAppointmentsVisible, ImagesHelper.Instance.TimerGps,"#FFFF4747", key: LLR.Instance.MapSettingsUnfinishedKey)),
                CellBuilder.Build(40, geCheckBoxCell: () => CellProvider.Instance.GetCheckBox(nameof(MapSettings.isUnscheduledAppointmentsVisible),
                    mapFilterSettings.isUnscheduledAppointmentsVisible, ImagesHelper.Instance.TimerGps,"#FF000000", key: LLR.Instance.MapSettingsUnscheduledKey)),
                CellBuilder.Build(50, geCheckBoxCell: () => CellProvider.Instance.GetCheckBox(nameof(MapSettings.isAppointmentStatusChangesVisible),
                    mapFilterSettings.isAppointmentStatusChangesVisible, ImagesHelper.Instance.TimerGps, key: LLR.Instance.MapSettingStatusChangesKey)),
            });

            cells.AddRange(new List<ICellViewModel>
            {
                CellBuilder.Build(60, geCheckBoxCell: () => CellProvider.Instance.GetCheckBox(nameof(MapSettings.isStartedPunchClocksVisible),
                    mapFilterSettings.isStartedPunchClocksVisible, ImagesHelper.Instance.TimerGps,"#FF00BB00", key: LLR.Instance.MapSettingsStartedKey)),
                CellBuilder.Build(70, geCheckBoxCell: () => CellProvider.Instance.GetCheckBox(nameof(MapSettings.isStoppedPunchClocksVisible),
                    mapFilterSettings.isStoppedPunchClocksVisible, ImagesHelper.Instance.TimerGps,"#FFFF4747", key: LLR.Instance.MapSettingsStoppedKey)),
            });

            cells.AddRange(new List<ICellViewModel>
            {
                CellBuilder.Build(80, geCheckBoxCell: () => CellProvider.Instance.GetCheckBox(nameof(MapSettings.isCompletedInspectionsVisible),
                    mapFilterSettings.isCompletedInspectionsVisible, ImagesHelper.Instance.CompleteInspectionGps, key: LLR.Instance.MapSettingsCompletedKey)),
                CellBuilder.Build(90, geCheckBoxCell: () => CellProvider.Instance.GetCheckBox(nameof(MapSettings.isCompletedInspectionSignatureVisible), mapFilterSettings.isCompletedInspectionSignatureVisible,
                    ImagesHelper.Instance.SignGps, key: LLR.Instance.MapSettingsCompletedSignaturesKey))
            });

            // Next-button behavior boxes (100 and 110) share ModeChanged, so checking one clears
            // the other.
            cells.AddRange(new List<ICellViewModel>
            {
                CellBuilder.Build(100, geCheckBoxCell: () => GetCheckBoxCell(nameof(MapSettings.isSingleAppointmentSelect), mapFilterSettings.isSingleAppointmentSelect,
                    LLR.Instance.MapSettingsDisplayNextAppointmentKey,ModeChanged)),
                CellBuilder.Build(110, geCheckBoxCell: () => GetCheckBoxCell(nameof(MapSettings.IsCycleAppointmentSelect), mapFilterSettings.IsCycleAppointmentSelect,
                    LLR.Instance.MapSettingsCycleThroughAppointmentsKey,ModeChanged))
            });

            // Sort orders start at 130, so these pass only the > 110 filter; the breadcrumb box
            // takes its color from the stored LocationHistoryTraceColor.
            cells.AddRange(new List<ICellViewModel>
            {
                CellBuilder.Build(130, geCheckBoxCell: () => CellProvider.Instance.GetCheckBox(nameof(MapSettings.isTechLocationsFromServerVisible),
                    mapFilterSettings.isTechLocationsFromServerVisible, ImagesHelper.Instance.ServerTechGps,key: LLR.Instance.MapSettingsOtherTechsKey)),
                CellBuilder.Build(140, geCheckBoxCell: () => CellProvider.Instance.GetCheckBox(nameof(MapSettings.isLocationHistoryVisible),
                    mapFilterSettings.isLocationHistoryVisible,ImagesHelper.Instance.TraceRoute,mapFilterSettings.LocationHistoryTraceColor, key: LLR.Instance.MapSettingsBreadcrumbKey)),
                CellBuilder.Build(150, geCheckBoxCell: () => CellProvider.Instance.GetSlider(nameof(MapSettings.amountOfHoursToDisplay), mapFilterSettings.amountOfHoursToDisplay,
                    24, 2, key: LLR.Instance.MapSettingsHoursToDisplayKey))
            });

            // Awaited so that the property session stays open until every section exists.
            await PerformGrouping(cells);

            CellProvider.Instance.ResetPropertySession();
        }

        #endregion

        #region EventHandlers
        /// <summary>
        /// For two different boxes, the previous one is unchecked. For the same box, a checked box
        /// is left alone and an unchecked one is checked again, so the tapped option cannot end up
        /// cleared. Any exception is reported as handled and is not rethrown.
        /// </summary>
        private void ToggleOptionsForSingleCheck(EntityCheckBoxSettingCellViewModel previousCheckbox, EntityCheckBoxSettingCellViewModel currentCheckBox)
        {
            try
            {
                if (previousCheckbox != currentCheckBox)
                {
                    previousCheckbox.Value = false;
                }
                else
                {
                    if (currentCheckBox.Value)
                    {
                        return;
                    }

                    currentCheckBox.Value = true;
                }
            }
            catch (Exception ex)
            {
                CrossAnalytics.Current.Report(ex, nameof(ToggleOptionsForSingleCheck), ex.Message, ExceptionLevel.Handled);
            }
        }

		/// <summary>
		/// Makes the map-type and next-button sections single choice: when model has just been
		/// checked, every other cell in its section is set to false. The Cast needs every item in
		/// that section to be an EntityCheckBoxSettingCellViewModel, and any exception is reported
		/// as handled.
		/// </summary>
		private void HandleUncheck(EntityCheckBoxSettingCellViewModel model)
		{
			try
			{
				// A box that was just unchecked clears nothing, so a section can end with no box
				// checked; any further call made for a box cleared below also ends here.
				if (!model.Value)
				{
					return;
				}

				var mapSectionItems = mapTypeOptions.Items;
				// A model from any other section matches neither Contains check, so nothing
				// changes.
				if (mapSectionItems.Contains(model))
				{
					var toggleableMapTypeOptions = mapSectionItems.Where(x => x != model).Cast<EntityCheckBoxSettingCellViewModel>();

					foreach (var toggleableMapType in toggleableMapTypeOptions)
					{
						toggleableMapType.Value = false;
					}
				}

				var nextApptBehaviorItems = nextApptBehaviorOptions.Items;
				if (nextApptBehaviorItems.Contains(model))
				{
					var toggleableMapTypeOptions = nextApptBehaviorItems.Where(x => x != model).Cast<EntityCheckBoxSettingCellViewModel>();

					foreach (var toggleableMapType in toggleableMapTypeOptions)
					{
						toggleableMapType.Value = false;
					}
				}
			}
			catch (Exception ex)
			{
				CrossAnalytics.Current.Report(ex, nameof(HandleUncheck), ex.Message, ExceptionLevel.Handled);
			}
		}

		/// <summary>
		/// isChecked is ignored and the cell's own Value decides. arg1 must be the cell itself,
		/// because this cast sits outside HandleUncheck's try.
		/// </summary>
		private void ModeChanged(object arg1, bool isChecked)
		{
			HandleUncheck((EntityCheckBoxSettingCellViewModel)arg1);
		}
        #endregion

        #region Base View Methods

		/// <summary>
		/// A tap on a checkbox row flips its Value before the base handling runs, which also fires
		/// the cell's callback if one is attached.
		/// </summary>
		protected override Task OnBaseViewModelSelected(ICellViewModel o)
		{
			if (o is EntityCheckBoxSettingCellViewModel viewModel)
			{
				viewModel.Value = !viewModel.Value;
			}

            return base.OnBaseViewModelSelected(o);
        }

        #endregion
        #region Helper Methods
        /// <summary>
        /// Returns null for a missing or empty section, or when no item is a checked
        /// EntityCheckBoxSettingCellViewModel; otherwise it returns the first checked one in
        /// section order.
        /// </summary>
        private EntityCheckBoxSettingCellViewModel GetFirstCheckedCheckBox(SectionViewModel<ICellViewModel, SectionInfo<ICellViewModel>> section)
        {
            if (section == null || !section.Items.Any())
            {
                return null;
            }

            return section
                .Items
                .SelectWhere(x => x as EntityCheckBoxSettingCellViewModel, x => x != null && x.Value)
                .FirstOrDefault();
        }
        /// <summary>
        /// Passes null for the image and color arguments, and centered text is the default. The
        /// callback is attached only when one is given.
        /// </summary>
        private EntityCheckBoxSettingCellViewModel GetCheckBoxCell(string propertyName, bool value, string key,Action<object, bool> onCheckChangedAction = null, bool shouldCenterText = true)
        {
            EntityCheckBoxSettingCellViewModel cell = CellProvider.Instance.GetCheckBox(propertyName, value,null,null,shouldCenterText,key);

            if (onCheckChangedAction != null)
                cell.OnCheckChangedAction = onCheckChangedAction;

            return cell;
        }
        #endregion
    }
}
