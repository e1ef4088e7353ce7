/*
 * Supplies the text for user-facing labels across the app's screens, one property per label, with
 * each read going through a lookup. Nearly every property passes a key member to GetLabel and
 * returns the result unchanged, so the text comes entirely from that lookup. A few instead return
 * another label property of this class, so two names share one text. This declaration lists seven
 * interfaces, so one instance can serve any consumer that needs one of those label sets. The last
 * region builds some keys in place through GetKey, pairing each key property's own name with an
 * English sentence, and each matching label property reads that key.
 */
using Common.Services;
using Pelravel.Localization.Interfaces;

namespace Common.Helpers
{
    public partial class LocalizedLabelRepository : ILLR, IViewModelLocalization, ICommonLocalization, IMediaLocalization, IDoubleCellLocalization, IViewLocalization, IOSSettingsLocalization
    {
        /// <summary>
        /// Each property here is expression-bodied, so the lookup runs again on every read and the
        /// property itself stores nothing. Being virtual, any one label can be overridden in a
        /// subclass without touching its key or the other labels. Title and Description properties
        /// come in pairs with separate keys, so a dialog that shows both reads two labels.
        /// </summary>
        public virtual string MobileEndTimeRequiredTitlePunchClock => GetLabel(MobileEndTimeRequiredTitlePunchClockKey);
        public virtual string MobileEndTimeRequiredDescriptionPunchClock => GetLabel(MobileEndTimeRequiredDescriptionPunchClockKey);
        public virtual string MobileInvalidEndTimeTitlePunchClock => GetLabel(MobileInvalidEndTimeTitlePunchClockKey);
        public virtual string MobileInvalidEndTimeDescriptionPunchClock => GetLabel(MobileInvalidEndTimeDescriptionPunchClockKey);
        public virtual string MobilePunchClockNoLaborDescription => GetLabel(MobilePunchClockNoLaborDescriptionKey);
        public virtual string MobilePunchClockNoLaborTitle => GetLabel(MobilePunchClockNoLaborTitleKey);
        public virtual string MobileTopOrDefaultResult => GetLabel(MobileTopOrDefaultResultKey); 
        public virtual string MobileEmailDataExportTitle => GetLabel(MobileEmailDataExportTitleKey);
        public virtual string MobileEmailDataExportDescription => GetLabel(MobileEmailDataExportDescriptionKey);
        public virtual string MobileInsightsDescription => GetLabel(MobileInsightsDescriptionKey);
        public virtual string MobileLabelEditorDescription => GetLabel(MobileLabelEditorDescriptionKey);
        public virtual string MobileOptionsSettingsEditorDescription => GetLabel(MobileOptionsSettingsEditorDescriptionKey);
        public virtual string MobileAppointmentStatusEditorDescription => GetLabel(MobileAppointmentStatusEditorDescriptionKey);
        public virtual string MobileLogsSubject => GetLabel(MobileLogsSubjectKey);
        public virtual string MobileNumberOfLogs => GetLabel(MobileNumberOfLogsKey);
        public virtual string MobileNotificationToggleVisibility => GetLabel(MobileNotificationToggleVisibilityKey);
        public virtual string MobileThemeChoice => GetLabel(MobileThemeChoiceKey);
        /// <summary>
        /// The setting's name and its explanation are separate labels, so both must be read to fill
        /// a settings row.
        /// </summary>
        public virtual string MobileUseNewSync => GetLabel(MobileUseNewSyncKey);
        public virtual string MobileUseNewSyncDescription => GetLabel(MobileUseNewSyncDescriptionKey);
        /// <summary>
        /// The three sync failure messages have their own keys, so callers choose which one to show
        /// and each can be reworded on its own.
        /// </summary>
        public virtual string MobileSyncFailedInvalidToken => GetLabel(MobileSyncFailedInvalidTokenKey);
        public virtual string MobileSyncEncounteredError => GetLabel(MobileSyncEncounteredErrorKey);
        public virtual string MobileUnableToCompleteSync => GetLabel(MobileUnableToCompleteSyncKey);
        public virtual string MobileLine => GetLabel(MobileLineKey);
        public virtual string MobileErrorAddingNewInventory => GetLabel(MobileErrorAddingNewInventoryKey);
        public virtual string MobileErrorPostingNew => GetLabel(MobileErrorPostingNewKey);
        public virtual string MobileOrderLine => GetLabel(MobileOrderLineKey);
        public virtual string MobileItem => GetLabel(MobileItemKey);
        public virtual string MobileEmailNotSupportedError => GetLabel(MobileEmailNotSupportedErrorKey);
        public virtual string MobileNoErrorsToSendTitle => GetLabel(MobileNoErrorsToSendTitleKey);
        public virtual string MobileNoErrorsToSendDescription => GetLabel(MobileNoErrorsToSendDescriptionKey);
        public virtual string MobileSyncErrorExport => GetLabel(MobileSyncErrorExportKey);
        public virtual string MobileShortTechnician => GetLabel(MobileShortTechnicianKey);
        public virtual string MobileUnknown => GetLabel(MobileUnknownKey);
        public virtual string MobileAdd => GetLabel(MobileAddKey);
        public virtual string MobileIncomplete => GetLabel(MobileIncompleteKey);
        public virtual string MobileCompleteAllFieldsError => GetLabel(MobileCompleteAllFieldsErrorKey);
        public virtual string MobileAddEquipmentFromInventory => GetLabel(MobileAddEquipmentFromInventoryKey);
        public virtual string MobileEnterReading => GetLabel(MobileEnterReadingKey);
        /// <summary>
        /// Reads MobileDetailsKey, not a key named after this property, so searching for a
        /// MobileDetailKey member finds nothing. Changing that key's text changes this label as
        /// well.
        /// </summary>
        public virtual string MobileDetail => GetLabel(MobileDetailsKey);//Same as Details
        public virtual string MobileSelectInspection => GetLabel(MobileSelectInspectionKey);
        public virtual string MobileSelectInspectionVersion => GetLabel(MobileSelectInspectionVersionKey);
        public virtual string MobileSelectAPage => GetLabel(MobileSelectAPageKey);
        public virtual string MobileComplete => GetLabel(MobileCompleteKey);
        public virtual string MobileNotificationLoggedIn => GetLabel(MobileNotificationLoggedInKey);
        public virtual string MobileSyncing => GetLabel(MobileSyncingKey);
        public virtual string MobileMenu => GetLabel(MobileMenuKey);
        /// <summary>
        /// Despite its question-like name, this returns label text from GetLabel, not a true or
        /// false setting. Code that needs a flag must not read it.
        /// </summary>
        public virtual string ShouldAllowProxy => GetLabel(ShouldAllowProxyKey);
        public virtual string MobileSelectAnOrderLine => GetLabel(MobileSelectAnOrderLineKey);
        /// <summary>
        /// The delete, stop and start timer labels each use their own key, so each button text can
        /// be reworded without affecting the others.
        /// </summary>
        public virtual string MobileDeleteTimerPunchClock => GetLabel(MobileDeleteTimerPunchClockKey);
        public virtual string MobileStopTimerPunchClock => GetLabel(MobileStopTimerPunchClockKey);
        public virtual string MobileStartTimerPunchClock => GetLabel(MobileStartTimerPunchClockKey);
        public virtual string MobileRegexNoMatchFound => GetLabel(MobileRegexNoMatchFoundKey);
        public virtual string MobileRegexParsedSelectionTitle => GetLabel(MobileRegexParsedSelectionTitleKey);
        public virtual string MobileCallNotSupported => GetLabel(MobileCallNotSupportedKey);
        public virtual string MobileExportData => GetLabel(MobileExportDataKey);
        public virtual string MobileImportData => GetLabel(MobileImportDataKey);
        /// <summary>
        /// Confirm further down returns this property, so overriding Confirmation in a subclass
        /// changes both names at once.
        /// </summary>
        public virtual string Confirmation => GetLabel(ConfirmationKey);
        public virtual string AreYouSureAboutRevert => GetLabel(AreYouSureAboutRevertKey);
        public virtual string JobNumberLabel => GetLabel(JobNumberLabelKey);
        public virtual string JobDescriptionLabel => GetLabel(JobDescriptionLabelKey);
        /// <summary>
        /// One alert title is shared by four message bodies, each tied to a different point in time
        /// around the maintenance. Callers pick the body and pair it with this title.
        /// </summary>
        public virtual string MaintenanceAlert => GetLabel(MaintenanceAlertKey);
        public virtual string MaintenanceDuringAlertMessage => GetLabel(MaintenanceDuringAlertMessageKey);
        public virtual string Maintenance15MinUntilAlertMessage => GetLabel(Maintenance15MinUntilAlertMessageKey);
        public virtual string MaintenanceDayOfAlertMessage => GetLabel(MaintenanceDayOfAlertMessageKey);
        public virtual string MaintenanceDayBeforeAlertMessage => GetLabel(MaintenanceDayBeforeAlertMessageKey);
        /// <summary>
        /// From here through StandardMeter, the property names drop the Mobile prefix that their
        /// keys carry. Trace such a label by its key name, not by its property name.
        /// </summary>
        public virtual string MeterType => GetLabel(MobileMeterTypeKey);
        public virtual string IsLocationMeter => GetLabel(MobileIsLocationMeterKey);
        public virtual string LocationMeter => GetLabel(MobileLocationMeterKey);
        public virtual string StandardMeter => GetLabel(MobileStandardMeterKey);
        public virtual string MobileLatitude => GetLabel(MobileLatitudeKey);
        public virtual string MobileLongitude => GetLabel(MobileLongitudeKey);
        public virtual string MobileMeterReadingUpdated => GetLabel(MobileMeterReadingUpdatedKey);
        public virtual string MobileAddNewMeter => GetLabel(MobileAddNewMeterKey);
        public virtual string ContactBrimetoEmail => GetLabel(ContactBrimetoEmailKey);
        public virtual string ContactBrimetoPhone => GetLabel(ContactBrimetoPhoneKey);
        /// <summary>
        /// The remaining labels in this virtual block cover maps, locations, data loading and
        /// company names. Each follows the same one-key, one-lookup pattern as above.
        /// </summary>
        public virtual string CurrentlyRunningLabel => GetLabel(CurrentlyRunningLabelKey);
        public virtual string LocationChoiceForHeaderMap => GetLabel(LocationChoiceForHeaderMapKey);
        public virtual string LocationNotFoundOnOrder => GetLabel(LocationNotFoundOnOrderKey);
        public virtual string SiteAddressPrefix => GetLabel(SiteAddressPrefixKey);
        public virtual string SiteLatLong => GetLabel(SiteLatLongKey);
        public virtual string CannotOpenMap => GetLabel(CannotOpenMapKey);
        public virtual string MobileMyCurrentLocation => GetLabel(MobileMyCurrentLocationKey);
        public virtual string UnspecifiedLocations => GetLabel(UnspecifiedLocationsKey);
        public virtual string MobileNoAccessPermissionToSurvey => GetLabel(MobileNoAccessPermissionToSurveyKey);
        public virtual string MobileNoAccessPermissionToSurveyDetail => GetLabel(MobileNoAccessPermissionToSurveyDetailKey);
        /// <summary>
        /// The returned text is only a label. Any distance value shown beside it is formatted
        /// elsewhere, since this property takes no number.
        /// </summary>
        public virtual string MobileRemainingEstimatedTravelDistance => GetLabel(MobileRemainingEstimatedTravelDistanceKey);
        public virtual string MobileDataLoadFailedHeader => GetLabel(MobileDataLoadFailedHeaderKey);
        public virtual string MobileDataLoadFailedError => GetLabel(MobileDataLoadFailedErrorKey);
        public virtual string MobileNoOrderSummaryErrorMessage => GetLabel(MobileNoOrderSummaryErrorMessageKey);
        public virtual string ServiceManagementCompany => GetLabel(ServiceManagementCompanyKey);
        public virtual string InventoryCompany => GetLabel(InventoryCompanyKey);
        public virtual string VistaInspectionNotesDefaultValue => GetLabel(VistaInspectionNotesDefaultValueKey);

