/*
 * Exposes translated UI text for orders, appointments, equipment and serial numbers, login,
 * settings, sync, permissions and errors as read-only string properties on one partial class that
 * several localization interfaces share. Nearly every property hands a key member to GetLabel and
 * returns the result unchanged. The two key members written out here build their key by passing
 * their own name, via nameof, and an English text to GetKey. A few developer- and tester-mode
 * strings return fixed English literals and never touch the lookup. No field holds a label, so
 * every read repeats the lookup.
 */
using Common.Services;
using Pelravel.Localization.Interfaces;

namespace Common.Helpers
{
    public partial class LocalizedLabelRepository : ILLR, IViewModelLocalization, ICommonLocalization, IMediaLocalization, IDoubleCellLocalization, IViewLocalization, IOSSettingsLocalization
    {
        /// <summary>
        /// Each label is an expression-bodied property, so GetLabel runs on every read and callers
        /// always get whatever it returns at that moment. Copying a label into a field would freeze
        /// it at the value it had when it was copied. The properties are virtual, so a subclass can
        /// change the text of a single label without touching its key or any other label.
        /// </summary>
        public virtual string MobilePunchClockWillStopMessage => GetLabel(MobilePunchClockWillStopMessageKey);

        /// <summary>
        /// The usual pattern pairs a property with a key member named after it plus "Key". The
        /// compiler does not link the two names, so renaming a property leaves its key name, and
        /// the text it resolves to, unchanged.
        /// </summary>
        public virtual string MobileIncompleteOrderSegments => GetLabel(MobileIncompleteOrderSegmentsKey);

        public virtual string MobileCreateFollowUpAppointment => GetLabel(MobileCreateFollowUpAppointmentKey);

        public virtual string Inventory => GetLabel(InventoryKey);

        public virtual string MyAppointments => GetLabel(MyAppointmentsKey);

        public virtual string MobileOrderNotes => GetLabel(MobileOrderNotesKey);

        public virtual string MobileCallNotes => GetLabel(MobileCallNotesKey);

        /// <summary>
        /// This property breaks the naming pattern: it reads OrderInfo rather than
        /// MobileOrderHeaderKey. A search for the usual key name will not find where this header's
        /// text comes from.
        /// </summary>
        public virtual string MobileOrderHeader => GetLabel(OrderInfo);

        public virtual string OrderNum => GetLabel(OrderNumKey);

        /// <summary>
        /// The singular and plural forms use separate keys. Each form is translated on its own
        /// rather than built by adding a suffix, which suits languages whose plurals are irregular.
        /// </summary>
        public virtual string OrderSegment => GetLabel(OrderSegmentKey);

        public virtual string OrderSegments => GetLabel(OrderSegmentsKey);

        /// <summary>
        /// Like the order header, this reads AppointmentInfo instead of a key named after the
        /// property.
        /// </summary>
        public virtual string MobileAppointmentHeader => GetLabel(AppointmentInfo);

        public virtual string MobileCallHeader => GetLabel(MobileCallHeaderKey);

        public virtual string ActualTimeHeader => GetLabel(ActualTimeHeaderKey);

        public virtual string MobileOrderSegmentHeader => GetLabel(MobileOrderSegmentHeaderKey);

        /// <summary>
        /// Inside this class the simple name Task binds to this string property in expression
        /// context. Code elsewhere in the partial class that calls static members such as Task.Run
        /// or Task.FromResult must qualify them with System.Threading.Tasks. Type positions such as
        /// return types are unaffected.
        /// </summary>
        public virtual string Task => GetLabel(TaskKey);

        public virtual string Tasks => GetLabel(TasksKey);

        public virtual string MobileAddTasks => GetLabel(MobileAddTasksKey);

        public virtual string OrderSummary => GetLabel(OrderSummaryKey);

        public virtual string MobileSelectOrder => GetLabel(MobileSelectOrderKey);

        public virtual string SegmentNumber => GetLabel(SegmentNumberKey);

        public virtual string FullName => GetLabel(FullNameKey);

        public virtual string Email => GetLabel(EmailKey);

        /// <summary>
        /// The history screen has a general header, shown here, plus one header per history
        /// category below: segment task, resource, appointment, inventory, inspection, labor and
        /// task. Each has its own key, so translators can word each heading separately.
        /// </summary>
        public virtual string MobileHistoryHeader => GetLabel(MobileHistoryHeaderKey);

