/*
 * Holds the settings for a load test against the web service and runs it: the user picks an entity
 * name, a request count, a delay and its unit, and a page size, and the code then starts that many
 * fetch requests. LoadData runs Initalize once to fill the choice lists and defaults. The string
 * properties bound to the form parse input into private int fields. Changing the delay value or
 * its unit recomputes the millisecond delay through CalculateDelay. SendMessageCommand runs
 * SendMessageAsync, which starts each request through CreateMessage, waits the delay between
 * starts, then awaits them all.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;

using Common.Helpers;
using Common.WebService;

using ViewModels;
using ViewModels.Infos;

namespace Forms.ViewModels
{
    /// <summary>
    /// Settings cell whose state is only filled in once LoadData has run; until then
    /// TableNameChoices and DelayIntervalTypes are null.
    /// </summary>
    public class MessageSimulationCellViewModel : SettingsCellViewModel
    {
        /// <summary>
        /// Set by LoadData after the first Initalize, so later loads keep the values the user
        /// edited.
        /// </summary>
        private bool _isInitalized;
        /// <summary>
        /// Re-entry guard for SendMessageAsync: true from the start of a run until all its requests
        /// finish or one of them fails.
        /// </summary>
        private bool _isSendingMessages;

        public bool IsSendingMessages => _isSendingMessages;

        /// <summary>
        /// Number of requests one run starts; zero or a negative value makes the send loop start
        /// none.
        /// </summary>
        private int _actualAmountOfRequests;
        /// <summary>
        /// Delay in milliseconds, derived from _preCalculatedDelay and the unit index by
        /// CalculateDelay; it is the only delay value the send loop reads.
        /// </summary>
        private int _actualDelayBetweenRequests;
        /// <summary>
        /// Raw delay number as typed, counted in the unit chosen by _selectedDelayIntervalIndex.
        /// </summary>
        private int _preCalculatedDelay;
        /// <summary>
        /// Unit index into DelayIntervalTypes: 0 milliseconds, 1 seconds, 2 minutes, matching the
        /// cases in CalculateDelay.
        /// </summary>
        private int _selectedDelayIntervalIndex;
        /// <summary>
        /// Page size passed to each fetch; read when each request is created, not once per run.
        /// </summary>
        private int _actualCountOfItemsPerRequest;

        public ObservableCollection<string> TableNameChoices { get; set; }
        /// <summary>
        /// Index into TableNameChoices; it is read on every loop pass, so a change during a run
        /// affects the requests started after it.
        /// </summary>
        public int SelectedTableNameIndex { get; set; }
        public string AmountOfRequests
        {
            get => _actualAmountOfRequests.ToString();
            set
            {
                // Text that is not an integer becomes 0, so "abc" or "" ends up as zero requests.
                _actualAmountOfRequests = (int.TryParse(value, out var newValue)) ? newValue : default(int);
            }
        }
        public string DelayBetweenRequests
        {
            // Shows the raw number in the chosen unit, not the millisecond value used for waiting.
            get => _preCalculatedDelay.ToString();
            set
            {
                // Unparseable text becomes 0, so no delay is applied.
                _preCalculatedDelay = (int.TryParse(value, out var newValue)) ? newValue : default(int);
                // Recomputes right away so the millisecond delay always follows the current number
                // and unit.
                CalculateDelay(_selectedDelayIntervalIndex);
            }
        }
        public ObservableCollection<string> DelayIntervalTypes { get; set; }
        /// <summary>
        /// Setting this also recomputes the millisecond delay, so switching from seconds to minutes
        /// with 5 typed changes the wait from 5000 to 300000 ms.
        /// </summary>
        public int SelectedDelayIntervalIndex
        {
            get => _selectedDelayIntervalIndex;
            set
            {
                _selectedDelayIntervalIndex = value;
                CalculateDelay(_selectedDelayIntervalIndex);
            }
        }
        public string CountOfItemsPerRequest
        {
            get => _actualCountOfItemsPerRequest.ToString();
            set
            {
                // Unparseable text becomes 0, which is passed on as the page size of each request.
                _actualCountOfItemsPerRequest = (int.TryParse(value, out var newValue)) ? newValue : default(int);
            }
        }
        /// <summary>
        /// When true, each request gets a select list of "*"; when false, it gets null.
        /// </summary>
        public bool ShouldIncludeUDFValues { get; set; }
        /// <summary>
        /// Passed unchanged to every fetch as its inline-count flag.
        /// </summary>
        public bool ShouldIncludeInlineCount { get; set; }

        private ICommand _sendMessageCommand;
        /// <summary>
        /// Created lazily on first access and reused after that.
        /// </summary>
        public ICommand SendMessageCommand => _sendMessageCommand ?? (_sendMessageCommand = new AsyncRelayCommand(SendMessageAsync));

        /// <summary>
        /// Starts the requests without awaiting each one, so they overlap; the delay spaces out
        /// their start times, not their completions.
        /// </summary>
        private async Task SendMessageAsync(CancellationToken token)
        {
            // The offline check comes before the guard flag is set, so an offline press only shows
            // the alert and leaves no run marked as active.
            if (!ConnectivityHelper.Instance.IsOnline)
            {
                await FormsDialoger.Instance.DisplayAlert(LLR.Instance.MobileNoInternet, "You currently do not have inernet connection available, please check you connection and try again.", LLR.Instance.Dismiss);
                return;
            }

            // A second call while a run is active returns at once instead of starting a parallel
            // run.
            if (_isSendingMessages) { return; }
            _isSendingMessages = true;

            // Stays null unless UDF values are requested; null and a "*" list are the only two
            // select shapes sent.
            List<string> selectArguments = null;
            if (ShouldIncludeUDFValues)
            {
                selectArguments = new List<string> { "*" };
            }

            var tasks = new List<Task>();
            try
            {
                // Example: 10 requests with a 2-second delay start the last request about 18
                // seconds after the first, because the wait follows each start, including the last
                // one.
                for (int i = 0; i < _actualAmountOfRequests; i++)
                {
                    // The table name is looked up again on every pass and depends on
                    // TableNameChoices holding at least one entry at the selected index.
                    tasks.Add(CreateMessage(TableNameChoices[SelectedTableNameIndex], selectArguments));

                    // Zero and negative delays skip the wait, so all requests are started back to
                    // back.
                    if (_actualDelayBetweenRequests > 0)
                    {
                        await Task.Delay(_actualDelayBetweenRequests);
                    }
                }

                // Awaiting WhenAll rethrows a failure from the requests after all of them have
                // ended, so errors reach the caller.
                await Task.WhenAll(tasks);
            }
            finally
            {
                // Runs on success and on failure, so one failed request does not leave the guard
                // stuck and block later runs.
                _isSendingMessages = false;
            }
        }


        /// <summary>
        /// Sets only the display title, subtitle and sort order; the choices and defaults wait for
        /// LoadData.
        /// </summary>
        public MessageSimulationCellViewModel(IAppSettings appSettings) : base(appSettings)
        {
            SetTitle("API Message Simulation");
            Subtitle = $"This will allow for the app to send multiple/different types of messages in a pattern to test load/response time of the API server.";
            SortOrder = 25;
        }

        /// <summary>
        /// Runs synchronously and returns an already completed task, so awaiting it in LoadData
        /// adds no real asynchrony.
        /// </summary>
        private Task Initalize()
        {
            // Fills the picker with the name of each type from EntityHelpers.GetTypes; these names
            // are the keys matched in CreateMessage.
            TableNameChoices = new ObservableCollection<string>(Common.Models.Generated.EntityHelpers.GetTypes().Select(x => x.Name));
            // FirstOrDefault returns null when no type is named Appointment, which the next line
            // turns into index 0.
            var defaultTableName = TableNameChoices.FirstOrDefault(x => x.Equals(nameof(Common.Models.Generated.Appointment)));
            // Selects Appointment if it is present, otherwise the first entry.
            SelectedTableNameIndex = string.IsNullOrWhiteSpace(defaultTableName) ? 0 : TableNameChoices.IndexOf(defaultTableName);

            // Writes the backing fields directly, so the parsing setters are skipped for the
            // defaults.
            _actualAmountOfRequests = 10;
            // Must be set before SelectedDelayIntervalIndex below, because that setter recomputes
            // the millisecond delay from this value.
            _preCalculatedDelay = 0;
            // The order of these entries must match the case numbers in CalculateDelay.
            DelayIntervalTypes = new ObservableCollection<string>
            {
                "milliseconds",
                "seconds",
                "minutes"
            };
            // Goes through the property setter so CalculateDelay runs and the millisecond delay
            // starts at 0.
            SelectedDelayIntervalIndex = 0;

            // Default page size of 10000 items per request.
            _actualCountOfItemsPerRequest = 10000;
            ShouldIncludeUDFValues = false;

            return Task.CompletedTask;
        }

        /// <summary>
        /// Initializes only on the first call; later calls keep all current choices and inputs.
        /// </summary>
        public async override Task LoadData()
        {
            if (!_isInitalized)
            {
                await Initalize();
                // Set only after Initalize completes, so an exception there leaves the view model
                // uninitialized and the next load tries again.
                _isInitalized = true;
            }
        }


        /// <summary>
        /// Turns the raw number into milliseconds for the unit index; the product must fit in an
        /// int.
        /// </summary>
        private void CalculateDelay(int delayIntervalValue)
        {
            switch (delayIntervalValue)
            {
                // Example: a typed 250 stays 250 ms.
                case 0: //number to times 1ms
                    _actualDelayBetweenRequests = _preCalculatedDelay;
                    break;
                // Example: a typed 3 becomes 3000 ms.
                case 1: //number to times 1sec
                    _actualDelayBetweenRequests = _preCalculatedDelay * 1000;
                    break;
                // Example: a typed 2 becomes 2 * 1000 * 60 = 120000 ms.
                case 2: //number to times 1min
                    _actualDelayBetweenRequests = _preCalculatedDelay * 1000 * 60;
                    break;
                // An index outside 0 to 2 leaves the previous millisecond delay as it was.
                default:
                    break;
            }
        }

        /// <summary>
        /// Maps a table name string to a call of the generic CreateMessage with a matching model
        /// type argument.
        /// </summary>
        private Task CreateMessage(string tableName, IEnumerable<string> selectArguments)
        {
            // The cases compare against nameof of each model type, so a renamed type still matches
            // the names that GetTypes returns.
            switch (tableName)
            {
                case nameof(Common.Models.Generated.AppointmentStatus): return CreateMessage<Common.Models.Generated.AppointmentStatus>(tableName, selectArguments);
                case nameof(Common.Models.Generated.AppointmentStatusProgression): return CreateMessage<Common.Models.Generated.AppointmentStatusProgression>(tableName, selectArguments);
                case nameof(Common.Models.Generated.AssetCostType): return CreateMessage<Common.Models.Generated.AssetCostType>(tableName, selectArguments);
                case nameof(Common.Models.Generated.Attachment): return CreateMessage<Common.Models.Generated.Attachment>(tableName, selectArguments);
                case nameof(Common.Models.Generated.Call): return CreateMessage<Common.Models.Generated.Call>(tableName, selectArguments);
                case nameof(Common.Models.Generated.CallLine): return CreateMessage<Common.Models.Generated.CallLine>(tableName, selectArguments);
                case nameof(Common.Models.Generated.CallNote): return CreateMessage<Common.Models.Generated.CallNote>(tableName, selectArguments);
                case nameof(Common.Models.Generated.CallPriority): return CreateMessage<Common.Models.Generated.CallPriority>(tableName, selectArguments);
                case nameof(Common.Models.Generated.CallResolution): return CreateMessage<Common.Models.Generated.CallResolution>(tableName, selectArguments);
                case nameof(Common.Models.Generated.CallType): return CreateMessage<Common.Models.Generated.CallType>(tableName, selectArguments);
                case nameof(Common.Models.Generated.CaseSensitivity): return CreateMessage<Common.Models.Generated.CaseSensitivity>(tableName, selectArguments);
                case nameof(Common.Models.Generated.Code): return CreateMessage<Common.Models.Generated.Code>(tableName, selectArguments);
                case nameof(Common.Models.Generated.CommunicationType): return CreateMessage<Common.Models.Generated.CommunicationType>(tableName, selectArguments);
                case nameof(Common.Models.Generated.Company): return CreateMessage<Common.Models.Generated.Company>(tableName, selectArguments);
                case nameof(Common.Models.Generated.CompanyGroup): return CreateMessage<Common.Models.Generated.CompanyGroup>(tableName, selectArguments);
                case nameof(Common.Models.Generated.CompanySystemVersion): return CreateMessage<Common.Models.Generated.CompanySystemVersion>(tableName, selectArguments);
                case nameof(Common.Models.Generated.CompanyUser): return CreateMessage<Common.Models.Generated.CompanyUser>(tableName, selectArguments);
                case nameof(Common.Models.Generated.CompanyUserRole): return CreateMessage<Common.Models.Generated.CompanyUserRole>(tableName, selectArguments);
                case nameof(Common.Models.Generated.Component): return CreateMessage<Common.Models.Generated.Component>(tableName, selectArguments);
                case nameof(Common.Models.Generated.ContactInfo): return CreateMessage<Common.Models.Generated.ContactInfo>(tableName, selectArguments);
                case nameof(Common.Models.Generated.ContactInfoType): return CreateMessage<Common.Models.Generated.ContactInfoType>(tableName, selectArguments);
                case nameof(Common.Models.Generated.Customer): return CreateMessage<Common.Models.Generated.Customer>(tableName, selectArguments);
                case nameof(Common.Models.Generated.CustomerContact): return CreateMessage<Common.Models.Generated.CustomerContact>(tableName, selectArguments);
                case nameof(Common.Models.Generated.Device): return CreateMessage<Common.Models.Generated.Device>(tableName, selectArguments);
                case nameof(Common.Models.Generated.DeviceSession): return CreateMessage<Common.Models.Generated.DeviceSession>(tableName, selectArguments);
                case nameof(Common.Models.Generated.Division): return CreateMessage<Common.Models.Generated.Division>(tableName, selectArguments);
                case nameof(Common.Models.Generated.Employee): return CreateMessage<Common.Models.Generated.Employee>(tableName, selectArguments);
                case nameof(Common.Models.Generated.EmployeeRegion): return CreateMessage<Common.Models.Generated.EmployeeRegion>(tableName, selectArguments);
                case nameof(Common.Models.Generated.Equipment): return CreateMessage<Common.Models.Generated.Equipment>(tableName, selectArguments);
                case nameof(Common.Models.Generated.EquipmentMeter): return CreateMessage<Common.Models.Generated.EquipmentMeter>(tableName, selectArguments);
                case nameof(Common.Models.Generated.EquipmentMeterLocationReading): return CreateMessage<Common.Models.Generated.EquipmentMeterLocationReading>(tableName, selectArguments);
                case nameof(Common.Models.Generated.EquipmentMeterReading): return CreateMessage<Common.Models.Generated.EquipmentMeterReading>(tableName, selectArguments);
                case nameof(Common.Models.Generated.FieldVisibilitySettings): return CreateMessage<Common.Models.Generated.FieldVisibilitySettings>(tableName, selectArguments);
                case nameof(Common.Models.Generated.Inspection): return CreateMessage<Common.Models.Generated.Inspection>(tableName, selectArguments);
                case nameof(Common.Models.Generated.InspectionPage): return CreateMessage<Common.Models.Generated.InspectionPage>(tableName, selectArguments);
                case nameof(Common.Models.Generated.InspectionPageResult): return CreateMessage<Common.Models.Generated.InspectionPageResult>(tableName, selectArguments);
                case nameof(Common.Models.Generated.InspectionQuestion): return CreateMessage<Common.Models.Generated.InspectionQuestion>(tableName, selectArguments);
                case nameof(Common.Models.Generated.InspectionQuestionChoice): return CreateMessage<Common.Models.Generated.InspectionQuestionChoice>(tableName, selectArguments);
                case nameof(Common.Models.Generated.InspectionQuestionChoiceList): return CreateMessage<Common.Models.Generated.InspectionQuestionChoiceList>(tableName, selectArguments);
                case nameof(Common.Models.Generated.InspectionQuestionChoiceResult): return CreateMessage<Common.Models.Generated.InspectionQuestionChoiceResult>(tableName, selectArguments);
                case nameof(Common.Models.Generated.InspectionQuestionResult): return CreateMessage<Common.Models.Generated.InspectionQuestionResult>(tableName, selectArguments);
                case nameof(Common.Models.Generated.InspectionResult): return CreateMessage<Common.Models.Generated.InspectionResult>(tableName, selectArguments);
                case nameof(Common.Models.Generated.InspectionSection): return CreateMessage<Common.Models.Generated.InspectionSection>(tableName, selectArguments);
                case nameof(Common.Models.Generated.InspectionSectionResult): return CreateMessage<Common.Models.Generated.InspectionSectionResult>(tableName, selectArguments);
                case nameof(Common.Models.Generated.Inventory): return CreateMessage<Common.Models.Generated.Inventory>(tableName, selectArguments);
                case nameof(Common.Models.Generated.InventoryAttachment): return CreateMessage<Common.Models.Generated.InventoryAttachment>(tableName, selectArguments);
                case nameof(Common.Models.Generated.InventoryCostBasis): return CreateMessage<Common.Models.Generated.InventoryCostBasis>(tableName, selectArguments);
                case nameof(Common.Models.Generated.InventoryWarehouse): return CreateMessage<Common.Models.Generated.InventoryWarehouse>(tableName, selectArguments);
                case nameof(Common.Models.Generated.Job): return CreateMessage<Common.Models.Generated.Job>(tableName, selectArguments);
                case nameof(Common.Models.Generated.LaborType): return CreateMessage<Common.Models.Generated.LaborType>(tableName, selectArguments);
                case nameof(Common.Models.Generated.LocalizedLanguage): return CreateMessage<Common.Models.Generated.LocalizedLanguage>(tableName, selectArguments);
                case nameof(Common.Models.Generated.MeterType): return CreateMessage<Common.Models.Generated.MeterType>(tableName, selectArguments);
                case nameof(Common.Models.Generated.Modifier): return CreateMessage<Common.Models.Generated.Modifier>(tableName, selectArguments);
                case nameof(Common.Models.Generated.NoteType): return CreateMessage<Common.Models.Generated.NoteType>(tableName, selectArguments);
                case nameof(Common.Models.Generated.Options): return CreateMessage<Common.Models.Generated.Options>(tableName, selectArguments);
                case nameof(Common.Models.Generated.Order): return CreateMessage<Common.Models.Generated.Order>(tableName, selectArguments);
                case nameof(Common.Models.Generated.OrderLine): return CreateMessage<Common.Models.Generated.OrderLine>(tableName, selectArguments);
                case nameof(Common.Models.Generated.OrderLineStatus): return CreateMessage<Common.Models.Generated.OrderLineStatus>(tableName, selectArguments);
                case nameof(Common.Models.Generated.OrderLineStatusProgression): return CreateMessage<Common.Models.Generated.OrderLineStatusProgression>(tableName, selectArguments);
                case nameof(Common.Models.Generated.OrderLocation): return CreateMessage<Common.Models.Generated.OrderLocation>(tableName, selectArguments);
                case nameof(Common.Models.Generated.OrderNote): return CreateMessage<Common.Models.Generated.OrderNote>(tableName, selectArguments);
                case nameof(Common.Models.Generated.OrderSegment): return CreateMessage<Common.Models.Generated.OrderSegment>(tableName, selectArguments);
                case nameof(Common.Models.Generated.OrderStatus): return CreateMessage<Common.Models.Generated.OrderStatus>(tableName, selectArguments);
                case nameof(Common.Models.Generated.PartCausingFailure): return CreateMessage<Common.Models.Generated.PartCausingFailure>(tableName, selectArguments);
                case nameof(Common.Models.Generated.ProductCategory): return CreateMessage<Common.Models.Generated.ProductCategory>(tableName, selectArguments);
                case nameof(Common.Models.Generated.ProductSubProductCategory): return CreateMessage<Common.Models.Generated.ProductSubProductCategory>(tableName, selectArguments);
                case nameof(Common.Models.Generated.QuestionType): return CreateMessage<Common.Models.Generated.QuestionType>(tableName, selectArguments);
                case nameof(Common.Models.Generated.Reason): return CreateMessage<Common.Models.Generated.Reason>(tableName, selectArguments);
                case nameof(Common.Models.Generated.Region): return CreateMessage<Common.Models.Generated.Region>(tableName, selectArguments);
                case nameof(Common.Models.Generated.RepairItem): return CreateMessage<Common.Models.Generated.RepairItem>(tableName, selectArguments);
                case nameof(Common.Models.Generated.Resource): return CreateMessage<Common.Models.Generated.Resource>(tableName, selectArguments);
                case nameof(Common.Models.Generated.Right): return CreateMessage<Common.Models.Generated.Right>(tableName, selectArguments);
                case nameof(Common.Models.Generated.Role): return CreateMessage<Common.Models.Generated.Role>(tableName, selectArguments);
                case nameof(Common.Models.Generated.RoleRight): return CreateMessage<Common.Models.Generated.RoleRight>(tableName, selectArguments);
                case nameof(Common.Models.Generated.SerialNumber): return CreateMessage<Common.Models.Generated.SerialNumber>(tableName, selectArguments);
                case nameof(Common.Models.Generated.ServiceLevelAgreement): return CreateMessage<Common.Models.Generated.ServiceLevelAgreement>(tableName, selectArguments);
                case nameof(Common.Models.Generated.ServiceTech): return CreateMessage<Common.Models.Generated.ServiceTech>(tableName, selectArguments);
                case nameof(Common.Models.Generated.Settings): return CreateMessage<Common.Models.Generated.Settings>(tableName, selectArguments);
                case nameof(Common.Models.Generated.ShipTo): return CreateMessage<Common.Models.Generated.ShipTo>(tableName, selectArguments);
                case nameof(Common.Models.Generated.Signature): return CreateMessage<Common.Models.Generated.ShipTo>(tableName, selectArguments);
                case nameof(Common.Models.Generated.Site): return CreateMessage<Common.Models.Generated.ShipTo>(tableName, selectArguments);
                case nameof(Common.Models.Generated.SiteDetails): return CreateMessage<Common.Models.Generated.ShipTo>(tableName, selectArguments);
                case nameof(Common.Models.Generated.Specialty): return CreateMessage<Common.Models.Generated.ShipTo>(tableName, selectArguments);
                case nameof(Common.Models.Generated.SubProductCategory): return CreateMessage<Common.Models.Generated.SubProductCategory>(tableName, selectArguments);
                case nameof(Common.Models.Generated.SystemUnitOfMeasure): return CreateMessage<Common.Models.Generated.SystemUnitOfMeasure>(tableName, selectArguments);
                case nameof(Common.Models.Generated.Task): return CreateMessage<Common.Models.Generated.Task>(tableName, selectArguments);
                case nameof(Common.Models.Generated.TaskType): return CreateMessage<Common.Models.Generated.TaskType>(tableName, selectArguments);
                case nameof(Common.Models.Generated.TechEventType): return CreateMessage<Common.Models.Generated.TechEventType>(tableName, selectArguments);
                case nameof(Common.Models.Generated.TechLocation): return CreateMessage<Common.Models.Generated.TechLocation>(tableName, selectArguments);
                case nameof(Common.Models.Generated.TechLocationHistory): return CreateMessage<Common.Models.Generated.TechLocationHistory>(tableName, selectArguments);
                case nameof(Common.Models.Generated.UnitOfMeasure): return CreateMessage<Common.Models.Generated.UnitOfMeasure>(tableName, selectArguments);
                case nameof(Common.Models.Generated.User): return CreateMessage<Common.Models.Generated.User>(tableName, selectArguments);
                case nameof(Common.Models.Generated.UserDefinedField): return CreateMessage<Common.Models.Generated.UserDefinedField>(tableName, selectArguments);
                case nameof(Common.Models.Generated.UserDefinedList): return CreateMessage<Common.Models.Generated.UserDefinedList>(tableName, selectArguments);
                case nameof(Common.Models.Generated.UserDefinedListValue): return CreateMessage<Common.Models.Generated.UserDefinedListValue>(tableName, selectArguments);
                case nameof(Common.Models.Generated.UserDefinedType): return CreateMessage<Common.Models.Generated.UserDefinedType>(tableName, selectArguments);
                case nameof(Common.Models.Generated.VolumeIndicator): return CreateMessage<Common.Models.Generated.VolumeIndicator>(tableName, selectArguments);
                case nameof(Common.Models.Generated.Warehouse): return CreateMessage<Common.Models.Generated.Warehouse>(tableName, selectArguments);
                case nameof(Common.Models.Generated.ActualTime): return CreateMessage<Common.Models.Generated.ActualTime>(tableName, selectArguments);
            }
            // Any name without a case lands here, including "Appointment" itself, which has no
            // case above.
            return CreateMessage<Common.Models.Generated.Appointment>(tableName, selectArguments);
        }

        /// <summary>
        /// Passes the table name, a null argument, DateTime.MinValue, the current page size, the
        /// select list and the inline-count flag to GetAllEntities and returns its task without
        /// awaiting it.
        /// </summary>
        private Task CreateMessage<T>(string tableName, IEnumerable<string> selectArguments) => RENTADEXService.Instance.GetAllEntities<Common.Models.Generated.Appointment>(tableName, null, DateTime.MinValue, _actualCountOfItemsPerRequest, selectArgument: selectArguments, shouldIncludeInlineCount: ShouldIncludeInlineCount);
    }
}
