/*
 * Backs a serial-number entry cell that compares typed or scanned text with the committed Value
 * and then verifies or creates a serial for the parent equipment. Each text change goes through
 * SerialNumberStringChanged, which sets the title suffix, the cell button and the colors.
 * VerifySerialNumberCommand either creates a serial directly when IsVista is set, or looks one up
 * online or locally, asking through dialogs before creating one. A result is saved through
 * SaveSerialAndHandleLocalChanges, which records local changes and finally assigns Value. The
 * _newSerialNumber flag is shared: CreateNewSerial sets it, ExecuteVerifySerialNumber clears it,
 * and VerifyAndCreateSerial reads it.
 */
using Common.Database;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;
using Common.WebService;
using Forms.Helpers;
using ViewModels;
using Xamarin.Forms;
using ViewModels.Infos;
using System.Threading.Tasks;
using System.Threading;

namespace Forms.ViewModels
{
    public class EntitySerialNumberCellViewModel : EntityStringCellViewModel
    {
        private string _borderColor = "#FF3084BF";
        /// <summary>
        /// Title as it was before any suffix, captured once so that later suffixes replace each
        /// other instead of piling up.
        /// </summary>
        private string _titleBackup;
        /// <summary>
        /// Id of the serial record whose text is being edited; SaveSerialNumberChange records a
        /// LocalChange only when it is above zero.
        /// </summary>
        private int? _serialNumberId;
        private bool _scanButtonVisible = true;
        private int _parentReferenceId;
        private string _parentType;
        /// <summary>
        /// True once CreateNewSerial has built a serial in the current verification, which makes
        /// VerifyAndCreateSerial skip its warehouse and site checks.
        /// </summary>
        private bool _newSerialNumber;
        /// <summary>
        /// On the search screen the cell shows no verify state, and GetSerialOnline creates a
        /// missing serial without asking.
        /// </summary>
        private bool _onSearchScreen;
        private string _serialNumber;
        private AsyncRelayCommand _scanCommand;
        private bool _cellButtonEnabled;
        private bool _cellButtonVisible;
        private AsyncRelayCommand _verifySerialNumberCommand;

        public EntitySerialNumberCellViewModel(string serialNumber, int? serialNumberId, int parentReferenceId, string parentType)
            : base(serialNumber, null, DependencyManager.GetInfo<PropertyCellInfo<string>>(x => x.CreateProperty<string>(null)), -1)
        {
            _serialNumberId = serialNumberId;
            _parentReferenceId = parentReferenceId;
            // A parent reference of -1 marks the search screen.
            _onSearchScreen = parentReferenceId == -1;
            _parentType = parentType;

            CellButtonVisible = true;
            // Goes through the property setter so the change callback can capture the original
            // title and set the initial state.
            SerialNumberString = serialNumber;
            BackgroundColor = "#FFE1E1E1";
            // The handler's HandleChange does nothing, so value changes are persisted only by this
            // class's own LocalChange records.
            ValueHandler = new SerialNumberValueHandler();
        }

        #region Properties

        public string BorderColor
        {
            get => _borderColor;
            set => SetProperty(ref _borderColor, value);
        }

        public string SerialNumberString
        {
            get => _serialNumber;
            set => SetProperty(ref _serialNumber, value, x => SerialNumberStringChanged(x));
        }

        /// <summary>
        /// Three states: text that is non-empty and differs from Value (e.g. Value "A1", text "A2")
        /// gets the verify suffix, highlight colors and an enabled button. Empty text gets the
        /// cannot-be-null suffix with the button disabled. Text equal to Value restores the
        /// original title and default colors.
        /// </summary>
        private void SerialNumberStringChanged(string obj)
        {
            if (string.IsNullOrEmpty(_titleBackup))
            {
                _titleBackup = Title;
            }
            if (_onSearchScreen)
            {
                return;
            }
            if (!Equals(obj, Value) && !string.IsNullOrEmpty(obj))
            {
                SetTitle($"{_titleBackup} {LLR.Instance.MobileVerifySerialNumber}");
                CellButtonEnabled = true;
                BorderColor = "#FFFF0000";
                BackgroundColor = "#FFFFE6E6";
            }
            else if (string.IsNullOrEmpty(obj))
            {
                SetTitle($"{_titleBackup} {LLR.Instance.MobileSerialNumberCannotBeNull}");
                CellButtonEnabled = false;
                BorderColor = "#FFFF0000";
                BackgroundColor = "#FFFFE6E6";
            }
            else
            {
                SetTitle(_titleBackup);
                CellButtonEnabled = false;
                BorderColor = "#FF3084BF";
                BackgroundColor = "#FFE1E1E1";
            }
        }