        public virtual string MobileHistoryHeader_SegmentTask => GetLabel(MobileHistoryHeader_SegmentTaskKey);

        public virtual string MobileHistoryHeader_Resource => GetLabel(MobileHistoryHeader_ResourceKey);

        public virtual string MobileHistoryHeader_Appointment => GetLabel(MobileHistoryHeader_AppointmentKey);

        public virtual string MobileHistoryHeader_Inventory => GetLabel(MobileHistoryHeader_InventoryKey);

        public virtual string MobileHistoryHeader_Inspection => GetLabel(MobileHistoryHeader_InspectionKey);

        public virtual string MobileHistoryHeader_Labor => GetLabel(MobileHistoryHeader_LaborKey);

        public virtual string MobileHistoryHeader_Task => GetLabel(MobileHistoryHeader_TaskKey);

        public virtual string MobileSelectCustomer => GetLabel(MobileSelectCustomerKey);

        public virtual string MobileSelectCustomerSite => GetLabel(MobileSelectCustomerSiteKey);

        /// <summary>
        /// The credit-hold texts come as a title plus two messages, one for creating an order from
        /// a customer site and one for creating it from customer equipment. The cannot-create pair
        /// further down supplies a separate title and message.
        /// </summary>
        public virtual string MobileCustomerOnCreditHold => GetLabel(MobileCustomerOnCreditHoldKey);

        public virtual string MobileCreateOrderForCreditHoldCustomerSiteMessage => GetLabel(MobileCreateOrderForCreditHoldCustomerSiteMessageKey);

        public virtual string MobileCreateOrderForCreditHoldCustomerEquipmentMessage => GetLabel(MobileCreateOrderForCreditHoldCustomerEquipmentMessageKey);

        public virtual string MobileCannotCreateWorkOrder => GetLabel(MobileCannotCreateWorkOrderKey);

        public virtual string MobileCannotCreateWorkOrderCreditHoldMessage => GetLabel(MobileCannotCreateWorkOrderCreditHoldMessageKey);

        /// <summary>
        /// The segment, modifier and call-type pickers each have their own prompt key, so one
        /// prompt's wording can change without affecting the others.
        /// </summary>
        public virtual string MobileSelectSegment => GetLabel(MobileSelectSegmentKey);

        public virtual string MobileSelectModifier => GetLabel(MobileSelectModifierKey);

        public virtual string MobileSelectSegmentCallType => GetLabel(MobileSelectSegmentCallTypeKey);

        public virtual string Equipment => GetLabel(EquipmentKey);

        public virtual string Components => GetLabel(ComponentsKey);

        public virtual string Component => GetLabel(ComponentKey);

        /// <summary>
        /// The meter labels include singular, plural, "new" and detail variants, and each resolves
        /// through its own key. None of them is derived from another at runtime.
        /// </summary>
        public virtual string MobileNewMeter => GetLabel(MobileNewMeterKey);

        public virtual string Meter => GetLabel(MeterKey);

        public virtual string Meters => GetLabel(MetersKey);

        public virtual string Reading => GetLabel(ReadingKey);

        public virtual string MobileReadings => GetLabel(MobileReadingsKey);

        public virtual string MobileReadingDetails => GetLabel(MobileReadingDetailsKey);

        public virtual string MobileMeterName => GetLabel(MobileMeterNameKey);

        public virtual string MobileEquipmentName => GetLabel(MobileEquipmentNameKey);

        /// <summary>
        /// EquipmentNumber, InventoryNumber and the two Short variants below are separate keys. A
        /// short form can be given a terse translation that is not a substring of the long one.
        /// </summary>
        public virtual string EquipmentNumber => GetLabel(EquipmentNumberKey);

        public virtual string MobileMeasurementUnit => GetLabel(MobileMeasurementUnitKey);

        public virtual string RepairItem => GetLabel(RepairItemKey);

        public virtual string RepairItems => GetLabel(RepairItemsKey);

        public virtual string MobileRepairItemHeader => GetLabel(MobileRepairItemHeaderKey);

        public virtual string MobileRepairItemNotes => GetLabel(MobileRepairItemNotesKey);

        public virtual string InventoryNumber => GetLabel(InventoryNumberKey);

        public virtual string MobileShortInventoryNumber => GetLabel(MobileShortInventoryNumberKey);

        public virtual string MobileShortManufacturerNumber => GetLabel(MobileShortManufacturerNumberKey);