        /// <summary>
        /// From here through MobileOrderSegmentStatusCompletePrompt the properties are not virtual,
        /// so a subclass cannot override them. Their names again drop the Mobile prefix that most
        /// of their keys carry.
        /// </summary>
        public string Ok => GetLabel(MobileOkKey);
        public string NeedCameraHeader => GetLabel(MobileNeedCameraHeaderKey);
        public string NeedCameraError => GetLabel(MobileNeedCameraErrorKey);
        public string AccessDeniedHeader => GetLabel(MobileAccessDeniedHeaderKey);
        public string AccessDeniedError => GetLabel(MobileAccessDeniedErrorKey);
        public string NeedGalleryAccessHeader => GetLabel(MobileNeedGalleryAccessHeaderKey);
        public string NeedGalleryAccessError => GetLabel(MobileNeedGalleryAccessErrorKey);
        public string PleaseEnableGalleryAccess => GetLabel(MobilePleaseEnableGalleryAccessKey);
        public string Cancel => GetLabel(MobileCancelKey);
        public string Warning => GetLabel(MobileWarningKey);
        public string ValueExceedsLimitWarning => GetLabel(MobileValueExceedsLimitWarningKey);
        public string DataEntryWarningTitle => GetLabel(MobileDataEntryWarningTitleKey);
        public string DataEntryWarningDescription => GetLabel(MobileDataEntryWarningDescriptionKey);
        public string ContinueAnyways => GetLabel(MobileContinueAnywaysKey);
        /// <summary>
        /// Camera, Gallery and SelectMedia read keys without the Mobile prefix, unlike the camera
        /// and gallery access messages just above. Search by the exact key name when editing the
        /// text.
        /// </summary>
        public string UnableToAccessGalleryOrCamera => GetLabel(UnableToAccessGalleryOrCameraKey);
        public string Camera => GetLabel(CameraKey);
        public string Gallery => GetLabel(GalleryKey);
        public string SelectMedia => GetLabel(SelectMediaKey);
        /// <summary>
        /// Clear, Search and Minutes return other properties of this class instead of calling
        /// GetLabel. Each shares its text with the property it names, so changing that property's
        /// key text changes both names.
        /// </summary>
        public string Clear => MobileClear;
        public string Search => MobileSearch;
        public string Minutes => MobileMinutes;
        /// <summary>
        /// Distance units and the unknown-distance text are separate labels. A caller choosing
        /// between miles and kilometers reads only the unit it needs.
        /// </summary>
        public string Miles => GetLabel(MobileMilesKey);
        public string Kilometers => GetLabel(MobileKilometersKey);
        public string UnknownDistance => GetLabel(MobileUnknownDistanceKey);
        /// <summary>
        /// EnterTime aliases MobileEnterTime in the same way, while the three picker titles below
        /// read their own keys.
        /// </summary>
        public string EnterTime => MobileEnterTime;
        public string TimePickerTitle => GetLabel(TimePickerTitleKey);
        public string DatePickerTitle => GetLabel(DatePickerTitleKey);
        public string TimeSpanPickerTitle => GetLabel(TimeSpanPickerTitleKey);
        public string Allow => GetLabel(AllowKey);
        public string Deny => GetLabel(DenyKey);
        /// <summary>
        /// Permission prompts come in single and multiple forms, each with its own title and body
        /// keys. A caller asking for several permissions reads the multiple set, and one asking for
        /// a single permission reads the single set.
        /// </summary>
        public string MultiplePermissionTitle => GetLabel(MultiplePermissionTitleKey);
        public string MultipleMissingPermissionTitle => GetLabel(MultipleMissingPermissionTitleKey);
        public string MultipleMissingPermissionBody => GetLabel(MultipleMissingPermissionBodyKey);
        public string SinglePermissionTitle => GetLabel(SinglePermissionTitleKey);
        public string SinglePermissionBody => GetLabel(SinglePermissionBodyKey);
        public string Close => GetLabel(CloseKey);
        /// <summary>
        /// Location, Microphone, Notifications and BackgroundApps read as plain names.
        /// </summary>
        public string Location => GetLabel(LocationKey);
        public string Microphone => GetLabel(MicrophoneKey);
        public string Notifications => GetLabel(NotificationsKey);
        public string BackgroundApps => GetLabel(BackgroundAppsKey);
        public string OrderCouldNotBeCreatedError => GetLabel(MobileOrderCouldNotBeCreatedErrorKey);