        /// <summary>
        /// Keeps the cell state in step with the committed value; after SaveSerialNumberChange sets
        /// Value to the entered text, the third branch applies and the button is disabled.
        /// </summary>
        protected override Task OnValueChangedAsync(string newValue)
        {
            SerialNumberStringChanged(SerialNumberString);
            return base.OnValueChangedAsync(newValue);
        }

        public bool ScanButtonVisible
        {
            // Visibility is computed on each read from the platform and a setting; the stored
            // field is not consulted.
            get => Device.RuntimePlatform != "UWP" && SettingsAbstraction.Instance.MobileEnableBarcodeForSerialNumberCell;
            set => SetProperty(ref _scanButtonVisible, value);
        }

        public AsyncRelayCommand ScanCommand
        {
            get => _scanCommand ?? (_scanCommand = new AsyncRelayCommand(ExecuteScanCommand));
        }

        private async Task ExecuteScanCommand(CancellationToken t = default(CancellationToken))
        {
            // The scanned text goes through SerialNumberString so it gets the same state
            // evaluation as typed text.
            SerialNumberString = await BarcodeScannerHelper.ScanBarcode();
        }

        public bool CellButtonEnabled
        {
            get => _cellButtonEnabled;
            set => SetProperty(ref _cellButtonEnabled, value);
        }

        public bool CellButtonVisible
        {
            get => _cellButtonVisible;
            set => SetProperty(ref _cellButtonVisible, value);
        }

        public AsyncRelayCommand VerifySerialNumberCommand
        {
            get => _verifySerialNumberCommand ?? (_verifySerialNumberCommand = new AsyncRelayCommand(PickSerialNumberPath));
        }

        private async Task PickSerialNumberPath(CancellationToken t = default(CancellationToken))
        {
            if (SettingsAbstraction.Instance.IsVista)
                await CreateSerialForVista();
            else
                await ExecuteVerifySerialNumber();
        }

        /// <summary>
        /// Creates a serial with no inventory id and no lookup, and does nothing when there is no
        /// equipment or the equipment already has this serial.
        /// </summary>
        private async Task CreateSerialForVista(CancellationToken t = default(CancellationToken))
        {
            var equipment = await GetEquipmentRecord();
            if (equipment == null || equipment.Serial == SerialNumberString)
                return;

            var serial = CreateNewSerial(null, equipment.SiteId);

            await SaveSerialAndHandleLocalChanges(equipment, serial);
        }

        private async Task ExecuteVerifySerialNumber(CancellationToken t = default(CancellationToken))
        {
            // Cleared first so that a serial created in an earlier run does not make
            // VerifyAndCreateSerial skip its checks.
            _newSerialNumber = false;
            if (string.IsNullOrEmpty(SerialNumberString))
                return;

            var equipment = await GetEquipmentRecord();
            if (equipment == null)
                return;

            if (equipment.Serial == SerialNumberString)
                return;

            // Replacing an existing serial link needs the user's confirmation; equipment without a
            // serial id proceeds directly.
            if (equipment.SerialNumberId > 0 && SerialNumberString != equipment.Serial)
            {
                var answer = await FormsDialoger.Instance.DisplayAlert(LLR.Instance.MobileChangeSerialNumber, LLR.Instance.MobileChangeSerialNumberMessage, LLR.Instance.Yes, LLR.Instance.No);

                if (!answer)
                    return;
            }

            var serial = await VerifyAndCreateSerial(equipment.InventoryId, equipment.SiteId);
            if (serial != null)
            {
                await SaveSerialAndHandleLocalChanges(equipment, serial);
                serial.WarehouseId = null;
                serial.SiteId = equipment.SiteId;
            }
        }