        public virtual string Manufacturer => GetLabel(ManufacturerKey);

        public virtual string Model => GetLabel(ModelKey);

        public virtual string NewEquipment => GetLabel(NewEquipmentKey);

        /// <summary>
        /// Set-location header and detail form a title/body pair. The location-not-available header
        /// that follows has no body property in this file.
        /// </summary>
        public virtual string MobileSetLocationHeader => GetLabel(MobileSetLocationHeaderKey);

        public virtual string MobileSetLocationDetail => GetLabel(MobileSetLocationDetailKey);

        public virtual string MobileLocationNotAvailableHeader => GetLabel(MobileLocationNotAvailableHeaderKey);

        public virtual string MobileEquipmentAtThisSite => GetLabel(MobileEquipmentAtThisSiteKey);

        public virtual string MobileEquipmentNotes => GetLabel(MobileEquipmentNotesKey);

        public virtual string MobileNoRepairItemFound => GetLabel(MobileNoRepairItemFoundKey);

        public virtual string MobileSerialNumber => GetLabel(MobileSerialNumberKey);

        /// <summary>
        /// The text is returned exactly as GetLabel yields it. Any placeholder in the translated
        /// text is left in place for the caller, so a translation must keep the same placeholders
        /// as the English text.
        /// </summary>
        public virtual string MobileNoRepairItemWithThisSerialNumberFormat => GetLabel(MobileNoRepairItemWithThisSerialNumberFormatKey);

        public virtual string MobileVerifySerialNumber => GetLabel(MobileVerifySerialNumberKey);

        /// <summary>
        /// The serial-number checks use separate header and error keys for each failure case: could
        /// not verify, not found and not created. A dialog takes its title from one property and
        /// its message from the other.
        /// </summary>
        public virtual string MobileSerialNumberCannotBeNull => GetLabel(MobileSerialNumberCannotBeNullKey);

        public virtual string MobileCouldNotVerifySerialHeader => GetLabel(MobileCouldNotVerifySerialHeaderKey);

        public virtual string MobileCouldNotVerifySerialError => GetLabel(MobileCouldNotVerifySerialErrorKey);

        public virtual string MobileSerialNumberNotFoundHeader => GetLabel(MobileSerialNumberNotFoundHeaderKey);

        public virtual string MobileSerialNumberNotFoundError => GetLabel(MobileSerialNumberNotFoundErrorKey);

        public virtual string MobileSerialNumberNotCreatedError => GetLabel(MobileSerialNumberNotCreatedErrorKey);

        /// <summary>
        /// The duplicate-serial cases are split three ways: found in a warehouse, found at the
        /// current site, and found at a different site. Each has its own title or message key.
        /// </summary>
        public virtual string MobileSerialNumberExistsInWarehouse => GetLabel(MobileSerialNumberExistsInWarehouseKey);

        public virtual string MobileSerialNumberExistsInWarehouseMessage => GetLabel(MobileSerialNumberExistsInWarehouseMessageKey);

        public virtual string MobileSerialNumberAlreadyExistsAtSite => GetLabel(MobileSerialNumberAlreadyExistsAtSiteKey);

        public virtual string MobileSerialNumberAlreadyExistsAtCurrentSiteMessage => GetLabel(MobileSerialNumberAlreadyExistsAtCurrentSiteMessageKey);

        public virtual string MobileSerialNumberAlreadyExistsAtDifferentSiteMessage => GetLabel(MobileSerialNumberAlreadyExistsAtDifferentSiteMessageKey);

        public virtual string MobileChangeSerialNumber => GetLabel(MobileChangeSerialNumberKey);

        public virtual string MobileChangeSerialNumberMessage => GetLabel(MobileChangeSerialNumberMessageKey);

        /// <summary>
        /// These transfer labels cover the whole transfer flow: listing available serial numbers,
        /// confirming, failure, success, a refresh error after the transfer, and the no-internet
        /// case. Each message has its own key.
        /// </summary>
        public virtual string MobileSerialNumbersAvailableForTransfer => GetLabel(MobileSerialNumbersAvailableForTransferKey);

        public virtual string MobileEquipmentTransfer => GetLabel(MobileEquipmentTransferKey);

        public virtual string MobileEquipmentTransferMessage => GetLabel(MobileEquipmentTransferMessageKey);