        /// <summary>
        /// This run gives short names to Mobile-prefixed labels, so both names return one text.
        /// Confirm returns Confirmation, which is virtual, so an override of Confirmation changes
        /// Confirm too.
        /// </summary>
        public string Dismiss => MobileDismiss;
        public string Done => MobileDone;
        public string Yes => MobileYes;
        public string No => MobileNo;
        public string Filter => MobileFilter;
        public string Retry => MobileRetry;
        public string Save => MobileSave;
        public string Confirm => Confirmation;
        public string Delete => MobileDelete;
        /// <summary>
        /// The two deletion messages are a short and an expanded form of the same notice, read from
        /// separate members.
        /// </summary>
        public string ActualTimeDeleted => GetLabel(MobileActualTimeDeleted);
        public string ActualTimeDeletedExpanded => GetLabel(MobileActualTimeDeletedExpanded);
        /// <summary>
        /// The title and body are separate labels, read as a pair.
        /// </summary>
        public string MissingContactInfoTitle => GetLabel(MissingContactInfoTitleKey);
        public string MissingContactInfoBody => GetLabel(MissingContactInfoBodyKey);

        /// <summary>
        /// The version notice has a body and a title read from separate keys. The repair-item
        /// labels below cover a button, its dialog and the outcomes that dialog can report.
        /// </summary>
        public string BehindVersion => GetLabel(BehindVersionKey);
        public string BehindVersionTitle => GetLabel(BehindVersionTitleKey);
        public string MakeRepairItemFromEquipmentButton => GetLabel(MakeRepairItemFromEquipmentButtonKey);
        public string MakeRepairItemFromEquipmentDialog => GetLabel(MakeRepairItemFromEquipmentDialogKey);
        /// <summary>
        /// EquipmentNotFound, AlreadyARepairItem, DidNotSucceed and EquipmentAlreadyARepairItem are
        /// distinct texts with distinct keys. AlreadyARepairItem and EquipmentAlreadyARepairItem
        /// are not aliases of each other, so rewording one leaves the other unchanged.
        /// </summary>
        public string EquipmentNotFound => GetLabel(EquipmentNotFoundKey);
        public string AlreadyARepairItem => GetLabel(AlreadyARepairItemKey);
        public string DidNotSucceed => GetLabel(DidNotSucceedKey);
        public string EquipmentAlreadyARepairItem => GetLabel(EquipmentAlreadyARepairItemKey);

