/*
 * Builds one shared view of app configuration from the first Settings row and the list of Options
 * rows. ReloadSettings reads both from the database unless the caller supplies them. It builds a
 * new instance through Initialize, parses the downtime window and then runs the version
 * comparison. Settings columns are copied into properties once, in the constructor. Most
 * option-backed properties instead search the Options list by OptionNumber on every read, through
 * the Bool, Int, Double and String helpers, while list-valued options are parsed once and cached
 * per instance. GetSettingDefinitions and GetOptionDefinitions describe the same values as
 * SettingOptionDefinition records, and the option side reads Instance, so a load must run first.
 */
using Common.Models.Generated;
using Common.Database;
using Common.Extensions;
using Common.Models;
using IdentityModel.OidcClient;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using System.Collections.Generic;
using System.Linq;
using System;

namespace Common.Helpers
{
    /// <summary>
    /// All state lives on the object held in _instance. Replacing that object through Initialize is
    /// how settings change. The exceptions are the downtime start and end times, which
    /// GetDownTimeWindowInfo sets, the HoldPunchClockStatus override, and the list caches, which
    /// fill on first read.
    /// </summary>
    public class SettingsAbstraction
    {
        /// <summary>
        /// Passed as isObsolete. The typed getters then return the coded default without consulting
        /// the stored option.
        /// </summary>
        const bool Obsoleted = true;
        /// <summary>
        /// Null until the first Initialize. Instance hands it back as is, so reading any member
        /// through Instance before a load throws a NullReferenceException.
        /// </summary>
        static SettingsAbstraction _instance;
        /// <summary>
        /// The raw Options rows passed to the constructor. The field may be null, and every lookup
        /// in this class goes through ?. on it, so a null list makes each getter return its coded
        /// default.
        /// </summary>
        List<Models.Generated.Options> _options;
        /// <summary>
        /// Backing cache for InspectionsToAddOnBarCodeScan. Null means the option has not been
        /// parsed yet on this instance.
        /// </summary>
        List<string> _inspectionsToAddOnBarCodeScan;

        /// <summary>
        /// The ShouldCaptureAppointmentStatusWithinActualTime getter below looks up its option by
        /// its own name, not by this value.
        /// </summary>
        public const string ShouldCaptureAppointmentStatusWithinActualTimeKey = "UDF_Time_Type";

        /// <summary>
        /// Holds the parsed IntegrationOperation after the first successful read. While the stored
        /// option is empty or absent it stays null, so each read queries the options again.
        /// </summary>
        IntegrationOperation _mobileCompletedInspectionIntegrationMessageConfig;
        /// <summary>
        /// These are per-instance caches for the delimited list options below.
        /// GetDelimitedListFromString fills each one on first read and never refreshes it. The same
        /// List object is handed out on every read, so a caller that adds to or removes from it
        /// changes what later readers of that property get.
        /// </summary>
        List<string> _mobileBatchLimitConfig;
        List<string> _mobileInspectionToAddForInvalidInspectionTesting;
        List<string> _repairItemPickerDisplayItems;
        List<string> _serviceableItemDisplayProperties;
        List<string> _mobileStatusesTriggeringSync;
        List<string> _mobileMeterTypesAllowed;
        /// <summary>
        /// Only the first entry, Standard, is used as the default for MobileMeterTypesAllowed.
        /// Location is never defaulted.
        /// </summary>
        string[] defaultMeterTypes = new string[] { EquipmentMeterType.Standard.ToString(), EquipmentMeterType.Location.ToString() };
        /// <summary>
        /// Same caching rule as the list fields above: filled once per instance on first read and
        /// shared by reference with every caller.
        /// </summary>
        List<string> _startPunchClockStatuses;
        List<string> _stopPunchClockStatuses;
        List<string> _mobileStatusesHiddenFromSelection;

        /// <summary>
        /// The default split characters for delimited options. Unlike the bar-code list, space and
        /// '-' are not separators, so values may contain them.
        /// </summary>
        readonly char[] _defaultDelimiters = new char[] { '|', ';', ',' };

        /// <summary>
        /// Loads the first Settings row and all Options from the cache DB unless they are passed
        /// in, then replaces the singleton. With no DB it builds an instance from nulls, so every
        /// flag takes its coded default and the downtime window is never parsed.
        /// </summary>
        public static async Task<SettingsAbstraction> ReloadSettings(Settings s = null, List<Models.Generated.Options> o = null)
        {
            // The no-database path returns right after Initialize. The downtime parse and the
            // version comparison are both skipped, and the caller still gets a non-null Instance.
            if (DM.CDB is null)
            {
                Initialize(null, null);
                return Instance;
            }

            // Caller-supplied values win. Each source is checked on its own, so a caller passing
            // only options still has the settings row loaded from the database, and the reverse
            // holds as well.
            var settings = s;
            var options = o;
            if (settings is null)
            {
                // LIMIT 1 means only one settings record is ever honoured. If the table is empty,
                // the null is handled by the constructor's defaults.
                settings = await DM.CDB.FindWithQueryAsync<Settings>("SELECT * FROM Settings LIMIT 1");
            }
            // Only null triggers a database read. An empty list passed by the caller is used as
            // is, so every option getter then falls back to its default.
            if (options is null)
            {
                // Loads every Options row with no filter or ordering. The getters later take the
                // first row whose name matches, so when names are duplicated, the order this query
                // returns decides which value wins.
                options = await DM.CDB.Table<Models.Generated.Options>().ToListAsync();
            }

            // Initialize must come before the next line, because GetDownTimeWindowInfo is called
            // through Instance. Its start and end times are therefore set on the newly built
            // object, not on the one being replaced.
            Initialize(settings, options);

            //run other global things
            Instance.GetDownTimeWindowInfo();
            // Runs only on the database path and only after Initialize has swapped in the new
            // instance. Its result is not used by this method.
            VersionUpdateDialogHelper.CompareVersionsAndSetDisplayWarning();

            return Instance;
        }

        /// <summary>
        /// The setter is private, so code outside this class changes settings only through
        /// Initialize or ReloadSettings. A reader that copies the reference keeps whichever object
        /// it saw, even after a later reload.
        /// </summary>
        public static SettingsAbstraction Instance
        {
            get { return _instance; }
            private set { _instance = value; }
        }

        /// <summary>
        /// Always swaps in a new instance, which drops every cached list from the previous
        /// instance. Callers holding the old Instance keep stale values.
        /// </summary>
        public static void Initialize(Settings settings, List<Models.Generated.Options> options)
        {
            // The replaced object is simply released. Its caches and any HoldPunchClockStatus
            // override are not copied to the new instance.
            Instance = new SettingsAbstraction(settings, options);
        }

        /// <summary>
        /// Resolved once in the constructor and kept for the life of the instance.
        /// DeveloperModeEnabled and the UseNewSync and TesterMode checks in GetOptionDefinitions
        /// all read through it.
        /// </summary>
        IAppSettings AppSettings { get; }