        public virtual string MobileEquipmentTransferFailedMessage => GetLabel(MobileEquipmentTransferFailedMessageKey);

        public virtual string MobileEquipmentTransferSuccess => GetLabel(MobileEquipmentTransferSuccessKey);

        public virtual string MobileEquipmentTransferSuccessMessage => GetLabel(MobileEquipmentTransferSuccessMessageKey);

        public virtual string MobileErrorRefreshingEquipmentAfterTransfer => GetLabel(MobileErrorRefreshingEquipmentAfterTransferKey);

        public virtual string MobileEquipmentTransferNoInternet => GetLabel(MobileEquipmentTransferNoInternetKey);

        /// <summary>
        /// This no-internet text is separate from the transfer variant above and from the generic
        /// MobileNoInternet further down, so each context can be worded differently.
        /// </summary>
        public virtual string MobileSerialNumberSearchNoInternet => GetLabel(MobileSerialNumberSearchNoInternetKey);

        public virtual string MobileEquipmentSearch => GetLabel(MobileEquipmentSearchKey);

        public virtual string MobileEquipmentSearchActivity => GetLabel(MobileEquipmentSearchActivityKey);

        public virtual string MobileAddingNewEquipment => GetLabel(MobileAddingNewEquipmentKey);

        public virtual string MobileTransferringEquipment => GetLabel(MobileTransferringEquipmentKey);

        public virtual string MobileCouldNotTransferEquipment => GetLabel(MobileCouldNotTransferEquipmentKey);

        /// <summary>
        /// The confirm, enter and update-failure texts for serial numbers follow the same
        /// header/message split as the other dialogs in this file.
        /// </summary>
        public virtual string MobileConfirmAddEquipment => GetLabel(MobileConfirmAddEquipmentKey);

        public virtual string MobileConfirmAddEquipmentMessage => GetLabel(MobileConfirmAddEquipmentMessageKey);

        public virtual string MobileEnterSerialNumber => GetLabel(MobileEnterSerialNumberKey);

        public virtual string MobileEnterSerialNumberMessage => GetLabel(MobileEnterSerialNumberMessageKey);

        public virtual string MobileCouldNotCreateSerialNumber => GetLabel(MobileCouldNotCreateSerialNumberKey);

        public virtual string MobileCouldNotUpdateSerialNumberHeader => GetLabel(MobileCouldNotUpdateSerialNumberHeaderKey);

        public virtual string MobileCouldNotUpdateSerialNumberError => GetLabel(MobileCouldNotUpdateSerialNumberErrorKey);

        public virtual string MobileConfirmToInstallSerialNumber => GetLabel(MobileConfirmToInstallSerialNumberKey);

        /// <summary>
        /// These general dialog-button captions are shared across screens. Changing the text behind
        /// one key changes every button that reads that property.
        /// </summary>
        public virtual string MobileOk => GetLabel(MobileOkKey);

        /// <summary>
        /// CannotDeleteOrderLine has no Mobile prefix, unlike the buttons around it. It still
        /// resolves through GetLabel the same way.
        /// </summary>
        public virtual string CannotDeleteOrderLine => GetLabel(CannotDeleteOrderLineKey);

        public virtual string MobileRetry => GetLabel(MobileRetryKey);

        public virtual string MobileYes => GetLabel(MobileYesKey);

        public virtual string MobileNo => GetLabel(MobileNoKey);

        public virtual string MobileDismiss => GetLabel(MobileDismissKey);

        public virtual string MobileFilter => GetLabel(MobileFilterKey);

        public virtual string MobileCancel => GetLabel(MobileCancelKey);

        public virtual string MobileDone => GetLabel(MobileDoneKey);

        public virtual string MobileSave => GetLabel(MobileSaveKey);

        public virtual string MobileClear => GetLabel(MobileClearKey);

        /// <summary>
        /// Hours and Days are unprefixed, while Minutes and Seconds carry the Mobile prefix. The
        /// prefix only marks the key name; lookup works identically for all four.
        /// </summary>
        public virtual string Hours => GetLabel(HoursKey);

        public virtual string MobileMinutes => GetLabel(MobileMinutesKey);

        public virtual string Days => GetLabel(DaysKey);

        public virtual string MobileSeconds => GetLabel(MobileSecondsKey);