        /// <summary>
        /// The punch clock labels here are not virtual, unlike the punch clock timer labels in the
        /// first block.
        /// </summary>
        public string LaborType => GetLabel(LaborTypeKey);
        public string Started => GetLabel(StartedKey);
        public string PunchClockStarted => GetLabel(PunchClockStartedKey);
        public string UnableToFindPunchClock => GetLabel(UnableToFindPunchClockKey);

        /// <summary>
        /// The inventory limit notice is a title and body pair, both non-virtual.
        /// </summary>
        public string MobileInventoryLimitReachedTitle => GetLabel(MobileInventoryLimitReachedTitleKey);
        public string MobileInventoryLimitReachedBody => GetLabel(MobileInventoryLimitReachedBodyKey);

        /// <summary>
        /// The close and complete prompts for an order segment status are separate texts, so each
        /// status change can show its own wording.
        /// </summary>
        public string MobileOrderSegmentStatusClosePrompt => GetLabel(MobileOrderSegmentStatusClosePromptKey);
        public string MobileOrderSegmentStatusCompletePrompt => GetLabel(MobileOrderSegmentStatusCompletePromptKey);

        /// <summary>
        /// From here to the end of the class the properties are virtual again, so each can be
        /// overridden one at a time.
        /// </summary>
        public virtual string AppointmentStatus => GetLabel(AppointmentStatusKey);
        public virtual string AssignedTech => GetLabel(AssignedTechKey);
        public virtual string Editor => GetLabel(EditorKey);
        public virtual string Viewer => GetLabel(ViewerKey);
        public virtual string UnknownTechnician => GetLabel(UnknownTechnicianKey);
        public virtual string UnknownStatus => GetLabel(UnknownStatusKey);