        /// <summary>
        /// A missing settings record gives all features off, a rounding interval of 1, an order
        /// location of 1, a GPS interval of 60 and empty strings. The options list is kept as is,
        /// and it may be null.
        /// </summary>
        SettingsAbstraction(Settings settings, List<Models.Generated.Options> options)
        {
            // The app settings service must be registered before the first Initialize. Obsolete
            // and tester filtering in GetOptionDefinitions read it later through Instance.
            AppSettings = DependencyManager.GetService<IAppSettings>();
            // Only the reference is stored, so later changes to that same list show up in the
            // getters that search it on demand. Lists that were already parsed and cached do not
            // change.
            _options = options;
            // Each Settings column is read exactly once, here. A later edit to the database row
            // has no effect until a new Initialize runs. The ?. and ?? pair turns a missing row
            // into the coded default on every line of this block.
            MobileCreateNewWorkOrder = settings?.MobileCreateNewWorkOrder ?? false;
            MobileAlertEnabled = settings?.MobileAlertEnabled ?? false;
            MobileAppointmentsEnabled = settings?.MobileAppointmentsEnabled ?? false;
            MobileContactsEnabled = settings?.MobileContactsEnabled ?? false;
            MobileEquipmentEnabled = settings?.MobileEquipmentEnabled ?? false;
            MobileInspectionEnabled = settings?.MobileInspectionEnabled ?? false;
            MobileInventoryEnabled = settings?.MobileInventoryEnabled ?? false;
            MobileLaborEnabled = settings?.MobileLaborEnabled ?? false;
            MobileMeterReadingsEnabled = settings?.MobileMeterReadingsEnabled ?? false;
            MobileOperationsEnabled = settings?.MobileOperationsEnabled ?? false;
            MobileOrdersEnabled = settings?.MobileOrdersEnabled ?? false;
            MobilePunchClockEnabled = settings?.MobilePunchClockEnabled ?? false;
            MobilePunchClockRoundingInterval = settings?.MobilePunchClockRoundingInterval ?? 1;
            MobileRepairItemsEnabled = settings?.MobileRepairItemsEnabled ?? false;
            MobileSegmentsEnabled = settings?.MobileSegmentsEnabled ?? false;
            MobileSummaryEnabled = settings?.MobileSummaryEnabled ?? false;
            MobileTasksEnabled = settings?.MobileTasksEnabled ?? false;
            DivisionAndRegionEnabled = settings?.DivisionAndRegionEnabled ?? false;
            OrderLocationId = settings?.OrderLocationId ?? 1; 
            // Without a row, the scheduler coordinates and InventoryCostBasisId all become 0,
            // while Integration and ServiceTechWarehouseIds become empty strings, never null.
            SchedulerLatitude = settings?.SchedulerLatitude ?? 0;
            SchedulerLongitude = settings?.SchedulerLongitude ?? 0;
            ServiceTechWarehouseIds = settings?.ServiceTechWarehouseIds ?? string.Empty;
            MobileTechGpsLocationInterval = settings?.MobileTechGPSLocationInterval ?? 60;
            InventoryCostBasisId = settings?.InventoryCostBasisId ?? 0;
            Integration = settings?.Integration ?? string.Empty;
        }

        /// <summary>
        /// Read live from AppSettings on every access, unlike the Settings-backed flags below,
        /// which are fixed when the instance is built.
        /// </summary>
        public bool DeveloperModeEnabled => AppSettings.DisplayAdditionalSettingsOptions;
        /// <summary>
        /// These Settings-backed properties have private setters, and only the constructor assigns
        /// them.
        /// </summary>
        public bool MobileCreateNewWorkOrder { get; private set; }
        public bool MobileAlertEnabled { get; private set; }
        public bool MobileAppointmentsEnabled { get; private set; }
        public bool MobileContactsEnabled { get; private set; }
        public bool MobileEquipmentEnabled { get; private set; }
        public bool MobileInspectionEnabled { get; private set; }
        public bool MobileInventoryEnabled { get; private set; }
        public bool MobileLaborEnabled { get; private set; }
        public bool MobileMeterReadingsEnabled { get; private set; }
        public bool MobileOperationsEnabled { get; private set; }
        public bool MobileOrdersEnabled { get; private set; }
        public bool MobilePunchClockEnabled { get; private set; }
        public int MobilePunchClockRoundingInterval { get; private set; }
        public bool MobileRepairItemsEnabled { get; private set; }
        public bool MobileSegmentsEnabled { get; private set; }
        public bool MobileSummaryEnabled { get; private set; }
        public bool MobileTasksEnabled { get; private set; }
        public double SchedulerLatitude { get; private set; }
        public double SchedulerLongitude { get; private set; }
        public int MobileTechGpsLocationInterval { get; private set; }
        public string Integration { get; private set; }
        public bool DivisionAndRegionEnabled { get; private set; }
        public string ServiceTechWarehouseIds { get; private set; }
        public int OrderLocationId { get; private set; }

        public int InventoryCostBasisId { get; private set; }

        /// <summary>
        /// A blank or missing option gives an empty list. That list is non-null, so it is cached
        /// like any other result. Example: the stored text "A1|B 2" gives the three entries A1, B
        /// and 2.
        /// </summary>
        public List<string> InspectionsToAddOnBarCodeScan
        {
            get
            {
                // Cached for the life of the instance. A later option change only shows after a
                // reload creates a new instance.
                if (_inspectionsToAddOnBarCodeScan != null)
                {
                    return _inspectionsToAddOnBarCodeScan;
                }

                // With no row the default is string.Empty, and String never returns null when its
                // default is non-null, so the Split below always receives a string.
                string temp = String(nameof(InspectionsToAddOnBarCodeScan), string.Empty);
                // This list also splits on space and '-', so an inspection name containing either
                // is broken into pieces. Empty pieces from adjacent separators are removed.
                _inspectionsToAddOnBarCodeScan = temp.Split(new char[] { '|', ' ', '-', ';', ',' })
                    .Where(x => !string.IsNullOrEmpty(x)).ToList();
                return _inspectionsToAddOnBarCodeScan;
            }
        }

        /// <summary>
        /// Each option getter like this one searches the Options list again on every read. Nothing
        /// is cached, so every access costs a linear scan, and a change made in place to _options
        /// shows up at once.
        /// </summary>
        public bool MobileSkipNotesOnPullToRefresh => Bool("MobileSkipNotesOnPullToRefresh", false);

        public bool LaunchInspectionOnBarcodeScan => Bool("LaunchInspectionOnBarcodeScan", false);

        public bool MobileEnableBarcodeForSerialNumberCell => Bool("MobileEnableBarcodeForSerialNumberCell", false);
        public bool MobileMapEnabled => Bool("MobileMapEnabled", false);

        /// <summary>
        /// The second argument is the value returned when no row has this exact name, or when that
        /// row's GetValue call reports failure. Example: with no row, this getter returns 100.
        /// </summary>
        public int MobileHttpClientTimeoutSeconds => Int("MobileHttpClientTimeoutSeconds", 100);

        public int MobileMaxImageHeightOrWidth => Int("MobileMaxImageHeightOrWidth", 900);

        public int MobileImageQuality => Int("MobileImageQuality", 50);

        public bool MobileCheckLaborOverlap => Bool("MobileCheckLaborOverlap", false);

        public bool MobileAllowLockOrderLines => Bool("MobileAllowLockOrderLines", false);

        public bool MobileAllowAddInventory => Bool("MobileAllowAddInventory", true);

        public bool StartStopPunchClockOnStatusChange => Bool("StartStopPunchClockOnStatusChange", false);

        public bool MobileHistoryEnabled => Bool("MobileHistoryEnabled", false);

        /// <summary>
        /// nameof ties the stored option name to the property name. Renaming this property
        /// therefore also changes which option row it reads.
        /// </summary>
        public bool DisplaySyncPageOnStatusChangeSync => Bool(nameof(DisplaySyncPageOnStatusChangeSync), false);

        public bool DisplayPricingInfoOnSummaryPage => Bool(nameof(DisplayPricingInfoOnSummaryPage), false);

        public bool MobileOrderNotesEnabled => Bool("MobileOrderNotesEnabled", true);

        public bool MobileIsEldetia => Bool("MobileIsEldetia", false);

        public bool MobileIsGalvera => Bool("MobileIsGalvera", false);

        public bool OrderLineStatusEnabled => Bool(nameof(OrderLineStatusEnabled), false);

        public bool OrderSegmentStatusEnabled => Bool(nameof(OrderSegmentStatusEnabled), false);

        public bool MobileBypassInspectionLanding => Bool("MobileBypassInspectionLanding", false);

        public bool MobileCanAddSegments => Bool("MobileCanAddSegments", true);

        public bool MobileDisplaySummaryOrderLines => Bool("MobileDisplaySummaryOrderLines", true);

        public bool MobileDisplaySummaryRepairItems => Bool("MobileDisplaySummaryRepairItems", false);

        public bool MobileCanCompleteApptsWithIncompleteInspections => Bool("MobileCanCompleteApptsWithIncompleteInspections", false);

        /// <summary>
        /// Read as a double, so a fractional value such as 1.5 is used as is whenever GetValue
        /// parses it.
        /// </summary>
        public double MobileSyncReminderDurationInHours => Double("MobileSyncReminderDurationInHours", 72);

        public bool MobileAddOrderByCustomer => Bool("MobileAddOrderByCustomer", true);