        /// <summary>
        /// The login and session texts distinguish a different user, a different company, a generic
        /// failure, a failure with a retry hint, and a data-access failure. Each has its own key,
        /// so a message can be changed without rewording the others.
        /// </summary>
        public virtual string LoginAgain => GetLabel(LoginAgainKey);

        public virtual string MobileLoginDifferentUserMessage => GetLabel(MobileLoginDifferentUserMessageKey);

        public virtual string MobileLoginDifferentCompanyMessage => GetLabel(MobileLoginDifferentCompanyMessageKey);

        public virtual string SessionExpired => GetLabel(SessionExpiredKey);

        public virtual string MobileLoginFailedMessage => GetLabel(MobileLoginFailedMessageKey);

        public virtual string MobileLoginFailedTryAgainMessage => GetLabel(MobileLoginFailedTryAgainMessageKey);

        public virtual string MobileDataAccessFailedTryAgainMessage => GetLabel(MobileDataAccessFailedTryAgainMessageKey);

        public virtual string MobileLoginFailedNoVistaSMCoMessage => GetLabel(MobileLoginFailedNoVistaSMCoMessageKey);

        public virtual string About => GetLabel(AboutKey);

        /// <summary>
        /// AboutCompany reads a key whose name does not follow the property name, so its text is
        /// found under that key name and not under AboutCompanyKey.
        /// </summary>
        public virtual string AboutCompany => GetLabel(AboutServicePro);

        public virtual string MobileUrlHeader => GetLabel(MobileUrlHeaderKey);

        /// <summary>
        /// There are two URL hints, primary and alternate, each with its own key.
        /// </summary>
        public virtual string MobileUrlHint => GetLabel(MobileUrlHintKey);

        public virtual string MobileAltUrlHint => GetLabel(MobileAltUrlHintKey);

        public virtual string MobileHelp => GetLabel(MobileHelpKey);

        public virtual string Settings => GetLabel(SettingsKey);

        public virtual string MobileEmailHint => GetLabel(MobileEmailHintKey);

        public virtual string MobileLoginButton => GetLabel(MobileLoginButtonKey);

        public virtual string LoggingIn => GetLabel(LoggingInKey);

        public virtual string RememberEmail => GetLabel(RememberEmailKey);

        public virtual string AppVersion => GetLabel(AppVersionKey);

        public virtual string SyncInterval => GetLabel(SyncIntervalKey);

        public virtual string TestConnection => GetLabel(TestConnectionKey);

        public virtual string SendLogs => GetLabel(SendLogsKey);

        public virtual string MobileClearLogs => GetLabel(MobileClearLogsKey);

        /// <summary>
        /// AreYouSure is a general confirmation title. The clear-log confirmation that follows
        /// supplies the specific message.
        /// </summary>
        public virtual string AreYouSure => GetLabel(AreYouSureKey);

        public virtual string MobileConfirmClearLog => GetLabel(MobileConfirmClearLogKey);

        public virtual string MobileGenerateLogs => GetLabel(MobileGenerateLogsKey);

        /// <summary>
        /// The no-logs header and error form a title/message pair, listed here with the error
        /// first.
        /// </summary>
        public virtual string MobileNoLogsFoundError => GetLabel(MobileNoLogsFoundErrorKey);

        public virtual string MobileNoLogsFoundHeader => GetLabel(MobileNoLogsFoundHeaderKey);

        public virtual string SelectYourTechnician => GetLabel(SelectYourTechnicianKey);

        public virtual string Phone => GetLabel(PhoneKey);

        public virtual string Website => GetLabel(WebsiteKey);

        /// <summary>
        /// The logout texts are split into a progress label, an expired-token notice, the action
        /// caption, a confirmation prompt and a return-to-login caption.
        /// </summary>
        public virtual string LoggingOut => GetLabel(LoggingOutKey);

        public virtual string MobileTokenExpired => GetLabel(MobileTokenExpiredKey);

        public virtual string LogOut => GetLabel(LogOutKey);

        public virtual string MobileConfirmLogout => GetLabel(MobileConfirmLogoutKey);

        public virtual string ReturnToLogin => GetLabel(ReturnToLoginKey);

        /// <summary>
        /// The offline texts cover a missing connection, an unreachable server, a failed sync, a
        /// login attempt, unavailable online features, going online, logging in offline and a
        /// general connection warning. Each has its own key.
        /// </summary>
        public virtual string MobileNoInternet => GetLabel(MobileNoInternetKey);