        public virtual string MobileExternalAppNotFoundError => GetLabel(MobileExternalAppNotFoundErrorKey);

        /// <summary>
        /// The payment flow labels cover method choice, review, errors, collection results and
        /// offline warnings, each with its own key.
        /// </summary>
        public virtual string PaymentMethod => GetLabel(PaymentMethodKey);
        public virtual string PaymentReviewMessage => GetLabel(PaymentReviewMessageKey);
        public virtual string PaymentCollectionDataNotFoundError => GetLabel(PaymentCollectionDataNotFoundErrorKey);
        public virtual string PaymentBalanceErrorMessage => GetLabel(PaymentBalanceErrorMessageKey);
        public virtual string PaymentPayeeErrorMessage => GetLabel(PaymentPayeeErrorMessageKey);
        public virtual string MobileInvalidPaymentDataMessage => GetLabel(MobileInvalidPaymentDataMessageKey);
        public virtual string PaymentCollected => GetLabel(PaymentCollectedKey);
        public virtual string PaymentFoundMessage => GetLabel(PaymentFoundMessageKey);
        public virtual string PaymentSummary => GetLabel(PaymentSummaryKey);
        public virtual string PaymentOfflineWarningMessage => GetLabel(PaymentOfflineWarningMessageKey);
        public virtual string TotalPrice => GetLabel(TotalPriceKey);
        public virtual string OriginalPrice => GetLabel(OriginalPriceKey);
        /// <summary>
        /// The property is named with a Title suffix but reads MobileDiscountKey. Match by key, not
        /// by name, when tracing where this text comes from.
        /// </summary>
        public virtual string MobileDiscountTitle => GetLabel(MobileDiscountKey);
        public virtual string Net => GetLabel(NetKey);
        public virtual string PayNow => GetLabel(PayNowKey);
        public virtual string PaymentCollectCashConfirmation => GetLabel(PaymentCollectCashConfirmationKey);
        /// <summary>
        /// Check number and confirmation number entry dialogs each have a header, body and field
        /// hint as three separate labels. The two extra confirmation messages below handle
        /// verifying the number and asking for it again.
        /// </summary>
        public virtual string CheckNumberEntryDialogHeader => GetLabel(CheckNumberEntryDialogHeaderKey);
        public virtual string CheckNumberEntryDialogBody => GetLabel(CheckNumberEntryDialogBodyKey);
        public virtual string CheckNumberEntryDialogFieldHint => GetLabel(CheckNumberEntryDialogFieldHintKey);
        public virtual string ConfirmationNumberEntryDialogHeader => GetLabel(ConfirmationNumberEntryDialogHeaderKey);
        public virtual string ConfirmationNumberEntryDialogBody => GetLabel(ConfirmationNumberEntryDialogBodyKey);
        public virtual string ConfirmationNumberEntryDialogFieldHint => GetLabel(ConfirmationNumberEntryDialogFieldHintKey);
        public virtual string ConfirmationNumberVerifyMessage => GetLabel(ConfirmationNumberVerifyMessageKey);
        public virtual string ConfirmationNumberReentryMessage => GetLabel(ConfirmationNumberReentryMessageKey);
        public virtual string MobilePaymentDescriptionForPayAppTemplate => GetLabel(MobilePaymentDescriptionForPayAppTemplateKey);
        public virtual string MobilePaymentErrorDuringPatchingData => GetLabel(MobilePaymentErrorDuringPatchingDataKey);
        public virtual string MobilePaymentAlreadyCollected => GetLabel(MobilePaymentAlreadyCollectedKey);