        public bool MobileAddOrderByEquipment => Bool("MobileAddOrderByEquipment", false);

        public bool MobileCreateNewAppointment => Bool("MobileCreateNewAppointment", false);
        /// <summary>
        /// Passes Obsoleted, so this always returns false, whatever row is stored.
        /// </summary>
        public bool MobileSyncEquipmentUdfsSeparate => Bool(nameof(MobileSyncEquipmentUdfsSeparate), false, Obsoleted);
        public double MobileDelayBetweenSameRequestsInSeconds => Double("MobileDelayBetweenSameRequestsInSeconds", 0);

        public int MobileExecutingPingAttemptLimit => Int("MobileExecutingPingAttemptLimit", 10);

        public bool MobileDisplayRepairItemSerialNumberOnOrderlineCell => Bool("MobileDisplayRepairItemSerialNumberOnOrderlineCell", false);

        public int MobileNewDataCheckInterval => Int("MobileNewDataCheckInterval", 900);

        public int MobileNewAssignmentRetrievalInterval => Int("MobileNewAssignmentRetrievalInterval", 300);

        /// <summary>
        /// No default is given, so this returns null when the option is absent or its stored Value
        /// is null.
        /// </summary>
        public string MinimumMobileVersion => String("MinimumMobileVersion");

        public int MobilePickListDisplayLimit => Int("MobilePickListDisplayLimit", 100);

        public int AppUpdateWarningDisplayInSeconds => Int("AppUpdateWarningDisplayInSeconds", 30);

        /// <summary>
        /// Default 10 when the option is absent.
        /// </summary>
        public int MobileInternalServerLimit => Int("MobileInternalServerLimit", 10);
        /// <summary>
        /// The default of -1 is returned when no option is stored.
        /// </summary>
        public double MobileSyncIntervalConfiguration => Double("MobileSyncIntervalConfiguration", -1);
        public int MobileTransactionalDataSyncIntervalInMinutes => Int("MobileTransactionalDataSyncIntervalInMinutes", 5);
        public int MobileMasterDataSyncIntervalInHours => Int("MobileMasterDataSyncIntervalInHours", 4);
        public int MobileSyncNewDataPostDelayInMinutes => Int("MobileSyncNewDataPostDelayInMinutes", 120);

        public bool MobileSyncActionConfiguration => Bool("MobileSyncActionConfiguration", false);

        public bool MobileAllowLaborTimeEditing => Bool("MobileAllowLaborTimeEditing", true);

        public bool MobileDisplayObsoleteInventory => Bool("MobileDisplayObsoleteInventory", true);

        public bool MobileAllowReopenOrderDuringSync => Bool("MobileAllowReopenOrderDuringSync", false);

        /// <summary>
        /// The default argument, LLR.Instance.PunchClockStandardRounding, is evaluated on every
        /// read, even when a stored row exists, because C# evaluates arguments before String runs.
        /// </summary>
        public string MobilePunchClockRoundingAction => String("MobilePunchClockRoundingAction", LLR.Instance.PunchClockStandardRounding);

        public string MobileIncompleteCellColor => String("MobileIncompleteCellColor", "#FFFF0000");

        public bool MobilePerformValidationForCells => Bool("MobilePerformValidationForCells", true);

        public bool MobileAllowEquipmentRepairItemTransition => Bool("MobileAllowEquipmentRepairItemTransition", false);

        public bool MobileAllowSyncSerialNumbers => Bool("MobileAllowSyncSerialNumbers", false);

        /// <summary>
        /// Read as an int. 0 is returned when the option is absent or GetValue fails.
        /// </summary>
        public int CreateTaskOnInventoryInstall => Int("CreateTaskOnInventoryInstall", 0);

        /// <summary>
        /// Each read re-parses the option and may set the start and end times as a side effect. It
        /// returns the raw stored text, or null when the option is absent.
        /// </summary>
        public string DowntimeWindow => GetDownTimeWindowInfo();

        /// <summary>
        /// These are null until GetDownTimeWindowInfo has parsed a well-formed window.
        /// ReloadSettings triggers that parse, but Initialize on its own does not.
        /// </summary>
        public DateTime? DownTimeWindowStartUtc { get; private set; }
        /// <summary>
        /// Assigned only next to the start time in GetDownTimeWindowInfo, and only when the stored
        /// value splits into exactly two parts.
        /// </summary>
        public DateTime? DownTimeWindowEndUtc { get; private set; }
        /// <summary>
        /// Both local variants call ToLocalTime on every read. A null UTC value stays null.
        /// </summary>
        public DateTime? DownTimeWindowStartLocal => DownTimeWindowStartUtc?.ToLocalTime();
        public DateTime? DownTimeWindowEndLocal => DownTimeWindowEndUtc?.ToLocalTime();

        public string PaymentPartner => String("PaymentPartner", string.Empty);

        public int MobilePaymentValidTimeLimit => Int("MobilePaymentValidTimeLimit", 15);

        public string MainPageSlotConfiguration => String("MainPageSlotConfiguration", string.Empty);

        public bool MobileDisplayAppStoreLink => Bool(nameof(MobileDisplayAppStoreLink), false);

        public bool IsVista => Bool("IsVista", false);

        public bool MobilePerformPostEquipmentCheck => Bool("MobilePerformPostEquipmentCheck", false);

        public int TechTrackerLocationInterval => Int("TechTrackerLocationInterval", 60);

        public bool MobileShowIncompleteActionItemsOnServiceItem => Bool("MobileShowIncompleteActionItemsOnServiceItem", false);

        public bool TechnicanPunchGeoAudit => Bool("TechnicanPunchGeoAudit", false);

        public bool ShowInactiveEquipment => Bool("ShowInactiveEquipment", false);

        public string MobileCanAddInventoryFrom => String("MobileCanAddInventoryFrom", "WO");

        public bool ShouldCaptureAppointmentStatusWithinActualTime => Bool("ShouldCaptureAppointmentStatusWithinActualTime", false);

        public bool UseRolesAndRightsConfiguration => Bool("UseRolesAndRightsConfiguration", false);

        /// <summary>
        /// The default of -1 is returned when no option is stored.
        /// </summary>
        public int PONumberFormat => Int("PONumberFormat", -1);

        public bool MobilePostServiceTechLineSequentially => Bool("MobilePostServiceTechLineSequentially", false);
        public bool MobilePostInventoryLineSequentially => Bool("MobilePostInventoryLineSequentially", false);
        public bool MobilePostInspectionLineSequentially => Bool("MobilePostInspectionLineSequentially", false);
        public bool MobilePostResourceLineSequentially => Bool("MobilePostResourceLineSequentially", false);
        public bool MobilePostTaskLineSequentially => Bool("MobilePostTaskLineSequentially", false);

        public bool MobileDisplayNavigationButton => Bool(nameof(MobileDisplayNavigationButton), false);

        public int MobileRepairItemListLimit => Int("MobileRepairItemListLimit", 15);

        public int MobileSiteEquipmentListLimit => Int("MobileSiteEquipmentListLimit", 15);

        public int MobileInventoryWarehouseListLimit => Int("MobileInventoryWarehouseListLimit", 100);

        public int MobileCustomerSiteListLimit => Int("MobileCustomerSiteListLimit", 100);

        public int MobileHttpConnectionLimit => Int("MobileHttpConnectionLimit", 10);

        public bool AllowActualTimesOnInspectionLine => Bool("AllowActualTimesOnInspectionLine", true);

        public bool AllowActualTimesOnTaskLine => Bool("AllowActualTimesOnTaskLine", true);

        public int MobileSyncMinuteOffset => Int("MobileSyncMinuteOffset", 120);

        /// <summary>
        /// No default is given, so this is null unless a row with this exact name holds a non-null
        /// Value.
        /// </summary>
        public string OrderLineStatusDefaultCompletedCodeTask => String(nameof(OrderLineStatusDefaultCompletedCodeTask));

        public bool MobileDisplayFlatRates => Bool("MobileDisplayFlatRates", false);

        public bool AllowManyActualTimesPerTechLine => Bool("AllowManyActualTimesPerTechLine", true);