        /// <summary>
        /// The call and copy captions for contacts are separate keys, so each action can be
        /// labelled independently.
        /// </summary>
        public virtual string MobileContactCall => GetLabel(MobileContactCallKey);

        public virtual string MobileContactCopy => GetLabel(MobileContactCopyKey);

        public virtual string MobileCannotAccessServer => GetLabel(MobileCannotAccessServerKey);

        public virtual string MobileCannotSync => GetLabel(MobileCannotSyncKey);

        public virtual string MobileAttemptLogin => GetLabel(MobileAttemptLoginKey);

        public virtual string MobileOnlineFunctionalityUnavailable => GetLabel(MobileOnlineFunctionalityUnavailableKey);

        public virtual string MobileGoOnline => GetLabel(MobileGoOnlineKey);

        public virtual string MobileLoggingInOffline => GetLabel(MobileLoggingInOfflineKey);

        public virtual string MobileInternetConnectionWarning => GetLabel(MobileInternetConnectionWarningKey);


        /// <summary>
        /// "No internet connection detected! Please connect and perform a sync to keep everything up-to-date."
        /// </summary>
        public virtual string MobileNoInternetForSyncMessage => GetLabel(MobileNoInternetForSyncMessageKey);


        /// <summary>
        /// "Sync Completed"
        /// </summary>
        public virtual string MobileSyncingCompletedTitle => GetLabel(MobileSyncingCompletedTitleKey);


        /// <summary>
        /// "No internet connection detected! Please connect and perform a sync to keep everything up-to-date."
        /// </summary>
        public virtual string MobileNoInternetForSyncMessageKey => GetKey(
            nameof(MobileNoInternetForSyncMessageKey), 
            "No internet connection detected! Please connect and perform a sync to keep everything up-to-date.");


        /// <summary>
        /// "Sync Completed"
        /// </summary>
        public virtual string MobileSyncingCompletedTitleKey => GetKey(
            nameof(MobileSyncingCompletedTitleKey),
            "Sync Completed");

        /// <summary>
        /// MobileSyncingCompletedTitle above reads MobileSyncingCompletedTitleKey, which calls
        /// GetKey with its own name from nameof and the text "Sync Completed". Because nameof is
        /// used, renaming that key member with a refactoring tool also changes the name passed to
        /// GetKey. This body label follows the same title/body split.
        /// </summary>
        public virtual string MobileSyncingCompletedBody => GetLabel(MobileSyncingCompletedBodyKey);

        /// <summary>
        /// The sync reminder has a title/body pair. The auto-sync-skipped texts below have two
        /// titles, a general one and a master-data one, but only one body property.
        /// </summary>
        public virtual string MobileSyncReminderTitle => GetLabel(MobileSyncReminderTitleKey);

        public virtual string MobileSyncReminderBody => GetLabel(MobileSyncReminderBodyKey);

        public virtual string MobileAutoSyncSkippedTitle => GetLabel(MobileAutoSyncSkippedTitleKey);

        public virtual string MobileAutoSyncMasterDataSkippedTitle => GetLabel(MobileAutoSyncMasterDataSkippedTitleKey);

        public virtual string MobileAutoSyncSkippedBody => GetLabel(MobileAutoSyncSkippedBodyKey);

        /// <summary>
        /// The delete texts cover the action, the confirmation, failure, success, confirming
        /// deletion of local data and the delete-local-data caption.
        /// </summary>
        public virtual string MobileDelete => GetLabel(MobileDeleteKey);

        public virtual string MobileDeleteConfirm => GetLabel(MobileDeleteConfirmKey);

        public virtual string MobileDeleteFailure => GetLabel(MobileDeleteFailureKey);

        public virtual string MobileDeleteSuccess => GetLabel(MobileDeleteSuccessKey);

        public virtual string MobileConfirmDataDelete => GetLabel(MobileConfirmDataDeleteKey);

        public virtual string MobileDeleteLocalData => GetLabel(MobileDeleteLocalDataKey);

        public virtual string MobileSuccess => GetLabel(MobileSuccessKey);

        /// <summary>
        /// MobileSuccess is a general title. The connection-test message here supplies the specific
        /// body.
        /// </summary>
        public virtual string MobileConnectionTestSuccess => GetLabel(MobileConnectionTestSuccessKey);


        /// <summary>
        /// "Developer Mode Unlocked!"
        /// </summary>
        public virtual string DeveloperModeUnlocked => "Developer Mode Unlocked!";


