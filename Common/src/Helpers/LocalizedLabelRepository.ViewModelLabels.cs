/*
 * Exposes the localized text for mobile screens as read-only string properties. The screens
 * covered include punch clocks, payment totals, notifications, map settings, inspections,
 * inventory, meters, signatures and sync. Most properties pass one key member to GetLabel and
 * return its result, so the text shown is whatever GetLabel resolves for that key when the
 * property is read. Seven properties return fixed literals instead and so never vary with
 * language. Every property is virtual, so a derived repository can replace one label while the
 * others keep using the GetLabel lookup.
 */
using Pelravel.Localization.Interfaces;
using Common.Services;

namespace Common.Helpers
{
    public partial class LocalizedLabelRepository : ILLR, IViewModelLocalization, ICommonLocalization, IMediaLocalization,
                                            IDoubleCellLocalization, IViewLocalization, IOSSettingsLocalization
    {
        /// <summary>
        /// Each read of this expression-bodied getter calls GetLabel again with
        /// MobilePunchClockKey. The property keeps no field of its own, so any caching or fallback
        /// for an unknown key is decided inside GetLabel. The same shape repeats below except where
        /// a property returns a literal.
        /// </summary>
        public virtual string MobilePunchClock => GetLabel(MobilePunchClockKey);

        /// <summary>
        /// Singular and plural are separate keys rather than one count-aware label. The caller must
        /// pick MobilePunchClock or MobilePunchClocks itself; nothing here looks at a count.
        /// </summary>
        public virtual string MobilePunchClocks => GetLabel(MobilePunchClocksKey);

        /// <summary>
        /// Being virtual, this getter can be overridden in a derived class to return different text
        /// for the stopped state without affecting any other label.
        /// </summary>
        public virtual string MobilePunchClockStopped => GetLabel(MobilePunchClockStoppedKey);

        public virtual string MobileDeleteLaborRecords => GetLabel(MobileDeleteLaborRecordsKey);

        /// <summary>
        /// The punch clock warnings from here through MobilePunchClocksStillRunningWarning only
        /// supply wording. No condition in this class decides when a warning applies.
        /// </summary>
        public virtual string MobilePunchClockNoTechniciansWarning => GetLabel(MobilePunchClockNoTechniciansWarningKey);

        public virtual string MobilePunchClockAlreadyStartedWarning => GetLabel(MobilePunchClockAlreadyStartedWarningKey);

        public virtual string MobilePunchClockUnableToStopWarning => GetLabel(MobilePunchClockUnableToStopWarningKey);

        /// <summary>
        /// MobileStopPunchClocksWarning and MobileStopPunchClocks use distinct keys, so a dialog's
        /// message and its action text can be translated independently.
        /// </summary>
        public virtual string MobileStopPunchClocksWarning => GetLabel(MobileStopPunchClocksWarningKey);

        public virtual string MobileStopPunchClocks => GetLabel(MobileStopPunchClocksKey);

        public virtual string MobilePunchClocksStillRunningWarning => GetLabel(MobilePunchClocksStillRunningWarningKey);

        public virtual string MobilePunchClockStatusConfigNotInUse => GetLabel(MobilePunchClockStatusConfigNotInUseKey);

        public virtual string MobilePunchClockStartedTime => GetLabel(MobilePunchClockStartedTimeKey);

        public virtual string MobilePunchClockEndedTime => GetLabel(MobilePunchClockEndedTimeKey);

        /// <summary>
        /// Start and stop failures for an order segment each have their own key. Reusing one for
        /// the other would show the wrong verb in every language.
        /// </summary>
        public virtual string MobileCannotStartPunchClockOrderSegmentMessage => GetLabel(MobileCannotStartPunchClockOrderSegmentMessageKey);

        public virtual string MobileCannotStopPunchClockOrderSegmentMessage => GetLabel(MobileCannotStopPunchClockOrderSegmentMessageKey);

        /// <summary>
        /// The payment labels from here down to MobileSeePaymentScreen are plain title lookups. No
        /// amounts, tax or totals are calculated in this class.
        /// </summary>
        public virtual string MobilePriceDisclaimer => GetLabel(MobilePriceDisclaimerKey);

        public virtual string MobileTotalTitle => GetLabel(MobileTotalTitleKey);

        public virtual string MobilePaymentSummaryRetrievePaymentFailure => GetLabel(MobilePaymentSummaryRetrievePaymentFailureKey);

        public virtual string MobileSubtotalTitle => GetLabel(MobileSubtotalTitleKey);

        public virtual string MobileTaxTitle => GetLabel(MobileTaxTitleKey);

        public virtual string MobilePreviousPaymentTitle => GetLabel(MobilePreviousPaymentTitleKey);

        /// <summary>
        /// The Est-prefixed titles use keys separate from the plain subtotal, tax and total titles.
        /// A screen showing estimated figures must read these properties to get the estimated
        /// wording.
        /// </summary>
        public virtual string MobileEstSubtotalTitle => GetLabel(MobileEstSubtotalTitleKey);

        public virtual string MobileEstTaxTitle => GetLabel(MobileEstTaxTitleKey);

        public virtual string MobileEstDiscountTitle => GetLabel(MobileEstDiscountTitleKey);

        public virtual string MobileEstTotalTitle => GetLabel(MobileEstTotalTitleKey);

        public virtual string MobileSeePaymentScreen => GetLabel(MobileSeePaymentScreenKey);

        public virtual string MobileSignaturesSectionTitle => GetLabel(MobileSignaturesSectionTitleKey);

        public virtual string MobileRequiredSignaturesSectionTitle => GetLabel(MobileRequiredSignaturesSectionTitleKey);

        /// <summary>
        /// Theme, the notification headings and the notification switches below are settings-screen
        /// captions, each resolved through its own key.
        /// </summary>
        public virtual string Theme => GetLabel(ThemeKey);

        public virtual string NotificationsHeader => GetLabel(NotificationsHeaderKey);

        /// <summary>
        /// The key passed here is NotificationOptions, without a Key suffix and singular where the
        /// property is plural. A search for a key named after the property will not find the one
        /// actually used.
        /// </summary>
        public virtual string NotificationsOptions => GetLabel(NotificationOptions);

        public virtual string GeneralNotifications => GetLabel(GeneralNotificationsKey);

        public virtual string SyncNotifications => GetLabel(SyncNotificationsKey);

        public virtual string StrongVibrate => GetLabel(StrongVibrateKey);

        public virtual string MakeNoise => GetLabel(MakeNoiseKey);

        public virtual string LightUpLEDIndicator => GetLabel(LightUpLEDIndicatorKey);

        public virtual string NewDataAvailable => GetLabel(NewDataAvailableKey);

        /// <summary>
        /// DeleteDatabase only names the action. Nothing in this class deletes data.
        /// </summary>
        public virtual string DeleteDatabase => GetLabel(DeleteDatabaseKey);

        public virtual string PunchClockStartStop => GetLabel(PunchClockStartStopKey);

        /// <summary>
        /// The sync result texts, completed, failed, reminder and skipped, are separate lookups.
        /// The caller chooses which one matches the sync outcome.
        /// </summary>
        public virtual string CompletedSync => GetLabel(CompletedSyncKey);

        public virtual string FailedSync => GetLabel(FailedSyncKey);

        public virtual string SyncReminder => GetLabel(SyncReminderKey);

        public virtual string SyncSkipped => GetLabel(SyncSkippedKey);

        /// <summary>
        /// Returns a fixed English literal instead of calling GetLabel, so this text is identical
        /// in every language. Changing it means editing this line or overriding the property.
        /// </summary>
        public virtual string SyncErrorTestPage => "Sync Error Test Page";

        public virtual string MobileManageSystemLogs => GetLabel(MobileManageSystemLogsKey);

        public virtual string MobileUrl => GetLabel(MobileUrlKey);

        public virtual string MobileServiceTechnicians => GetLabel(MobileServiceTechniciansKey);

        /// <summary>
        /// Order, Customer and Site each come in singular and plural forms backed by different
        /// keys, following the same pattern as the punch clock labels.
        /// </summary>
        public virtual string Order => GetLabel(OrderKey);

        public virtual string MobileOrders => GetLabel(MobileOrdersKey);

        public virtual string Customer => GetLabel(CustomerKey);

        public virtual string Customers => GetLabel(CustomersKey);

        public virtual string CreateCustomer => GetLabel(CreateCustomerKey);

        public virtual string Site => GetLabel(SiteKey);

        public virtual string Sites => GetLabel(SitesKey);

        public virtual string SiteDetails => GetLabel(SiteDetailsKey);

        public virtual string MobileSearch => GetLabel(MobileSearchKey);

        public virtual string MobileScan => GetLabel(MobileScanKey);

        public virtual string MobileEnterTime => GetLabel(MobileEnterTimeKey);

        public virtual string Contacts => GetLabel(ContactsKey);

        public virtual string Segment => GetLabel(SegmentKey);

        /// <summary>
        /// NewSegment is a fixed English literal, while MobileNewSegment two properties below goes
        /// through GetLabel. Only the latter changes with language.
        /// </summary>
        public virtual string NewSegment => "New Segment";

        public virtual string MobileSegments => GetLabel(MobileSegmentsKey);

        public virtual string MobileNewSegment => GetLabel(MobileNewSegmentKey);

        public virtual string MobileEnterDescription => GetLabel(MobileEnterDescriptionKey);

        public virtual string MobileProperties => GetLabel(MobilePropertiesKey);

        public virtual string Version => GetLabel(VersionKey);

        public virtual string MobileAddInventory => GetLabel(MobileAddInventoryKey);

        public virtual string MobileSelectInventory => GetLabel(MobileSelectInventoryKey);

        public virtual string MobileDetails => GetLabel(MobileDetailsKey);

        public virtual string MobileElapsedTime => GetLabel(MobileElapsedTimeKey);

        /// <summary>
        /// TapToSync, SyncingStarted and LastSync are separate captions for sync status. Their keys
        /// must be kept distinct for each state to read correctly.
        /// </summary>
        public virtual string TapToSync => GetLabel(TapToSyncKey);

        public virtual string SyncingStarted => GetLabel(SyncingStartedKey);

        public virtual string LastSync => GetLabel(LastSyncKey);

        public virtual string Signature => GetLabel(SignatureKey);

        public virtual string Appointment => GetLabel(AppointmentKey);

        public virtual string Appointments => GetLabel(AppointmentsKey);

        public virtual string NewAppointment => GetLabel(NewAppointmentKey);

        public virtual string MobileNewAppointmentDisclaimer => GetLabel(MobileNewAppointmentDisclaimerKey);

        public virtual string NewOrder => GetLabel(NewOrderKey);

        /// <summary>
        /// Passes MyMap, another key member without the Key suffix, so its name does not line up
        /// with the property name MobileMyMap.
        /// </summary>
        public virtual string MobileMyMap => GetLabel(MyMap);

        public virtual string MobileDate => GetLabel(MobileDateKey);

        public virtual string InvalidCompanySetup => GetLabel(InvalidCompanySetupKey);

        public virtual string NoFieldVisibilitySettings => GetLabel(NoFieldVisibilitySettingsKey);

        /// <summary>
        /// The three contact section headers here and below are fixed English literals and bypass
        /// GetLabel entirely, unlike the neighbouring Contacts label.
        /// </summary>
        public virtual string MobileCustomerContacts => "Customer Contacts";

        public virtual string MobileContactsAtThisSite => "Contacts at This Site";

        public virtual string MobileContactsAtOtherSites => "Contacts at Other Sites";

        /// <summary>
        /// The completion and inspection-completion texts down to MobileSignHere are independent
        /// lookups. Confirmation, error and success wording each have their own key.
        /// </summary>
        public virtual string MobileCompleteQuestionMark => GetLabel(MobileCompleteQuestionMarkKey);

        public virtual string MobileCannotComplete => GetLabel(MobileCannotCompleteKey);

        public virtual string MobileCompletedByTechName => GetLabel(MobileCompletedByTechNameKey);

        public virtual string MobileInspectionIncompleteError => GetLabel(MobileInspectionIncompleteErrorKey);

        public virtual string MobileConfirmInspectionComplete => GetLabel(MobileConfirmInspectionCompleteKey);

        public virtual string MobileInspectionCompleted => GetLabel(MobileInspectionCompletedKey);

        public virtual string MobileSignHere => GetLabel(MobileSignHereKey);

        public virtual string Warehouse => GetLabel(WarehouseKey);

        public virtual string MobileUnknownTech => GetLabel(MobileUnknownTechKey);

        public virtual string MobileUnknownCompany => GetLabel(MobileUnknownCompanyKey);

        /// <summary>
        /// Obsolete, its warning and the obsolete-inventory confirmation are related texts but
        /// separate keys, so each can be worded differently per language.
        /// </summary>
        public virtual string Obsolete => GetLabel(ObsoleteKey);

        public virtual string MobileObsoleteWarning => GetLabel(MobileObsoleteWarningKey);

        public virtual string MobileInventoryRequired => GetLabel(MobileInventoryRequiredKey);

        public virtual string MobileInventoryRequiredMessage => GetLabel(MobileInventoryRequiredMessageKey);

        public virtual string MobileConfirmAddObsoleteInventory => GetLabel(MobileConfirmAddObsoleteInventoryKey);

        /// <summary>
        /// MobileNoItems, MobileAdded and MobileAvailable are short status words for inventory
        /// lists, each resolved through its own key.
        /// </summary>
        public virtual string MobileNoItems => GetLabel(MobileNoItemsKey);

        public virtual string MobileAdded => GetLabel(MobileAddedKey);

        public virtual string MobileAvailable => GetLabel(MobileAvailableKey);

        public virtual string MobileProductString => GetLabel(MobileProductStringKey);

        public virtual string ReadOnly => GetLabel(ReadOnlyKey);

        public virtual string MobileManageLocalData => GetLabel(MobileManageLocalDataKey);

        /// <summary>
        /// The inspection lookup messages, none found, none on a repair item and select one to
        /// open, distinguish three empty or ambiguous cases by key.
        /// </summary>
        public virtual string MobileNoInspectionFound => GetLabel(MobileNoInspectionFoundKey);

        public virtual string MobileNoInspectionFoundOnRepairItem => GetLabel(MobileNoInspectionFoundOnRepairItemKey);

        public virtual string MobileSelectInspectionToOpen => GetLabel(MobileSelectInspectionToOpenKey);

        public virtual string MobileInspectionNotComplete => GetLabel(MobileInspectionNotCompleteKey);

        public virtual string MobileCompleteOrderLineWithoutFinishingInspection => GetLabel(MobileCompleteOrderLineWithoutFinishingInspectionKey);

        public virtual string MobileNoInspectionResult => GetLabel(MobileNoInspectionResultKey);

        public virtual string MobileNoInspectionResultDetail => GetLabel(MobileNoInspectionResultDetailKey);

        public virtual string MobileConflictingLaborEntries => GetLabel(MobileConflictingLaborEntriesKey);

        /// <summary>
        /// The order line description labels differ by line kind: segment, task, inventory,
        /// inspection and service tech. A caller picks the property that matches the line.
        /// </summary>
        public virtual string MobileOrderSegmentDescription => GetLabel(MobileOrderSegmentDescriptionKey);

        public virtual string MobileOrderLineTaskDescription => GetLabel(MobileOrderLineTaskDescriptionKey);

        public virtual string MobileOrderLineInventoryDescription => GetLabel(MobileOrderLineInventoryDescriptionKey);

        public virtual string MobileOrderLineInspectionDescription => GetLabel(MobileOrderLineInspectionDescriptionKey);

        public virtual string MobileOrderLineServiceTechDescription => GetLabel(MobileOrderLineServiceTechDescriptionKey);

        /// <summary>
        /// Split across two lines, but the lookup is the same single GetLabel call as in the other
        /// properties.
        /// </summary>
        public virtual string Notice =>
            GetLabel(NoticeKey);

        public virtual string MobileUnansweredInspectionQuestionsError => GetLabel(MobileUnansweredInspectionQuestionsErrorKey);

        public virtual string MobileCannotCompleteInspectionError => GetLabel(MobileCannotCompleteInspectionErrorKey);

        public virtual string IncompleteInspectionsWarning => GetLabel(IncompleteInspectionsWarningKey);

        /// <summary>
        /// The ship-to phone, extension and site notes captions are plain lookups for contact
        /// details on a site.
        /// </summary>
        public virtual string ShipToPhone => GetLabel(ShipToPhoneKey);

        public virtual string ShipToExtension => GetLabel(ShipToExtensionKey);

        public virtual string SiteNotes => GetLabel(SiteNotesKey);

        /// <summary>
        /// The map settings captions from here to MapSettingsHybrid are each looked up separately.
        /// The settings they describe are not stored or applied in this class.
        /// </summary>
        public virtual string MapSettingsOptions => GetLabel(MapSettingsOptionsKey);

        public virtual string MapSettingsNextButtonBehavior => GetLabel(MapSettingsNextButtonBehaviorKey);

        public virtual string MapSettingsOtherOptions => GetLabel(MapSettingsOtherOptionsKey);

        public virtual string MobileMapSettings => GetLabel(MobileMapSettingsKey);

        public virtual string MapSettingsOtherTechs => GetLabel(MapSettingsOtherTechsKey);

        public virtual string MapSettingsBreadcrumb => GetLabel(MapSettingsBreadcrumbKey);

        public virtual string MapSettingsHoursToDisplay => GetLabel(MapSettingsHoursToDisplayKey);

        public virtual string MapSettingsDisplayNextAppointment => GetLabel(MapSettingsDisplayNextAppointmentKey);

        public virtual string MapSettingsCycleThroughAppointments => GetLabel(MapSettingsCycleThroughAppointmentsKey);

        public virtual string MapSettingsCompleted => GetLabel(MapSettingsCompletedKey);

        public virtual string MapSettingsCompletedSignatures => GetLabel(MapSettingsCompletedSignaturesKey);

        public virtual string MapSettingsStarted => GetLabel(MapSettingsStartedKey);

        public virtual string MapSettingsStopped => GetLabel(MapSettingsStoppedKey);

        /// <summary>
        /// The name uses MapSetting without the trailing s, unlike its neighbours, and the key
        /// follows the property name. A search on the MapSettings prefix will miss it.
        /// </summary>
        public virtual string MapSettingStatusChanges => GetLabel(MapSettingStatusChangesKey);

        public virtual string MapSettingsUnscheduled => GetLabel(MapSettingsUnscheduledKey);

        public virtual string MapSettingsUnfinished => GetLabel(MapSettingsUnfinishedKey);

        public virtual string MapSettingsTomorrow => GetLabel(MapSettingsTomorrowKey);

        public virtual string MapSettingsToday => GetLabel(MapSettingsTodayKey);

        /// <summary>
        /// Street, Satellite and Hybrid are the captions for map style choices. The mapping from a
        /// choice to its caption is left to the caller.
        /// </summary>
        public virtual string MapSettingsStreet => GetLabel(MapSettingsStreetKey);

        public virtual string MapSettingsSatellite => GetLabel(MapSettingsSatelliteKey);

        public virtual string MapSettingsHybrid => GetLabel(MapSettingsHybridKey);

        /// <summary>
        /// The missing location, navigator and map URL failures each come as a Title and a message
        /// pair with two keys, so a dialog needs both properties.
        /// </summary>
        public virtual string MobileMissingOrderLocationTitle => GetLabel(MobileMissingOrderLocationTitleKey);

        public virtual string MobileMissingOrderLocation => GetLabel(MobileMissingOrderLocationKey);

        public virtual string MobileFailedToNavigatorTitle => GetLabel(MobileFailedToNavigatorTitleKey);

        public virtual string MobileFailedToNavigator => GetLabel(MobileFailedToNavigatorKey);

        public virtual string MobileFailedToOpenMapUrlTitle => GetLabel(MobileFailedToOpenMapUrlTitleKey);

        public virtual string MobileFailedToOpenMapUrl => GetLabel(MobileFailedToOpenMapUrlKey);

        public virtual string MobileProductName => GetLabel(MobileProductNameKey);

        public virtual string MobileLatitudeAndLongitude => GetLabel(MobileLatitudeAndLongitudeKey);

        /// <summary>
        /// MobileLogLaborTo and the unknown service tech label below are plain lookups used around
        /// labor entry.
        /// </summary>
        public virtual string MobileLogLaborTo => GetLabel(MobileLogLaborToKey);

        public virtual string NewVersionAvailable => GetLabel(NewVersionAvailableKey);

        public virtual string MobileUnknownServiceTech => GetLabel(MobileUnknownServiceTechKey);

        public virtual string MobileAreYouSureDeleteAllTimeEntries => GetLabel(MobileAreYouSureDeleteAllTimeEntriesKey);

        public virtual string MobileThisOrder => GetLabel(MobileThisOrderKey);

        /// <summary>
        /// MobileUnassigned, MobileMe and MobileDeletedUser give distinct wording for an assignee
        /// that is absent, the current user or removed.
        /// </summary>
        public virtual string MobileUnassigned => GetLabel(MobileUnassignedKey);

        public virtual string MobileMe => GetLabel(MobileMeKey);

        public virtual string MobileDeletedUser => GetLabel(MobileDeletedUserKey);

        public virtual string MobileNewPunchClock => GetLabel(MobileNewPunchClockKey);

        public virtual string Price => GetLabel(PriceKey);

        /// <summary>
        /// MobileHoursLowercase uses a key separate from MobileHoursAbbreviation further down, so
        /// the full lowercase word and its abbreviation are translated independently.
        /// </summary>
        public virtual string MobileHoursLowercase => GetLabel(MobileHoursLowercaseKey);

        public virtual string MobileDateRead => GetLabel(MobileDateReadKey);

        public virtual string MobileConfirmDeleteReading => GetLabel(MobileConfirmDeleteReadingKey);

        /// <summary>
        /// The update-app notification has a title and a description key, followed by the text for
        /// new appointments on the device.
        /// </summary>
        public virtual string MobileNotificationUpdateAppTitle => GetLabel(MobileNotificationUpdateAppTitleKey);

        public virtual string MobileNotificationUpdateAppDescription => GetLabel(MobileNotificationUpdateAppDescriptionKey);

        public virtual string MobileNewAppointmentsOnDevice => GetLabel(MobileNewAppointmentsOnDeviceKey);

        public virtual string MobileEurope => GetLabel(MobileEuropeKey);

        public virtual string MobileUK => GetLabel(MobileUKKey);

        public virtual string MobileSendErrorLog => GetLabel(MobileSendErrorLogKey);

        public virtual string MobileCopyright => GetLabel(MobileCopyrightKey);

        /// <summary>
        /// The meter texts through MobileMeterUnableToDelete cover a missing previous reading and a
        /// two-part delete prompt with title and description.
        /// </summary>
        public virtual string MobileMeterNoPreviousReading => GetLabel(MobileMeterNoPreviousReadingKey);

        public virtual string MobileType => GetLabel(MobileTypeKey);

        public virtual string MobileLastReading => GetLabel(MobileLastReadingKey);

        public virtual string MobileDeleteMeterTitle => GetLabel(MobileDeleteMeterTitleKey);

        public virtual string MobileDeleteMeterDescription => GetLabel(MobileDeleteMeterDescriptionKey);

        public virtual string MobileMeterUnableToDelete => GetLabel(MobileMeterUnableToDeleteKey);

        /// <summary>
        /// MobileDeleteThis, MobileCannotDeleteThis and MobileCannotDelete are three separate keys.
        /// A caller wanting the refusal with or without "this" must choose the right one.
        /// </summary>
        public virtual string MobileDeleteThis => GetLabel(MobileDeleteThisKey);

        public virtual string MobileCannotDeleteThis => GetLabel(MobileCannotDeleteThisKey);

        public virtual string MobileCannotDelete => GetLabel(MobileCannotDeleteKey);

        /// <summary>
        /// The data entry warning comes as a title and a description, with MobileContinueAnyways as
        /// the separate action text for proceeding.
        /// </summary>
        public virtual string MobileDataEntryWarningTitle => GetLabel(MobileDataEntryWarningTitleKey);

        public virtual string MobileDataEntryWarningDescription => GetLabel(MobileDataEntryWarningDescriptionKey);

        public virtual string MobileContinueAnyways => GetLabel(MobileContinueAnywaysKey);

        public virtual string MobileNoLocation => GetLabel(MobileNoLocationKey);

        /// <summary>
        /// A fixed English literal, whereas MobileNoLocation just above is localized. The two can
        /// show different wording in non-English languages.
        /// </summary>
        public virtual string MobileNoLocationSet => "No Location Set";

        /// <summary>
        /// The overwrite and signature texts down to MobileDeleteSignature are plain lookups.
        /// Capturing or storing a signature does not happen here.
        /// </summary>
        public virtual string MobileOverwrite => GetLabel(MobileOverwriteKey);

        public virtual string MobileOverwriteSignature => GetLabel(MobileOverwriteSignatureKey);

        public virtual string MobileErrorCapturingSignatureHeader => GetLabel(MobileErrorCapturingSignatureHeaderKey);

        public virtual string MobileErrorCapturingSignatureError => GetLabel(MobileErrorCapturingSignatureErrorKey);

        public virtual string MobileDeleteSignature => GetLabel(MobileDeleteSignatureKey);

        public virtual string MobileRefId => GetLabel(MobileRefIdKey);

        public virtual string MobileHLW => GetLabel(MobileHLWKey);

        public virtual string MobileItems => GetLabel(MobileItemsKey);

        /// <summary>
        /// The showing-items and showing-results variants are separate keys for singular, limited
        /// and plural counts. The caller must choose one, since no count is passed to GetLabel.
        /// </summary>
        public virtual string MobileShowingItems => GetLabel(MobileShowingItemsKey);

        public virtual string MobileShowingAllResults => GetLabel(MobileShowingAllResultsKey);

        public virtual string MobileInventoryShowingResult => GetLabel(MobileInventoryShowingResultKey);

        public virtual string MobileInventoryShowingLimitOfResults => GetLabel(MobileInventoryShowingLimitOfResultsKey);

        public virtual string MobileInventoryShowingResults => GetLabel(MobileInventoryShowingResultsKey);

        public virtual string MobileShortExtension => GetLabel(MobileShortExtensionKey);

        /// <summary>
        /// The inspection action labels for cannot delete, complete, begin, continue and view are
        /// independent lookups. Which one a screen shows is decided outside this class.
        /// </summary>
        public virtual string MobileCannotDeleteInspection => GetLabel(MobileCannotDeleteInspectionKey);

        public virtual string MobileCompleteInspection => GetLabel(MobileCompleteInspectionKey);

        public virtual string MobileBeginInspection => GetLabel(MobileBeginInspectionKey);

        public virtual string MobileContinueInspection => GetLabel(MobileContinueInspectionKey);

        public virtual string MobileViewInspection => GetLabel(MobileViewInspectionKey);

        public virtual string MobileOverwriteDescription => GetLabel(MobileOverwriteDescriptionKey);

        /// <summary>
        /// MobileNoEntityTitle and MobileNoEntityDescription pair up for an empty-state dialog, and
        /// MobileDeleteTheEntity follows as its own lookup.
        /// </summary>
        public virtual string MobileNoEntityTitle => GetLabel(MobileNoEntityTitleKey);

        public virtual string MobileNoEntityDescription => GetLabel(MobileNoEntityDescriptionKey);

        public virtual string MobileDeleteTheEntity => GetLabel(MobileDeleteTheEntityKey);

        public virtual string MobilePicture => GetLabel(MobilePictureKey);

        public virtual string MobileSignature => GetLabel(MobileSignatureKey);

        public virtual string MobileAll => GetLabel(MobileAllKey);

        public virtual string MobileTopItems => GetLabel(MobileTopItemsKey);

        /// <summary>
        /// MobileOfResults, MobileResult and MobileResults are fragments with separate keys. Any
        /// sentence built from them is assembled by the caller.
        /// </summary>
        public virtual string MobileOfResults => GetLabel(MobileOfResultsKey);

        public virtual string MobileResult => GetLabel(MobileResultKey);

        public virtual string MobileResults => GetLabel(MobileResultsKey);

        public virtual string MobileVolume => GetLabel(MobileVolumeKey);

        public virtual string MobileQuantity => GetLabel(MobileQuantityKey);

        /// <summary>
        /// MobileQuantityNotAvailable is distinct from MobileQuantity, so the caption and the
        /// shortage message translate independently.
        /// </summary>
        public virtual string MobileQuantityNotAvailable => GetLabel(MobileQuantityNotAvailableKey);

        public virtual string MobileAlert => GetLabel(MobileAlertKey);

        public virtual string MobileOptionCreated => GetLabel(MobileOptionCreatedKey);

        public virtual string MobileOptionDeleted => GetLabel(MobileOptionDeletedKey);

        public virtual string MapSettingsNoOptionsAvailable => GetLabel(MapSettingsNoOptionsAvailableKey);

        public virtual string MobileNotImplemented => GetLabel(MobileNotImplementedKey);

        /// <summary>
        /// The two sync failure texts separate a failure that needs a new login from one that only
        /// needs a retry.
        /// </summary>
        public virtual string MobileSyncFailedLoginAgain => GetLabel(MobileSyncFailedLoginAgainKey);

        public virtual string MobileSyncFailedTryAgain => GetLabel(MobileSyncFailedTryAgainKey);

        public virtual string MobileNewOrder => GetLabel(MobileNewOrderKey);

        public virtual string MobileNumber => GetLabel(MobileNumberKey);

        public virtual string MobileCannotAddError => GetLabel(MobileCannotAddErrorKey);

        /// <summary>
        /// The empty-state texts through MobileNothingToDisplayError cover orders missing from the
        /// device and history with no entries.
        /// </summary>
        public virtual string MobileNoOrdersOnDeviceError => GetLabel(MobileNoOrdersOnDeviceErrorKey);

        public virtual string MobileAppointmentsLowerCase => GetLabel(MobileAppointmentsLowerCaseKey);

        public virtual string MobileLinesLowerCase => GetLabel(MobileLinesLowerCaseKey);

        public virtual string MobileOrderNoHistoryFound => GetLabel(MobileOrderNoHistoryFoundKey);

        public virtual string MobileNothingToDisplayTitle => GetLabel(MobileNothingToDisplayTitleKey);

        public virtual string MobileNothingToDisplayError => GetLabel(MobileNothingToDisplayErrorKey);

        /// <summary>
        /// Yesterday, today and tomorrow are separate keys. No date comparison is done in this
        /// class.
        /// </summary>
        public virtual string MobileYesterday => GetLabel(MobileYesterdayKey);

        public virtual string MobileToday => GetLabel(MobileTodayKey);

        public virtual string MobileTomorrow => GetLabel(MobileTomorrowKey);

        public virtual string MobileHoursAbbreviation => GetLabel(MobileHoursAbbreviationKey);

        public virtual string MobileMinutesAbbreviation => GetLabel(MobileMinutesAbbreviationKey);

        public virtual string MobileAppliedToTask => GetLabel(MobileAppliedToTaskKey);

        public virtual string MobileAppliedToInspection => GetLabel(MobileAppliedToInspectionKey);

        /// <summary>
        /// Returns a check mark character literally rather than looking it up, so it is the same in
        /// every language. How it renders depends on the display font containing that glyph.
        /// </summary>
        public virtual string MobileCheckIcon => "✓";

        /// <summary>
        /// The three labor filter captions, my labor, my created labor and all labor, are separate
        /// lookups. The filtering itself is not done here.
        /// </summary>
        public virtual string MobileMyLabor => GetLabel(MobileMyLaborKey);

        public virtual string MobileMyCreatedLabor => GetLabel(MobileMyCreatedLaborKey);

        public virtual string MobileAllLabor => GetLabel(MobileAllLaborKey);

        public virtual string MobileTechnician => GetLabel(MobileTechnicianKey);

        public virtual string MobileAttachment => GetLabel(MobileAttachmentKey);

        public virtual string MobileRemoveTechFromPunchClock => GetLabel(MobileRemoveTechFromPunchClockKey);

        /// <summary>
        /// The start time messages come as Title and Description pairs for a missing time and for
        /// an invalid time, four keys in all. Declaration order has no effect on lookup.
        /// </summary>
        public virtual string MobileStartTimeRequiredTitlePunchClock => GetLabel(MobileStartTimeRequiredTitlePunchClockKey);

        public virtual string MobileStartTimeRequiredDescriptionPunchClock => GetLabel(MobileStartTimeRequiredDescriptionPunchClockKey);

        public virtual string MobileInvalidStartTimeDescriptionPunchClock => GetLabel(MobileInvalidStartTimeDescriptionPunchClockKey);

        public virtual string MobileInvalidStartTimeTitlePunchClock => GetLabel(MobileInvalidStartTimeTitlePunchClockKey);
    }
}