        /// <summary>
        /// As with MobilePunchClockRoundingAction, the LLR.Instance default is read on every
        /// access, whether or not a row is stored.
        /// </summary>
        public string MobileAddingAppointmentOption => String("MobileAddingAppointmentOption", LLR.Instance.BothUpperCase);

        public string MobileOrderNoteTypeDefault => String("MobileOrderNoteTypeDefault", string.Empty);

        public bool MobileConfirmEveryAppointmentCompletion => Bool("MobileConfirmEveryAppointmentCompletion", false);

        public bool MobileAllowInventoryDeletion => Bool("MobileAllowInventoryDeletion", true);

        public bool MobileAllowInspectionDeletion => Bool("MobileAllowInspectionDeletion", true);

        public bool MobileAllowTaskDeletion => Bool("MobileAllowTaskDeletion", true);

        public bool MobileAllowLaborDeletion => Bool("MobileAllowLaborDeletion", true);

        public bool MobileAllowOrderNoteAnnotation => Bool("MobileAllowOrderNoteAnnotation", true);

        public bool MobileAllowInspectionAnnotation => Bool("MobileAllowInspectionAnnotation", true);

        public bool AllowCopyPasteAddress => Bool("AllowCopyPasteAddress", false);

        public int MobileNumericCharacterLimit => Int("MobileNumericCharacterLimit", 15);

        public bool MobileAllowEquipmentTransfer => Bool("MobileAllowEquipmentTransfer", false);

        /// <summary>
        /// The default pattern is an escaped C# string literal. A stored option replaces it
        /// completely rather than being combined with it.
        /// </summary>
        public string MobileOrderNoteParsingRegex => String("MobileOrderNoteParsingRegex", "\\(?\\d{3}\\)?(-?|.?) *\\d{3}(-?|.?) *-?\\d{4}");

        public string MobileOrderLineSortingField => String("MobileOrderLineSortingField", string.Empty);

        /// <summary>
        /// No delimiters are passed, so the IntegrationOperation is built with _defaultDelimiters.
        /// How the text is split is defined by that constructor.
        /// </summary>
        public IntegrationOperation MobileCompletedInspectionIntegrationMessageConfig => GetIntegrationOperation(ref _mobileCompletedInspectionIntegrationMessageConfig, nameof(MobileCompletedInspectionIntegrationMessageConfig));
        public string MobileAppointmentStatusLogTarget => String("MobileAppointmentStatusLogTarget", string.Empty);

        public string MobileCodeTableIgnoreString => String("MobileCodeTableIgnoreString", string.Empty);

        public double MobileDefaultTaskQuantity => Double("MobileDefaultTaskQuantity", 1);

        public double MobileDefaultResourceQuantity => Double("MobileDefaultResourceQuantity", 1);

        public double MobileDefaultInventoryQuantity => Double("MobileDefaultInventoryQuantity", 1);

        public int MobileTechLocationUploadBatchSize => Int("MobileTechLocationUploadBatchSize", 20);

        public bool AllowPoCreateOnJobOrders => Bool("AllowPoCreateOnJobOrders", true);
        public bool DefaultPoItemReceivingValue => Bool("DefaultPoItemReceivingValue", true);
        public string DefaultPoItemUnitOfMeasure => String("DefaultPoItemUnitOfMeasure", "EA");
        public bool PoRequiresTotalCostGreaterThanZero => Bool("PoRequiresTotalCostGreaterThanZero", false);

        public bool ShowReadOnlyInspectionReviewOnCompletion => Bool("ShowReadOnlyInspectionReviewOnCompletion", false);

        public bool AllowToCaptureSignatureOnAppointmentSummary => Bool(nameof(AllowToCaptureSignatureOnAppointmentSummary), false);
        public bool MobileEnableNewSync => Bool(nameof(MobileEnableNewSync), false);
        public bool MobileEnableNewInspection => Bool(nameof(MobileEnableNewInspection), false);

        public bool NegativePriceEnabled => Bool("NegativePriceEnabled", true);

        public bool NegativeQuantityEnabled => Bool("NegativeQuantityEnabled", true);

        public bool RepairItemSkipContract => Bool("RepairItemSkipContract", false);

        public bool TechTrackerEnabled => Bool(nameof(TechTrackerEnabled), false);

        public bool MobileMainMenuURLEnabled => Bool("MobileMainMenuURLEnabled", false);

        public string MobileMainMenuURLDisplayText => String("MobileMainMenuURLDisplayText", string.Empty);

        public string MobileMainMenuURL => String("MobileMainMenuURL", string.Empty);

        /// <summary>
        /// The default is empty, so a missing option yields an empty list. GetBatchLimit reads this
        /// list to find per-type limits.
        /// </summary>
        public List<string> MobileBatchLimitConfig => GetDelimitedListFromString(ref _mobileBatchLimitConfig, nameof(MobileBatchLimitConfig), "");

        public List<string> MobileInspectionToAddForInvalidInspectionTesting => GetDelimitedListFromString(ref _mobileInspectionToAddForInvalidInspectionTesting, "MobileInspectionToAddForInvalidInspectionTesting", "");

        public List<string> RepairItemPickerDisplayItems => GetDelimitedListFromString(ref _repairItemPickerDisplayItems, nameof(RepairItemPickerDisplayItems), "");

        /// <summary>
        /// With no stored row, the default string is split on '|', giving three entries:
        /// Description, EquipmentType and Serial.
        /// </summary>
        public List<string> ServiceableItemDisplayProperties => GetDelimitedListFromString(ref _serviceableItemDisplayProperties, nameof(ServiceableItemDisplayProperties), "Description|EquipmentType|Serial");

        /// <summary>
        /// Parses the option once and caches the result in the caller's field. Blank or whitespace
        /// input gives an empty list, which is also cached. Empty entries from doubled delimiters
        /// are kept, because Split is called without RemoveEmptyEntries.
        /// </summary>
        List<string> GetDelimitedListFromString(ref List<string> field, string propertyName, string defaultPropetyValue = "", char[] delimiters = null, bool isObsolete = false)
        {
            // A cached empty list also counts as set. A blank option is therefore parsed only once
            // per instance, not on every read.
            if (field != null)
            {
                return field;
            }

            // isObsolete is passed on to String, so an obsolete list option returns its default
            // string, and that string is then split like a stored value.
            var temp = String(propertyName, defaultPropetyValue, isObsolete);
            if (string.IsNullOrWhiteSpace(temp))
            {
                return field = new List<string>();
            }
            // Entries are not trimmed, so "A, B" yields "A" and " B", and a contains or equality
            // check against "B" misses the second one.
            return field = temp.Split(delimiters ?? _defaultDelimiters).ToList();
        }

        public List<string> MobileStatusesTriggeringSync => GetDelimitedListFromString(ref _mobileStatusesTriggeringSync, nameof(MobileStatusesTriggeringSync), "");

        /// <summary>
        /// The default here is only the first entry of defaultMeterTypes, "Standard".
        /// </summary>
        public List<string> MobileMeterTypesAllowed => GetDelimitedListFromString(ref _mobileMeterTypesAllowed, nameof(MobileMeterTypesAllowed), defaultMeterTypes[0]);

        public List<string> StartPunchClockStatuses => GetDelimitedListFromString(ref _startPunchClockStatuses, nameof(StartPunchClockStatuses), "");

        public List<string> StopPunchClockStatuses => GetDelimitedListFromString(ref _stopPunchClockStatuses, nameof(StopPunchClockStatuses), "");

        /// <summary>
        /// When this field is non-null, it overrides the stored option for this instance only.
        /// Setting it back to null brings back the option lookup.
        /// </summary>
        string _holdPunchClockStatus;
        public string HoldPunchClockStatus
        {
            // While no override is set, the option is searched on every read, and the result is
            // not cached in _holdPunchClockStatus.
            get => _holdPunchClockStatus ?? String("HoldPunchClockStatus", string.Empty);
            // The override lives on this instance only. Initialize or ReloadSettings builds a new
            // object without it.
            set => _holdPunchClockStatus = value;
        }

        public List<string> MobileStatusesHiddenFromSelection => GetDelimitedListFromString(ref _mobileStatusesHiddenFromSelection, nameof(MobileStatusesHiddenFromSelection), "");
        /// <summary>
        /// Obsoleted getters like this one always return their coded default, here 2, and never
        /// search _options.
        /// </summary>
        public double MobileSyncDayOffset => Double(nameof(MobileSyncDayOffset), 2, Obsoleted);