        public virtual string Payment => GetLabel(PaymentKey);

        public virtual string Fix => GetLabel(FixKey);
        public virtual string Active => GetLabel(ActiveKey);
        public virtual string Inactive => GetLabel(InactiveKey);
        public virtual string Published => GetLabel(PublishedKey);


        /// <summary>
        /// The inspection-related labels that follow are plain single-key lookups and carry no
        /// logic of their own.
        /// </summary>
        public virtual string MainInspection => GetLabel(MainInspectionKey);
        public virtual string CustomerSurvey => GetLabel(CustomerSurveyKey);
        public virtual string PreviewInspections => GetLabel(PreviewInspectionsKey);

        /// <summary>
        /// Coverage labels split along two axes, contract or warranty and labor or parts, giving
        /// four separate keys.
        /// </summary>
        public virtual string ContractLaborCoverage => GetLabel(ContractLaborCoverageKey);
        public virtual string WarrantyLaborCoverage => GetLabel(WarrantyLaborCoverageKey);
        public virtual string ContractPartsCoverage => GetLabel(ContractPartsCoverageKey);
        public virtual string WarrantyPartsCoverage => GetLabel(WarrantyPartsCoverageKey);

        public virtual string SerialNumberAbbreviated => GetLabel(SerialNumberAbbreviatedKey);