        /// <summary>
        /// OldValue is read before SerialNumberId is overwritten below; a null id is recorded as
        /// "0". The equipment change is recorded only for a positive Id. The serial and equipment
        /// are then stored, and SaveSerialNumberChange commits Value last.
        /// </summary>
        private async Task SaveSerialAndHandleLocalChanges(Equipment equipment, SerialNumber serial)
        {
            if (equipment.Id > 0)
            {
                var localChange = new LocalChange()
                {
                    EntityId = equipment.Id,
                    EntityField = "SerialNumberId",
                    EntityType = "Equipment",
                    OldValue = equipment.SerialNumberId.GetValueOrDefault(0).ToString(),
                    NewValue = serial.Id.ToString(),
                    ValueType = EntityHelpers.GetValueType("Equipment", "SerialNumberId")
                };
                await DatabaseHelper.Instance.SaveLocalChange(localChange);
            }

            equipment.Serial = serial.Serial;
            equipment.SerialNumberId = serial.Id;

            await DM.CDB.InsertOrReplaceAsync(serial);
            await DM.CDB.UpdateAsync(equipment);
            await SaveSerialNumberChange(serial);
        }

        /// <summary>
        /// Online lookup when API requests are allowed, otherwise a local query on the Serial text.
        /// When called from ExecuteVerifySerialNumber, any serial that was found rather than
        /// created ends in one of three dialogs and null, so a non-null result comes from
        /// CreateNewSerial.
        /// </summary>
        public async Task<SerialNumber> VerifyAndCreateSerial(int? inventoryId, int? siteId)
        {
            SerialNumber serialNumber;
            if (ConnectivityHelper.Instance.CanSendAPIRequests)
            {
                serialNumber = await GetSerialOnline(inventoryId, siteId);
                // Null here means the user declined creation or the server rejected it; there is
                // no fallback to the local query.
                if (serialNumber == null)
                    return null;
            }
            else
                serialNumber = await DM.CDB.FindWithQueryAsync<SerialNumber>("SELECT * FROM SerialNumber WHERE Serial = ?", SerialNumberString);

            // Reached with null only on the offline path, because the online path has already
            // returned.
            if (serialNumber == null)
            {
                var answer2 = await FormsDialoger.Instance.DisplayAlert(LLR.Instance.MobileCouldNotVerifySerialHeader, LLR.Instance.MobileCouldNotVerifySerialError, LLR.Instance.Ok, LLR.Instance.Cancel);
                if (!answer2)
                    return null;

                serialNumber = CreateNewSerial(inventoryId, siteId);
            }

            if (serialNumber != null && !_newSerialNumber)
            {
                if (serialNumber.WarehouseId > 0)
                {
                    await FormsDialoger.Instance.DisplayAlert(LLR.Instance.MobileSerialNumberExistsInWarehouse,
                        LLR.Instance.MobileSerialNumberExistsInWarehouseMessage, LLR.Instance.Ok);
                    return null;
                }

                // Compares nullable ids, so two null site ids also count as the same site.
                if (serialNumber.SiteId == siteId) //serial exists at current site
                {
                    await FormsDialoger.Instance.DisplayAlert(LLR.Instance.MobileSerialNumberAlreadyExistsAtSite,
                            LLR.Instance.MobileSerialNumberAlreadyExistsAtCurrentSiteMessage, LLR.Instance.Ok);
                    return null;
                }

                //serial exists at different site
                await FormsDialoger.Instance.DisplayAlert(LLR.Instance.MobileSerialNumberAlreadyExistsAtSite,
                        LLR.Instance.MobileSerialNumberAlreadyExistsAtDifferentSiteMessage, LLR.Instance.Ok);
                return null;
            }

            return serialNumber;
        }