        /// <summary>
        /// Each of these four OLS default getters is obsoleted and always returns -1.
        /// </summary>
        public int MobileInspectionOLSDefaultId => Int(nameof(MobileInspectionOLSDefaultId), -1, Obsoleted);

        public int MobileInventoryOLSDefaultId => Int(nameof(MobileInventoryOLSDefaultId), -1, Obsoleted);

        public int MobileServiceTechOLSDefaultId => Int(nameof(MobileServiceTechOLSDefaultId), -1, Obsoleted);

        public int MobileTaskOLSDefaultId => Int(nameof(MobileTaskOLSDefaultId), -1, Obsoleted);


        /// <summary>
        /// Always returns 45, because the getter passes Obsoleted.
        /// </summary>
        public int MobileAmountOfDaysBeforeDisplayingReminder => Int(nameof(MobileAmountOfDaysBeforeDisplayingReminder), 45, Obsoleted);

        /// <summary>
        /// Always returns false. GetOptionDefinitions lists it only in TesterMode.
        /// </summary>
        public bool ShouldForceAppToDisplayNewVersionNotification => Bool("ShouldForceAppToDisplayNewVersionNotification", false, Obsoleted);

        public bool MobileAllowRememberingLogin => Bool(nameof(MobileAllowRememberingLogin), true, Obsoleted);

        public bool MobileIsAlnodor => Bool(nameof(MobileIsAlnodor), false, Obsoleted);

        /// <summary>
        /// Always returns true, because the getter passes Obsoleted.
        /// </summary>
        public bool MobileDisplayAppUpdateNotification => Bool(nameof(MobileDisplayAppUpdateNotification), true, Obsoleted);

        /// <summary>
        /// The default is 604800 seconds (7 × 24 × 3600). The getter is obsolete, so this value is
        /// always returned.
        /// </summary>
        public int MobileNewVersionCheckInterval => Int(nameof(MobileNewVersionCheckInterval), 7 * 24 * 3600, Obsoleted); // 7 days: 7*24

        public bool MobilePerformValidationForPages => Bool(nameof(MobilePerformValidationForPages), false, Obsoleted);

        public bool MobileLogInspectionOrderLinePatch => Bool("MobileLogInspectionOrderLinePatch", false, Obsoleted);

        public bool MobileLogPunchClockTimes => Bool("MobileLogPunchClockTimes", false);

        public bool MobileUseNewInspectionSync => Bool("MobileUseNewInspectionSync", true, Obsoleted);

        /// <summary>
        /// On later calls this returns a clone, so callers may mutate the result without affecting
        /// the cache. The first call returns the cached object itself. An empty or missing option
        /// is not cached and yields null each time.
        /// </summary>
        private IntegrationOperation GetIntegrationOperation(ref IntegrationOperation field, string propertyName, string defaultValue = "", char[] delimiters = null, bool isObsolete = false)
        {
            if (field != null)
            {
                return field.Clone() as IntegrationOperation;
            }

            // The lookup runs on each call until a non-empty value arrives, because only a parsed
            // result is stored in field.
            var temp = String(propertyName, defaultValue, isObsolete);
            if (!string.IsNullOrEmpty(temp))
            {
                return field = new IntegrationOperation(temp, delimiters ?? _defaultDelimiters);
            }
            return default(IntegrationOperation);
        }

        /// <summary>
        /// Obsolete options short-circuit to the default before any lookup. When several rows share
        /// a name, the first one wins. An unparsable value also falls back to the default.
        /// </summary>
        bool Bool(string settingName, bool defaultVal, bool isObsolete = false)
        {
            // isObsolete is checked first, so an obsolete setting never touches _options, even
            // when _options is null.
            if (isObsolete)
            {
                return defaultVal;
            }

            // The name must match exactly. String == in C# is ordinal and case-sensitive.
            var option = _options?.FirstOrDefault(x => x.OptionNumber == settingName);
            return option != null && option.GetValue(out bool val) ? val : defaultVal;
        }

        int Int(string settingName, int defaultVal, bool isObsolete = false)
        {
            if (isObsolete)
            {
                return defaultVal;
            }

            var option = _options?.FirstOrDefault(x => x.OptionNumber == settingName);
            // Example: MobileImageQuality with no row gives 50. A row whose GetValue succeeds with
            // 80 gives 80.
            return option != null && option.GetValue(out int val) ? val : defaultVal;
        }

        double Double(string settingName, double defaultVal, bool isObsolete = false)
        {
            if (isObsolete)
            {
                return defaultVal;
            }

            var option = _options?.FirstOrDefault(x => x.OptionNumber == settingName);
            return option != null && option.GetValue(out double val) ? val : defaultVal;
        }

        /// <summary>
        /// Unlike the typed getters, a row that exists with a null Value falls through to the
        /// default, but an empty string is returned as is.
        /// </summary>
        string String(string settingName, string defaultVal = null, bool isObsolete = false)
        {
            if (isObsolete)
            {
                return defaultVal;
            }

            // A null _options, a missing row and a row whose Value is null all give defaultVal.
            // Only a non-null stored Value, including an empty one, is returned as is.
            return _options?.FirstOrDefault(x => x.OptionNumber == settingName)?.Value
                ?? defaultVal;
        }

        /// <summary>
        /// Called once by ReloadSettings and again on every DowntimeWindow read. Each call
        /// re-parses the first matching row, so the times follow any in-place change to that row's
        /// Value.
        /// </summary>
        string GetDownTimeWindowInfo()
        {
            // Only the first row whose name exactly equals "DowntimeWindow" is used.
            var optionEntry = _options?.FirstOrDefault(x => x.OptionNumber == nameof(DowntimeWindow));
            // The stored value must be exactly two parts split on the two-character separator
            // "||". Any other shape leaves the previous start and end times unchanged.
            var downtimeWindow = optionEntry?.Value?.Split(new[] { "||" }, StringSplitOptions.None);
            // Example: "A||B" gives two parts and both are parsed. "A||B||C" gives three parts and
            // "A|B" gives one, and both shapes are ignored, leaving the previous times as they
            // were.
            if (downtimeWindow?.Count() == 2)
            {
                // The extra arguments -5 and 5 are passed to ParseDateTimeAsUtc for the start and
                // end respectively. What they adjust is defined by that extension.
                DownTimeWindowStartUtc = downtimeWindow[0].ParseDateTimeAsUtc(-5);
                DownTimeWindowEndUtc = downtimeWindow[1].ParseDateTimeAsUtc(5);
            }
            return optionEntry?.Value;
        }

        /// <summary>
        /// Each config entry is expected to begin with a number before ':'. The type name only has
        /// to appear somewhere in the same entry. Example: with the config "50:Order,10:Task" and
        /// TModel Task, the entry "10:Task" matches and 10 is returned. A type named in no entry
        /// gets 20.
        /// </summary>
        public int GetBatchLimit<TModel>() where TModel : class, ISQLiteModel
        {
            // The selector also uses this value for a matching entry whose leading part is not an
            // int. For example, "abc:Task" maps to 20 rather than failing.
            int defaultLimit = 20;
            // Type.Name is the short class name, with no namespace, so entries must name the class
            // without a namespace prefix.
            var currentType = typeof(TModel).Name;
            // Picks the first config entry whose text contains the model's type name anywhere, so
            // a name that is a substring of another, such as "Order" inside "OrderLine", can match
            // the wrong entry. Put longer names first.
            var limitStr = MobileBatchLimitConfig?.WhereSelectFirst(
                x => x.Contains(currentType),
                x => int.TryParse(x.Split(':')?.FirstOrDefault(), out int val) ? val : defaultLimit);
            // Zero, negative, or no match all give the default of 20, so a batch limit is always
            // at least 1.
            return limitStr.HasValue && limitStr > 0 ? limitStr.Value : defaultLimit;
        }