        public virtual string Size => GetLabel(SizeKey);
        public virtual string Length => GetLabel(LengthKey);

        public virtual string ChooseAnAction => GetLabel(ChooseAnActionKey);
        public virtual string BulkInspect => GetLabel(BulkInspectKey);
        public virtual string CloneItem => GetLabel(CloneItemKey);

        public virtual string NotYetProvided => GetLabel(NotYetProvidedKey);
        public virtual string RecentlyAdded => GetLabel(RecentlyAddedKey);

        /// <summary>
        /// Undo messages come as title and body pairs for three cases: the undo prompt, the case
        /// where an undo cannot happen, and the case where an undo is required. Each pair is read
        /// together.
        /// </summary>
        public virtual string UndoStatusTitle => GetLabel(UndoStatusTitleKey);
        public virtual string UndoStatusBody => GetLabel(UndoStatusBodyKey);

        public virtual string BulkInspectQuantityStatusTitle => GetLabel(BulkInspectQuantityStatusTitleKey);
        public virtual string LastEquipmentReadingStatus => GetLabel(LastEquipmentReadingStatusKey);

        public virtual string CannotUndoStatusTitle => GetLabel(CannotUndoStatusTitleKey);
        public virtual string CannotUndoStatusBody => GetLabel(CannotUndoStatusBodyKey);

        public virtual string QuantityAbbreviation => GetLabel(QuantityAbbreviationKey);

        public virtual string TakeDefault => GetLabel(TakeDefaultKey);

        public virtual string UndoRequiredTitle => GetLabel(UndoRequiredTitleKey);
        public virtual string UndoRequiredBody => GetLabel(UndoRequiredBodyKey);

        public virtual string Create => GetLabel(CreateKey);

        public virtual string MobileNoteDetails => GetLabel(MobileNoteDetailsKey);

        /// <summary>
        /// These payment detail labels name the fields of a payment record as the user sees them.
        /// Each reads its own key.
        /// </summary>
        public virtual string TotalPaid => GetLabel(TotalPaidKey);
        public virtual string DateProcessed => GetLabel(DateProcessedKey);
        public virtual string PayStatus => GetLabel(PayStatusKey);
        public virtual string AccountType => GetLabel(AccountTypeKey);
        public virtual string CheckNumber => GetLabel(CheckNumberKey);
        public virtual string Last4AcctNumber => GetLabel(Last4AcctNumberKey);
        public virtual string ConfirmationNumber => GetLabel(ConfirmationNumberKey);
        public virtual string Payee => GetLabel(PayeeKey);
        public virtual string AmountPaid => GetLabel(AmountPaidKey);

        public virtual string SegmentTasks => GetLabel(SegmentTasksKey);