        /// <summary>
        /// "Developer Mode"
        /// </summary>
        public virtual string DeveloperMode => "Developer Mode";

        /// <summary>
        /// "Tester Mode"
        /// </summary>
        public virtual string TesterMode => "Tester Mode";

        /// <summary>
        /// This is the only fixed-text property in the file not marked virtual, so a subclass
        /// cannot override it the way it can DeveloperModeUnlocked, DeveloperMode, TesterMode or
        /// HiddenOptions. Like them, it returns a literal, so the text is the same English string
        /// whatever language GetLabel would serve.
        /// </summary>
        public string TesterModeUnlocked => "Tester Mode Unlocked!";


        /// <summary>
        /// "The next time you navigate to the settings back you will see hidden options."
        /// </summary>
        public virtual string HiddenOptions => "The next time you navigate to the settings back you will see hidden options.";

        /// <summary>
        /// The null-parameter error goes through GetLabel like the other errors, unlike the fixed
        /// developer-mode strings just above.
        /// </summary>
        public virtual string MobileParameterWasNullError => GetLabel(MobileParameterWasNullErrorKey);

        /// <summary>
        /// Gallery access has a header, an error and a separate "please enable" prompt. The camera
        /// and access-denied pairs below have only a header and an error each.
        /// </summary>
        public virtual string MobileNeedGalleryAccessHeader => GetLabel(MobileNeedGalleryAccessHeaderKey);

        public virtual string MobileNeedGalleryAccessError => GetLabel(MobileNeedGalleryAccessErrorKey);

        public virtual string MobilePleaseEnableGalleryAccess => GetLabel(MobilePleaseEnableGalleryAccessKey);

        public virtual string MobileNeedCameraHeader => GetLabel(MobileNeedCameraHeaderKey);

        public virtual string MobileNeedCameraError => GetLabel(MobileNeedCameraErrorKey);

        public virtual string MobileAccessDeniedHeader => GetLabel(MobileAccessDeniedHeaderKey);

        public virtual string MobileAccessDeniedError => GetLabel(MobileAccessDeniedErrorKey);

        public virtual string MobileUnableToOpenAttachmentError => GetLabel(MobileUnableToOpenAttachmentErrorKey);

        public virtual string MobileUnableToInitializeError => GetLabel(MobileUnableToInitializeErrorKey);

        public virtual string MobileNoAssociatedLocationError => GetLabel(MobileNoAssociatedLocationErrorKey);

        /// <summary>
        /// The error for loading a sub-inspection and the missing-signature error each split into a
        /// header and an error key.
        /// </summary>
        public virtual string MobileErrorLoadingSubInspectionHeader => GetLabel(MobileErrorLoadingSubInspectionHeaderKey);

        public virtual string MobileErrorLoadingSubInspectionError => GetLabel(MobileErrorLoadingSubInspectionErrorKey);

        public virtual string MobileNoSignatureHeader => GetLabel(MobileNoSignatureHeaderKey);

        public virtual string MobileNoSignatureError => GetLabel(MobileNoSignatureErrorKey);

        /// <summary>
        /// An invalid value and a value that exceeds a limit use separate keys, one an error and
        /// one a warning.
        /// </summary>
        public virtual string MobileInvalidValueError => GetLabel(MobileInvalidValueErrorKey);

        public virtual string MobileValueExceedsLimitWarning => GetLabel(MobileValueExceedsLimitWarningKey);

        public virtual string MobileNoMeterTypesFoundError => GetLabel(MobileNoMeterTypesFoundErrorKey);

        public virtual string MobileCannotReadMeterError => GetLabel(MobileCannotReadMeterErrorKey);

        public virtual string MobileErrorUpdating => GetLabel(MobileErrorUpdatingKey);

        public virtual string MobileGeneralUpdateError => GetLabel(MobileGeneralUpdateErrorKey);

        public virtual string MobileCannotSaveProvidedValue => GetLabel(MobileCannotSaveProvidedValueKey);

        /// <summary>
        /// The export texts are a general cannot-export message plus a failed header/error pair.
        /// Import has a success message and its own header/error pair. The overwrite-database
        /// warning sits between them.
        /// </summary>
        public virtual string MobileCannotExportData => GetLabel(MobileCannotExportDataKey);

        public virtual string MobileExportFailedHeader => GetLabel(MobileExportFailedHeaderKey);