        /// <summary>
        /// Only OrderLine can be visible; any other type is always hidden. An unknown or null
        /// subtype starts as visible. Segments, Summary or RepairItems being on keeps all line
        /// types visible, even when the line's own feature is off.
        /// </summary>
        public bool IsEntityVisibileInMobile(string typeName, string subTypeName = null)
        {
            if (typeName == nameof(OrderLine))
            {
                var useVisibilitySettingsForLines = true;
                // Subtype matching is exact and case-sensitive. "inventory" or "Resource" falls
                // through with the default value of true.
                switch (subTypeName)
                {
                    case "Inventory":
                        useVisibilitySettingsForLines = MobileInventoryEnabled;
                        break;
                    case "Task":
                        useVisibilitySettingsForLines = MobileTasksEnabled;
                        break;
                    case "Inspection":
                        useVisibilitySettingsForLines = MobileInspectionEnabled;
                        break;
                    case "ServiceTech":
                        useVisibilitySettingsForLines = MobileLaborEnabled;
                        break;
                }

                // Example: subtype "Task" with tasks off and segments, summary and repair items
                // all off gives false. Turning summary on makes it true.
                return useVisibilitySettingsForLines || MobileSegmentsEnabled || MobileSummaryEnabled || MobileRepairItemsEnabled;
            }

            return false;
        }

        /// <summary>
        /// Returns an empty list when there is no Settings row.
        /// The order of entries here is the order shown on the settings screen.
        /// </summary>
        public static async Task<List<SettingOptionDefinition>> GetSettingDefinitions()
        {
            // Reads the row straight from the database, not from Instance, so it reflects the
            // stored row even when Instance was built from settings a caller passed in.
            var settings = await DM.CDB.Table<Models.Generated.Settings>().FirstOrDefaultAsync();
            var settingOptionDefinitions = new List<SettingOptionDefinition>();
            if (settings is null)
            {
                return settingOptionDefinitions;
            }
            // Every entry in the list carries this Id as its EntityId.
            var settingId = settings.Id;

            // Boolean flags pass no valueType. GetSettingDefinition takes the CLR name, "Boolean",
            // from the boxed value.
            settingOptionDefinitions.Add(GetSettingDefinition(settingId, nameof(settings.MobileCreateNewWorkOrder), settings.MobileCreateNewWorkOrder));
            settingOptionDefinitions.Add(GetSettingDefinition(settingId, nameof(settings.MobileAppointmentsEnabled), settings.MobileAppointmentsEnabled));
            settingOptionDefinitions.Add(GetSettingDefinition(settingId, nameof(settings.MobileContactsEnabled), settings.MobileContactsEnabled));
            settingOptionDefinitions.Add(GetSettingDefinition(settingId, nameof(settings.MobileEquipmentEnabled), settings.MobileEquipmentEnabled));
            settingOptionDefinitions.Add(GetSettingDefinition(settingId, nameof(settings.MobileInspectionEnabled), settings.MobileInspectionEnabled));
            settingOptionDefinitions.Add(GetSettingDefinition(settingId, nameof(settings.MobileInventoryEnabled), settings.MobileInventoryEnabled));
            settingOptionDefinitions.Add(GetSettingDefinition(settingId, nameof(settings.MobileLaborEnabled), settings.MobileLaborEnabled));
            settingOptionDefinitions.Add(GetSettingDefinition(settingId, nameof(settings.MobileMeterReadingsEnabled), settings.MobileMeterReadingsEnabled));
            settingOptionDefinitions.Add(GetSettingDefinition(settingId, nameof(settings.MobileOrdersEnabled), settings.MobileOrdersEnabled));
            settingOptionDefinitions.Add(GetSettingDefinition(settingId, nameof(settings.MobilePunchClockEnabled), settings.MobilePunchClockEnabled));
            settingOptionDefinitions.Add(GetSettingDefinition(settingId, nameof(settings.MobileRepairItemsEnabled), settings.MobileRepairItemsEnabled));
            settingOptionDefinitions.Add(GetSettingDefinition(settingId, nameof(settings.MobileSegmentsEnabled), settings.MobileSegmentsEnabled));
            settingOptionDefinitions.Add(GetSettingDefinition(settingId, nameof(settings.MobileSummaryEnabled), settings.MobileSummaryEnabled));
            settingOptionDefinitions.Add(GetSettingDefinition(settingId, nameof(settings.MobileTasksEnabled), settings.MobileTasksEnabled));
            // This entry is the only one marked not editable on the mobile settings screen.
            settingOptionDefinitions.Add(GetSettingDefinition(settingId, nameof(settings.DivisionAndRegionEnabled), settings.DivisionAndRegionEnabled, isEditableOnMobile: false));
            settingOptionDefinitions.Add(GetSettingDefinition(settingId, nameof(settings.OrderLocationId), settings.OrderLocationId, StringType));
            // A null string column has no runtime type, so only in that case does the StringType
            // fallback become the ValueType.
            settingOptionDefinitions.Add(GetSettingDefinition(settingId, nameof(settings.ServiceTechWarehouseIds), settings.ServiceTechWarehouseIds, StringType));
            settingOptionDefinitions.Add(GetSettingDefinition(settingId, nameof(settings.MobilePunchClockRoundingInterval), settings.MobilePunchClockRoundingInterval, IntType));
            // DoubleType is lowercase "double", while a boxed double reports "Double". The tag
            // passed here is used only if the value is null.
            settingOptionDefinitions.Add(GetSettingDefinition(settingId, nameof(settings.SchedulerLatitude), settings.SchedulerLatitude, DoubleType));
            settingOptionDefinitions.Add(GetSettingDefinition(settingId, nameof(settings.SchedulerLongitude), settings.SchedulerLongitude, DoubleType));
            settingOptionDefinitions.Add(GetSettingDefinition(settingId, nameof(settings.MobileTechGPSLocationInterval), settings.MobileTechGPSLocationInterval, IntType));
            // Same null rule as ServiceTechWarehouseIds: a null Integration is reported with the
            // StringType tag.
            settingOptionDefinitions.Add(GetSettingDefinition(settingId, nameof(settings.Integration), settings.Integration, StringType));

            return settingOptionDefinitions;
        }

        /// <summary>
        /// ValueType comes from the runtime type of the value when it isn't null, so valueType is
        /// only a fallback. For example, OrderLocationId is reported as "Int32", not "string".
        /// </summary>
        static SettingOptionDefinition GetSettingDefinition(int settingId, string settingName, object value, string valueType = null, bool isEditableOnMobile = true, bool isObsolete = false)
        {
            // EntityType is the literal "Settings", which sets these entries apart from option
            // entries tagged "Options".
            return new SettingOptionDefinition
            {
                EntityId = settingId,
                EntityType = nameof(Settings),
                Name = settingName,
                Value = value,
                ValueType = value?.GetType()?.Name ?? valueType,
                EditableOnMobile = isEditableOnMobile,
                IsObsolete = isObsolete
            };
        }

