/*
 * Shows one equipment meter as two sections: the meter's fields and its non-deleted readings,
 * newest first. T chooses between the meter-reading and location-reading table, the kind of cell
 * and the detail page. LoadDataAction fetches the meter, its unit and its field visibility, builds
 * both sections and swaps them in with one Reset. Adding a reading, from the toolbar or the
 * section header, inserts a new T with defaults and opens its page, the same page that tapping a
 * reading cell opens.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Common;
using Common.Attributes;
using Common.Database;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;

using Forms.FieldProviders;
using Forms.Helpers;
using Forms.Providers;
using Forms.Views;

using Pelravel.MobileServices;

using ViewModels;

namespace Forms.ViewModels
{
    /// <summary>
    /// An equipment meter's page: the meter's fields and its readings of type T (meter readings,
    /// or location readings for a location meter), newest first. Add records a new reading and
    /// opens it, as tapping a reading does.
    /// </summary>
    [ViewType(typeof(EntityListPage), null, null, 1, true, null, false, false, false, false, true, true, false)]
    public class EquipmentMeterViewModel<T> : MultiEntityListViewModel where T : class, IMeterReading, new()
    {
        /// <summary>
        /// Must match the item type the cell provider gives reading cells; a tap on a cell with any
        /// other type goes to the base handler.
        /// </summary>
        private const string ReadingItemType = "reading";
        private const string LocationReadingItemType = "location reading";

        private readonly int _meterId;
        private EquipmentMeter _meter;

        public EquipmentMeterViewModel(int meterId, bool scanCode = true)
        {
            _meterId = meterId;
            LocalizationKey = LLR.Instance.Meter;
            Icon = ImagesHelper.Instance.MeterBlue;
            SearchEnabled = false;
            // Scanning needs both the caller's consent and a rear camera.
            BarCodeScanEnabled = scanCode && CrossHardwareInfo.Current.HasRearCamera;
            // The add right is checked on EquipmentMeterReading for both kinds of T, and it also
            // decides whether the readings section gets an add button.
            AddEnabled = PermissionManager.Instance.HasRight<EquipmentMeterReading>(RightAction.Add);
            RefreshEnabled = false;
        }

        /// <summary>
        /// Fixed per closed generic type: true only for EquipmentMeterLocationReading.
        /// </summary>
        private static bool IsLocation => typeof(T) == typeof(EquipmentMeterLocationReading);

        protected override async Task LoadDataAction()
        {
            _meter = await DM.CDB.GetByIdAsync<EquipmentMeter>(_meterId);
            // A missing meter shows an alert and returns before Reset, so the page keeps whatever
            // sections it had.
            if (_meter == null)
            {
                await FormsDialoger.Instance.DisplayAlert(LLR.Instance.MobileDataLoadFailedHeader, LLR.Instance.MobileDataLoadFailedError, LLR.Instance.Ok);
                return;
            }

            // A meter without equipment gives EquipmentId 0.
            EquipmentId = _meter.EquipmentId.GetValueOrDefault();
            SetTitle(_meter.EquipmentMeterName);
            // The unit may be missing; the cells then get a null unit code.
            var unit = await DM.CDB.GetByIdAsync<UnitOfMeasure>(_meter.UnitOfMeasureId);
            var visibilitySettings = await _meter.GetFieldVisibilitySettingsForModel();

            var tmpList = CreateSectionCollection().ToList();
            tmpList.Add(CreateSection(LLR.Instance.Meter, await _meter.CellViewModels(visibilitySettings), null));

            IEnumerable<ICellViewModel> readingCells;
            if (IsLocation)
            {
                // IsDeleted = 0 hides soft-deleted readings, and DESC puts the newest
                // DateMeterRead first.
                var readings = await DM.CDB.QueryAsync<EquipmentMeterLocationReading>(
                    "SELECT * FROM EquipmentMeterLocationReading WHERE MeterId = ? AND IsDeleted = 0 ORDER BY DateMeterRead DESC", _meterId);
                readingCells = readings.Select(x => CellProvider.Instance.GetLocationReadingCellViewModel(x, _meter.EquipmentMeterName, unit?.CodeNumber));
            }
            else
            {
                var readings = await DM.CDB.QueryAsync<EquipmentMeterReading>(
                    "SELECT * FROM EquipmentMeterReading WHERE MeterId = ? AND IsDeleted = 0 ORDER BY DateMeterRead DESC", _meterId);
                readingCells = readings.Select(x => CellProvider.Instance.GetReadingCellViewModel(x, _meter.EquipmentMeterName, unit?.CodeNumber));
            }

            var readingSection = CreateSection(LLR.Instance.MobileReadingDetailsKey, readingCells, null);
            if (AddEnabled)
            {
                readingSection.Icon = FontIconHelper.Instance.Add;
                readingSection.PrimaryCommand = new AsyncRelayCommand(token => AddReading());
            }
            tmpList.Add(readingSection);

            // All sections replace the old ones in a single Reset.
            Reset(tmpList);
        }

        protected override Task ExecuteAddAction() => AddReading();

        protected override Task OnBaseViewModelSelected(ICellViewModel e)
        {
            if (e is EntityCellViewModel cell && (cell.ItemTypeString == ReadingItemType || cell.ItemTypeString == LocationReadingItemType))
            {
                return OpenReading(cell.EntityId);
            }

            return base.OnBaseViewModelSelected(e);
        }

        private async Task AddReading()
        {
            // MeterId is set before SetupDefaultValues and DateMeterRead after it, so the read
            // time is the current UTC time whatever the defaults put there; the order id is null
            // when there is no cache.
            var reading = DependencyManager.GetModel(x => x.CreateNew<T>());
            reading.MeterId = _meterId;
            await reading.SetupDefaultValues(ViewModelCache.Instance?.OrderId);
            reading.DateMeterRead = DateTime.UtcNow;
            // Saved before opening, so the reading page can load it by the Id the object holds
            // after the save.
            await DM.CDB.InsertOrUpdateAsync(reading);
            await OpenReading(reading.Id);
        }

        private Task OpenReading(int readingId)
        {
            // The cast gives both branches of the conditional one type.
            MultiEntityListViewModel viewModel = IsLocation
                ? (MultiEntityListViewModel)new MeterLocationReadingViewModel(readingId, _meterId)
                : new MeterReadingViewModel(readingId, _meterId);
            return FormsNavigator.Instance.PushPageAsync(ViewFactory.CreatePage(viewModel), false);
        }
    }
}