        #region  New key implementation
        /// <summary>
        /// The key property is built in place. nameof yields the property's own name as a string at
        /// compile time, so renaming the property changes the name passed to GetKey along with it.
        /// The second argument is the English sentence paired with that name. Being
        /// expression-bodied, GetKey runs on every read of the key.
        /// </summary>
        public virtual string MobileUnableToAddOrderNoteKey => GetKey(nameof(MobileUnableToAddOrderNoteKey), "Currently unable to add a new order note.");
        /// <summary>
        /// Reads the key property just above, so each read runs GetKey and then GetLabel, in that
        /// order.
        /// </summary>
        public virtual string MobileUnableToAddOrderNote => GetLabel(MobileUnableToAddOrderNoteKey);

        /// <summary>
        /// This pair follows the same key-then-label pattern as the note message above, using its
        /// own name and sentence.
        /// </summary>
        public virtual string MobileNoNoteTypeToAddOrderNoteKey => GetKey(nameof(MobileNoNoteTypeToAddOrderNoteKey), "No NoteType is available to add a new order note.");
        public virtual string MobileNoNoteTypeToAddOrderNote => GetLabel(MobileNoNoteTypeToAddOrderNoteKey);

        /// <summary>
        /// The label is declared before its key. Declaration order has no effect here, because the
        /// key property is only evaluated when this label is read.
        /// </summary>
        public virtual string NegativePriceIsNotAllowed => GetLabel(NegativePriceIsNotAllowedKey);
        public virtual string NegativePriceIsNotAllowedKey => GetKey(nameof(NegativePriceIsNotAllowedKey), "Negative prices are not allowed.");

        public virtual string NegativeQuantityIsNotAllowed => GetLabel(NegativeQuantityIsNotAllowedKey);
        public virtual string NegativeQuantityIsNotAllowedKey => GetKey(nameof(NegativeQuantityIsNotAllowedKey), "Negative quantities are not allowed.");

         /// <summary>
         /// This general message has its own key and sentence, separate from the price and quantity
         /// messages above. Callers choose the specific or the general wording themselves.
         /// </summary>
         public virtual string NegativeValuesNotAllowed => GetLabel(NegativeValuesNotAllowedKey);
        public virtual string NegativeValuesNotAllowedKey => GetKey(nameof(NegativeValuesNotAllowedKey), "Negative values are not allowed.");

        /// <summary>
        /// Unlike the three pairs above, the labels from here to the end of the region read key
        /// members that have no GetKey line beside them.
        /// </summary>
        public virtual string RepairItemPickerDisplayItemsErrorMessage => GetLabel(RepairItemPickerDisplayItemsErrorMessageKey);

        public virtual string LowQuantity => GetLabel(LowQuantityKey);

        public virtual string SerialNumberRemovalNeededForQuantity => GetLabel(SerialNumberRemovalNeededForQuantityKey);

        /// <summary>
        /// The option name and its explanation are separate labels, read as a pair on a settings
        /// screen.
        /// </summary>
        public virtual string UseNewAuthenticationProcess => GetLabel(UseNewAuthenticationProcessKey);
        public virtual string UseNewAuthenticationProcessDetails => GetLabel(UseNewAuthenticationProcessDetailsKey);

        /// <summary>
        /// Company selection and switching labels, including two distinct messages: one for having
        /// no companies at all and one for having no others. Callers pick between them by how many
        /// companies the user has.
        /// </summary>
        public virtual string SelectCompany => GetLabel(SelectCompanyKey);
        public virtual string SwitchCompany => GetLabel(SwitchCompanyKey);
        public virtual string SwitchCompanyWarning => GetLabel(SwitchCompanyWarningKey);
        public virtual string LastLoggedIn => GetLabel(LastLoggedInKey);
        public virtual string UnableToFindCompaniesInternetError => GetLabel(UnableToFindCompaniesInternetErrorKey);
        public virtual string NoCompaniesAssociatedToUser => GetLabel(NoCompaniesAssociatedToUserKey);
        public virtual string NoOtherCompaniesAssociatedToUser => GetLabel(NoOtherCompaniesAssociatedToUserKey);

        #endregion
    }
}