        /// <summary>
        /// Lists the options for the settings screen in display order. The sync options shown
        /// depend on UseNewSync, and the extra list options appear only in TesterMode. Needs
        /// Instance to be initialized.
        /// </summary>
        public static List<SettingOptionDefinition> GetOptionDefinitions()
        {
            var options = new List<SettingOptionDefinition>();

            // Each entry passes nameof so that the reflection lookup in GetOptionDefinition finds
            // the property. For a list option with no stored row, that reflection read also fills
            // the list's cache as a side effect.
            options.Add(GetOptionDefinition(nameof(InspectionsToAddOnBarCodeScan), StringType));
            options.Add(GetOptionDefinition(nameof(DowntimeWindow), StringType));
            options.Add(GetOptionDefinition(nameof(MainPageSlotConfiguration), StringType));
            options.Add(GetOptionDefinition(nameof(MobileSkipNotesOnPullToRefresh), BoolType));
            options.Add(GetOptionDefinition(nameof(MobileDisplayNavigationButton), BoolType));
            options.Add(GetOptionDefinition(nameof(LaunchInspectionOnBarcodeScan), BoolType));
            options.Add(GetOptionDefinition(nameof(MobileEnableBarcodeForSerialNumberCell), BoolType));
            options.Add(GetOptionDefinition(nameof(MobileMapEnabled), BoolType));
            options.Add(GetOptionDefinition(nameof(MobileHttpClientTimeoutSeconds), IntType));
            options.Add(GetOptionDefinition(nameof(MobileMaxImageHeightOrWidth), IntType));
            options.Add(GetOptionDefinition(nameof(MobileImageQuality), IntType));
            options.Add(GetOptionDefinition(nameof(MobileCheckLaborOverlap), BoolType));
            options.Add(GetOptionDefinition(nameof(MobileAllowLockOrderLines), BoolType));
            options.Add(GetOptionDefinition(nameof(MobileAllowAddInventory), BoolType));
            options.Add(GetOptionDefinition(nameof(StartStopPunchClockOnStatusChange), BoolType));
            options.Add(GetOptionDefinition(nameof(MobileHistoryEnabled), BoolType));
            options.Add(GetOptionDefinition(nameof(DisplaySyncPageOnStatusChangeSync), BoolType));
            options.Add(GetOptionDefinition(nameof(DisplayPricingInfoOnSummaryPage), BoolType));
            options.Add(GetOptionDefinition(nameof(MobileOrderNotesEnabled), BoolType));
            options.Add(GetOptionDefinition(nameof(MobileIsEldetia), BoolType));
            options.Add(GetOptionDefinition(nameof(MobileIsGalvera), BoolType));
            options.Add(GetOptionDefinition(nameof(OrderLineStatusEnabled), BoolType));
            options.Add(GetOptionDefinition(nameof(OrderSegmentStatusEnabled), BoolType));
            options.Add(GetOptionDefinition(nameof(MobileBypassInspectionLanding), BoolType));
            options.Add(GetOptionDefinition(nameof(MobileCanAddSegments), BoolType));
            options.Add(GetOptionDefinition(nameof(MobileDisplaySummaryOrderLines), BoolType));
            options.Add(GetOptionDefinition(nameof(MobileDisplaySummaryRepairItems), BoolType));
            options.Add(GetOptionDefinition(nameof(MobileCanCompleteApptsWithIncompleteInspections), BoolType));
            options.Add(GetOptionDefinition(nameof(MobileSyncReminderDurationInHours), DoubleType));
            options.Add(GetOptionDefinition(nameof(MobileAddOrderByCustomer), BoolType));
            options.Add(GetOptionDefinition(nameof(MobileAddOrderByEquipment), BoolType));
            options.Add(GetOptionDefinition(nameof(MobileCreateNewAppointment), BoolType));
            options.Add(GetOptionDefinition(nameof(MobileDelayBetweenSameRequestsInSeconds), DoubleType));
            options.Add(GetOptionDefinition(nameof(MobileDisplayRepairItemSerialNumberOnOrderlineCell), BoolType));
            options.Add(GetOptionDefinition(nameof(MobileNewDataCheckInterval), IntType));
            options.Add(GetOptionDefinition(nameof(MobileNewAssignmentRetrievalInterval), IntType));
            options.Add(GetOptionDefinition(nameof(MobileInternalServerLimit), IntType));

            // Only one family of sync options is listed. The getters of the other family still
            // read and return their values.
            if (Instance.AppSettings.UseNewSync)
            {
                // When UseNewSync is on, these three interval options are listed in place of the
                // two in the else branch.
                options.Add(GetOptionDefinition(nameof(MobileTransactionalDataSyncIntervalInMinutes), IntType));
                options.Add(GetOptionDefinition(nameof(MobileMasterDataSyncIntervalInHours), IntType));
                options.Add(GetOptionDefinition(nameof(MobileSyncNewDataPostDelayInMinutes), IntType));
            }
            else
            {
                options.Add(GetOptionDefinition(nameof(MobileSyncIntervalConfiguration), DoubleType));
                options.Add(GetOptionDefinition(nameof(MobileSyncActionConfiguration), BoolType));
            }
            options.Add(GetOptionDefinition(nameof(MobilePunchClockRoundingAction), StringType));
            options.Add(GetOptionDefinition(nameof(MobileIncompleteCellColor), StringType));
            options.Add(GetOptionDefinition(nameof(MobilePerformValidationForCells), BoolType));
            options.Add(GetOptionDefinition(nameof(MobileAllowEquipmentRepairItemTransition), BoolType));
            options.Add(GetOptionDefinition(nameof(MobileAllowSyncSerialNumbers), BoolType));
            options.Add(GetOptionDefinition(nameof(MobilePostServiceTechLineSequentially), BoolType));
            options.Add(GetOptionDefinition(nameof(MobilePostInventoryLineSequentially), BoolType));
            options.Add(GetOptionDefinition(nameof(MobilePostInspectionLineSequentially), BoolType));
            options.Add(GetOptionDefinition(nameof(MobilePostTaskLineSequentially), BoolType));
            options.Add(GetOptionDefinition(nameof(MobilePostResourceLineSequentially), BoolType));
            options.Add(GetOptionDefinition(nameof(MobileAllowReopenOrderDuringSync), BoolType));
            options.Add(GetOptionDefinition(nameof(MobileRepairItemListLimit), IntType));
            options.Add(GetOptionDefinition(nameof(MobileSiteEquipmentListLimit), IntType));
            options.Add(GetOptionDefinition(nameof(MobileInventoryWarehouseListLimit), IntType));
            options.Add(GetOptionDefinition(nameof(MobileCustomerSiteListLimit), IntType));
            options.Add(GetOptionDefinition(nameof(MobileHttpConnectionLimit), IntType));
            options.Add(GetOptionDefinition(nameof(AllowActualTimesOnInspectionLine), BoolType));
            options.Add(GetOptionDefinition(nameof(AllowActualTimesOnTaskLine), BoolType));
            options.Add(GetOptionDefinition(nameof(MobileAllowLaborTimeEditing), BoolType));
            options.Add(GetOptionDefinition(nameof(MobileDisplayObsoleteInventory), BoolType));
            options.Add(GetOptionDefinition(nameof(MobileSyncMinuteOffset), IntType));
            options.Add(GetOptionDefinition(nameof(OrderLineStatusDefaultCompletedCodeTask), StringType));
            options.Add(GetOptionDefinition(nameof(MobileDisplayFlatRates), BoolType));
            options.Add(GetOptionDefinition(nameof(AllowManyActualTimesPerTechLine), BoolType));
            options.Add(GetOptionDefinition(nameof(MobileAddingAppointmentOption), StringType));
            options.Add(GetOptionDefinition(nameof(MobileConfirmEveryAppointmentCompletion), BoolType));
            options.Add(GetOptionDefinition(nameof(MobileAllowInventoryDeletion), BoolType));
            options.Add(GetOptionDefinition(nameof(MobileAllowInspectionDeletion), BoolType));
            options.Add(GetOptionDefinition(nameof(MobileAllowTaskDeletion), BoolType));
            options.Add(GetOptionDefinition(nameof(MobileAllowLaborDeletion), BoolType));
            options.Add(GetOptionDefinition(nameof(MobileAllowOrderNoteAnnotation), BoolType));
            options.Add(GetOptionDefinition(nameof(MobileAllowInspectionAnnotation), BoolType));
            options.Add(GetOptionDefinition(nameof(MobileNumericCharacterLimit), IntType));
            options.Add(GetOptionDefinition(nameof(MobileOrderNoteTypeDefault), StringType));
            options.Add(GetOptionDefinition(nameof(AllowCopyPasteAddress), BoolType));
            options.Add(GetOptionDefinition(nameof(CreateTaskOnInventoryInstall), IntType));
            options.Add(GetOptionDefinition(nameof(MobileAllowEquipmentTransfer), BoolType));
            // Tagged StringType even though the property returns an IntegrationOperation. With no
            // stored row, DefaultValue holds that object or null, not text.
            options.Add(GetOptionDefinition(nameof(MobileCompletedInspectionIntegrationMessageConfig), StringType));
            options.Add(GetOptionDefinition(nameof(MobileOrderNoteParsingRegex), StringType));
            options.Add(GetOptionDefinition(nameof(MobileOrderLineSortingField), StringType));
            options.Add(GetOptionDefinition(nameof(PaymentPartner), StringType));
            options.Add(GetOptionDefinition(nameof(MobilePaymentValidTimeLimit), IntType));
            options.Add(GetOptionDefinition(nameof(MobileDisplayAppStoreLink), BoolType));
            options.Add(GetOptionDefinition(nameof(MobileExecutingPingAttemptLimit), IntType));
            options.Add(GetOptionDefinition(nameof(MobileAppointmentStatusLogTarget), StringType));
            options.Add(GetOptionDefinition(nameof(MobilePerformPostEquipmentCheck), BoolType));
            options.Add(GetOptionDefinition(nameof(MobileCodeTableIgnoreString), StringType));
            options.Add(GetOptionDefinition(nameof(ServiceableItemDisplayProperties), StringType));
            options.Add(GetOptionDefinition(nameof(RepairItemPickerDisplayItems), StringType));
            options.Add(GetOptionDefinition(nameof(MobileDefaultTaskQuantity), DoubleType));
            options.Add(GetOptionDefinition(nameof(MobileDefaultInventoryQuantity), DoubleType));
            options.Add(GetOptionDefinition(nameof(MobileTechLocationUploadBatchSize), IntType));
            options.Add(GetOptionDefinition(nameof(AllowPoCreateOnJobOrders), BoolType));
            options.Add(GetOptionDefinition(nameof(DefaultPoItemReceivingValue), BoolType));
            options.Add(GetOptionDefinition(nameof(DefaultPoItemUnitOfMeasure), StringType));
            options.Add(GetOptionDefinition(nameof(PoRequiresTotalCostGreaterThanZero), BoolType));
            options.Add(GetOptionDefinition(nameof(MobileCanAddInventoryFrom), StringType));
            options.Add(GetOptionDefinition(nameof(ShowReadOnlyInspectionReviewOnCompletion), BoolType));

            // MinimumMobileVersion has no default, so with no row the reflected value is null. The
            // ?? in GetOptionDefinition then turns it into string.Empty for DefaultValue.
            options.Add(GetOptionDefinition(nameof(MinimumMobileVersion), StringType));
            options.Add(GetOptionDefinition(nameof(AppUpdateWarningDisplayInSeconds), IntType));

            options.Add(GetOptionDefinition(nameof(MobileDefaultResourceQuantity), DoubleType));
            options.Add(GetOptionDefinition(nameof(MobilePickListDisplayLimit), IntType));
            options.Add(GetOptionDefinition(nameof(AllowToCaptureSignatureOnAppointmentSummary), BoolType));
            options.Add(GetOptionDefinition(nameof(TechTrackerLocationInterval), IntType));
            options.Add(GetOptionDefinition(nameof(MobileShowIncompleteActionItemsOnServiceItem), BoolType));

            options.Add(GetOptionDefinition(nameof(TechnicanPunchGeoAudit), BoolType));

            options.Add(GetOptionDefinition(nameof(MobileEnableNewSync), BoolType));
            options.Add(GetOptionDefinition(nameof(MobileEnableNewInspection), BoolType));

            options.Add(GetOptionDefinition(nameof(ShowInactiveEquipment), BoolType));

            options.Add(GetOptionDefinition(nameof(MobileSyncEquipmentUdfsSeparate), BoolType, Obsoleted));
            options.Add(GetOptionDefinition(nameof(MobileSyncDayOffset), DoubleType, Obsoleted));
            options.Add(GetOptionDefinition(nameof(MobileInspectionOLSDefaultId), IntType, Obsoleted));
            options.Add(GetOptionDefinition(nameof(MobileInventoryOLSDefaultId), IntType, Obsoleted));
            options.Add(GetOptionDefinition(nameof(MobileServiceTechOLSDefaultId), IntType, Obsoleted));
            options.Add(GetOptionDefinition(nameof(MobileTaskOLSDefaultId), IntType, Obsoleted));

            options.Add(GetOptionDefinition(nameof(MobileAllowRememberingLogin), BoolType, Obsoleted));
            options.Add(GetOptionDefinition(nameof(MobileAmountOfDaysBeforeDisplayingReminder), IntType, Obsoleted));
            options.Add(GetOptionDefinition(nameof(MobileIsAlnodor), BoolType, Obsoleted));
            options.Add(GetOptionDefinition(nameof(MobileDisplayAppUpdateNotification), BoolType, Obsoleted));
            options.Add(GetOptionDefinition(nameof(MobileNewVersionCheckInterval), IntType, Obsoleted));
            options.Add(GetOptionDefinition(nameof(MobilePerformValidationForPages), BoolType, Obsoleted));
            // This entry passes false, so it is listed as not obsolete even though its getter is
            // marked Obsoleted and ignores the stored value.
            options.Add(GetOptionDefinition(nameof(MobileLogInspectionOrderLinePatch), BoolType, false));
            // This entry is flagged obsolete, but its getter still reads the stored option.
            options.Add(GetOptionDefinition(nameof(MobileLogPunchClockTimes), BoolType, Obsoleted));
            options.Add(GetOptionDefinition(nameof(MobileUseNewInspectionSync), BoolType, Obsoleted));

            if (Instance.AppSettings.TesterMode)
            {
                // These four entries are listed only in TesterMode. Outside it, the first three
                // getters still read their stored rows.
                options.Add(GetOptionDefinition(nameof(MobileStatusesTriggeringSync), StringType));
                options.Add(GetOptionDefinition(nameof(MobileMeterTypesAllowed), StringType));
                options.Add(GetOptionDefinition(nameof(MobileStatusesHiddenFromSelection), StringType));
                options.Add(GetOptionDefinition(nameof(ShouldForceAppToDisplayNewVersionNotification), BoolType, Obsoleted));
            }

            return options;
        }