        public virtual string MobileExportFailedError => GetLabel(MobileExportFailedErrorKey);

        public virtual string MobileOverwriteDatabaseWarning => GetLabel(MobileOverwriteDatabaseWarningKey);

        public virtual string MobileImportScheduledSuccess => GetLabel(MobileImportScheduledSuccessKey);

        public virtual string MobileImportFailedHeader => GetLabel(MobileImportFailedHeaderKey);

        public virtual string MobileImportFailedError => GetLabel(MobileImportFailedErrorKey);

        /// <summary>
        /// The appointment texts cover failing to locate any appointments, a heading/warning pair
        /// for having none, and a separate location-retrieval failure.
        /// </summary>
        public virtual string MobileUnableToLocateAnyAppointments => GetLabel(MobileUnableToLocateAnyAppointmentsKey);

        public virtual string MobileFailedToRetrieveLocations => GetLabel(MobileFailedToRetrieveLocationsKey);

        public virtual string MobileNoAppointmentHeading => GetLabel(MobileNoAppointmentHeadingKey);

        public virtual string MobileNoAppointmentWarning => GetLabel(MobileNoAppointmentWarningKey);

        /// <summary>
        /// These general errors cover an invalid URL, a site that is down, a request error, an
        /// unknown host and a company-data failure. Each has its own key, so a message can be
        /// specific to its case.
        /// </summary>
        public virtual string MobileGeneralError => GetLabel(MobileGeneralErrorKey);

        public virtual string MobileUrlInvalidError => GetLabel(MobileUrlInvalidErrorKey);

        public virtual string MobileSiteDownError => GetLabel(MobileSiteDownErrorKey);

        public virtual string MobileRequestError => GetLabel(MobileRequestErrorKey);

        public virtual string MobileErrorGatheringCompanyData => GetLabel(MobileErrorGatheringCompanyDataKey);

        public virtual string MobileFailure => GetLabel(MobileFailureKey);

        public virtual string MobileNotSupported => GetLabel(MobileNotSupportedKey);

        public virtual string MobileUnknownHostError => GetLabel(MobileUnknownHostErrorKey);

        public virtual string MobileDeviceNotSupportedMessage => GetLabel(MobileDeviceNotSupportedMessageKey);

        /// <summary>
        /// UnableToSync, UnableToSyncRightNow and NoSyncMessage have no Mobile prefix. They still
        /// resolve through GetLabel like the prefixed sync labels that follow.
        /// </summary>
        public virtual string UnableToSync => GetLabel(UnableToSyncKey);

        public virtual string UnableToSyncRightNow => GetLabel(UnableToSyncRightNowKey);

        public virtual string NoSyncMessage => GetLabel(NoSyncMessageKey);

        public virtual string MobileNoData => GetLabel(MobileNoDataKey);

        public virtual string MobileNoDataMessage => GetLabel(MobileNoDataMessageKey);

        public virtual string MobileNoTechsMessage => GetLabel(MobileNoTechsMessageKey);

        public virtual string MobileWarning => GetLabel(MobileWarningKey);

        public virtual string MobileSyncError => GetLabel(MobileSyncErrorKey);

        /// <summary>
        /// MobileSyncErrors reads SyncErrors rather than MobileSyncErrorsKey, unlike its neighbours
        /// MobileSyncError and MobileSyncErrorList.
        /// </summary>
        public virtual string MobileSyncErrors => GetLabel(SyncErrors);

        public virtual string MobileSyncErrorList => GetLabel(MobileSyncErrorListKey);

        public virtual string MobileUseNewSyncHeader => GetLabel(MobileUseNewSyncHeaderKey);

        /// <summary>
        /// The diagnostic-information label uses an Insights prefix rather than Mobile, but it
        /// resolves the same way as every other GetLabel property.
        /// </summary>
        public virtual string InsightsCollectDiagnosticInformation => GetLabel(InsightsCollectDiagnosticInformationKey);

        /// <summary>
        /// The short "stopped" text and the modify-start-and-end-time prompt complete the
        /// punch-clock labels, along with the will-stop message at the top of the file. Each has
        /// its own key.
        /// </summary>
        public virtual string MobilePunchClockShortStopped => GetLabel(MobilePunchClockShortStoppedKey);

        public virtual string MobilePunchClockModifyStartAndEndTime => GetLabel(MobilePunchClockModifyStartAndEndTimeKey);
    }
}