        private async Task<SerialNumber> GetSerialOnline(int? inventoryId, int? siteId)
        {
            // Callers in this class reach here with the equipment's InventoryId, which
            // GetEquipmentRecord requires when IsVista is off.
            var serialNumber = await RENTADEXService.Instance.GetSerialNumber(inventoryId.Value, SerialNumberString);
            if (serialNumber != null)
            {
                var equip = await RENTADEXService.Instance.GetEquipmentBySerialNumberId(serialNumber.Id);
                // The site is taken from the equipment holding the serial, so the site check in
                // VerifyAndCreateSerial compares equipment sites.
                if (equip != null && equip.SiteId != serialNumber.SiteId)
                {
                    serialNumber.SiteId = equip.SiteId;
                }
                return serialNumber;
            }

            var answer = _onSearchScreen || await FormsDialoger.Instance.DisplayAlert(LLR.Instance.MobileSerialNumberNotFoundHeader, LLR.Instance.MobileSerialNumberNotFoundError, LLR.Instance.Yes, LLR.Instance.No);
            if (!answer)
                return null;

            serialNumber = CreateNewSerial(inventoryId, siteId);
            var opendatarResponse = await RENTADEXService.Instance.AddSerialNumber(serialNumber);
            if (opendatarResponse.HasGeneralErrors || opendatarResponse.HasValidationErrors)
            {
                await FormsDialoger.Instance.DisplayAlert(LLR.Instance.MobileGeneralError,
                    LLR.Instance.MobileSerialNumberNotCreatedError, LLR.Instance.Ok);
                SetTitle(_titleBackup + " " + LLR.Instance.MobileCouldNotCreateSerialNumber);
                return null;
            }

            // The server-assigned id replaces the -1 from CreateNewSerial before the serial is
            // saved locally.
            serialNumber.Id = opendatarResponse.Data.Results;
            return serialNumber;
        }

        /// <summary>
        /// For a RepairItem parent the equipment is found through the item's EquipmentId; for other
        /// parent types the reference is used as the equipment id.
        /// </summary>
        private async Task<Equipment> GetEquipmentRecord()
        {
            int? parentId = _parentReferenceId;
            if (_parentType == "RepairItem")
            {
                var rep = await DM.CDB.FindWithQueryAsync<RepairItem>($"SELECT EquipmentId FROM RepairItem WHERE Id = {_parentReferenceId}");
                parentId = rep?.EquipmentId;
            }
            var equipment = await DM.CDB.GetByIdAsync<Equipment>(parentId);
            // When IsVista is set, a missing equipment record returns null without a dialog and
            // callers simply stop.
            if (equipment?.InventoryId == null && !SettingsAbstraction.Instance.IsVista) //For vista we don't need inventory id
            {
                await FormsDialoger.Instance.DisplayAlert(LLR.Instance.MobileCouldNotUpdateSerialNumberHeader, LLR.Instance.MobileCouldNotUpdateSerialNumberError, LLR.Instance.Ok);
                return null;
            }

            return equipment;
        }

        private SerialNumber CreateNewSerial(int? inventoryId, int? siteId)
        {
            // New serials start with id -1 and are marked selected and sold.
            var serial = DependencyManager.GetModel<SerialNumber>(x => x.CreateNew<SerialNumber>(-1, true));
            serial.InventoryId = inventoryId;
            serial.Serial = SerialNumberString;
            serial.Selected = true;
            serial.SiteId = siteId;
            serial.IsSold = true;

            // Marks this verification as having created its serial, so the duplicate checks are
            // skipped.
            _newSerialNumber = true;
            return serial;
        }

        private async Task SaveSerialNumberChange(SerialNumber sn)
        {
            if (_serialNumberId > 0)
            {
                // OldValue is the committed Value, read before Value is overwritten at the end of
                // this method.
                var localChange = new LocalChange
                {
                    EntityId = _serialNumberId.GetValueOrDefault(),
                    EntityField = "Serial",
                    EntityType = "SerialNumber",
                    OldValue = Value,
                    NewValue = SerialNumberString,
                    ValueType =
                        EntityHelpers.GetValueType("SerialNumber", "Serial")
                };
                await DatabaseHelper.Instance.SaveLocalChange(localChange);
            }

            Value = SerialNumberString;
        }

        #endregion

        #region Overrides

        protected override bool PerformValidation(string oldValue, string newValue)
        {
            // Null, empty and whitespace-only values fail validation.
            return !string.IsNullOrWhiteSpace(newValue);
        }

        #endregion
    }
}