        /// <summary>
        /// There are two result shapes. With a usable row, Value holds the stored text and EntityId
        /// is the row Id. Otherwise EntityId is 0, and DefaultValue carries the value computed by
        /// the property.
        /// </summary>
        public static SettingOptionDefinition GetOptionDefinition(string optionName, string valueType, bool isObsolete = false)
        {
            // This lookup ignores case, but the typed getters (Bool, Int, Double, String) compare
            // OptionNumber exactly. A row stored as "mobilemapenabled" shows up here yet is never
            // read by MobileMapEnabled.
            var option = Instance?._options?.FirstOrDefault(x => x.OptionNumber.Equals(optionName, StringComparison.InvariantCultureIgnoreCase));

            // Uses the property's computed value when the option has no stored row, or when it is
            // obsolete even though a row exists. Obsolete getters return their coded default, so
            // the screen shows that default, not the stored text.
            if (option is null || option != null && isObsolete)
            {
                // Reflection needs the public property to have exactly the name passed in, so
                // every caller passes nameof(...). A misspelt name gives null and falls back to
                // string.Empty. This line dereferences Instance, so ReloadSettings or Initialize
                // must have run first.
                var b = Instance.GetType().GetProperty(optionName)?.GetValue(Instance) ?? string.Empty;
                // List results are joined with '|' before they are stored. Example:
                // ServiceableItemDisplayProperties with no row gives the DefaultValue
                // "Description|EquipmentType|Serial". Other values, such as an
                // IntegrationOperation, are kept as objects.
                var list = b as List<string>;
                // Value is filled only when valueType is BoolType. For every other type, Value
                // stays null and only DefaultValue carries the computed value.
                return new SettingOptionDefinition
                {
                    EntityId = 0,
                    EntityType = nameof(Models.Generated.Options),
                    Name = optionName,
                    Value = valueType == BoolType ? b : null,
                    ValueType = valueType,
                    DefaultValue = list is null ? b : string.Join("|", list),
                    IsObsolete = isObsolete
                };
            }
            // A stored row is reported as raw text, with no parsing. Text that GetValue cannot
            // parse appears here as typed, even though the typed getter may return its default.
            // DefaultValue is left unset on this path.
            return new SettingOptionDefinition
            {
                EntityId = option.Id,
                EntityType = nameof(Models.Generated.Options),
                Name = optionName,
                Value = option.Value,
                ValueType = valueType,
                IsObsolete = isObsolete
            };
        }

        /// <summary>
        /// These strings are the ValueType tags used for options. Setting definitions instead
        /// report CLR type names such as "Boolean".
        /// </summary>
        public const string BoolType = "boolean";
        public const string IntType = "int32";
        public const string DoubleType = "double";
        public const string StringType = "string";
    }
}
