/*
 * Gives the mobile app its user-facing text through three kinds of read-only properties. Each
 * property ending in Key calls GetKey with its own name, taken through nameof, and an English
 * default text. Each matching label property passes that key property's result to GetLabel, so
 * reading a label always runs the key lookup first. A third group returns fixed literals with no
 * lookup at all, such as layout, page and section names, rounding codes and order-type codes.
 * Nothing is stored here, so every getter runs again on every read. Most members are virtual, so a
 * subclass can replace a single key or label on its own.
 */
using Pelravel.Localization.Interfaces;

namespace Common.Helpers
{
    public partial class LocalizedLabelRepository : Services.ILLR, IViewModelLocalization, ICommonLocalization, IMediaLocalization, IDoubleCellLocalization, IViewLocalization, IOSSettingsLocalization
    {
        /// <summary>
        /// The key property is evaluated first, and whatever GetKey returns becomes the argument to
        /// GetLabel. A subclass that overrides VendorSelectionKey therefore also changes what
        /// VendorSelection resolves to.
        /// </summary>
        public virtual string VendorSelection { get { return GetLabel(VendorSelectionKey); } }

        /// <summary>
        /// nameof turns the property's own identifier into the first argument, so GetKey receives
        /// exactly "SegmentTasksKey" with "Segment Tasks" as the default text. Renaming the
        /// property changes that identifier as well, even though no string literal is edited.
        /// </summary>
        public virtual string SegmentTasksKey { get { return GetKey(nameof(SegmentTasksKey), "Segment Tasks"); } }
        /// <summary>
        /// The singular and plural are two separate entries with their own identifiers. The plural
        /// is not built by appending a letter to the singular, so each can be worded independently.
        /// </summary>
        public virtual string ResourceKey { get { return GetKey(nameof(ResourceKey), "Resource"); } }
        public virtual string ResourcesKey { get { return GetKey(nameof(ResourcesKey), "Resources"); } }
        /// <summary>
        /// The Mobile prefix is part of the identifier passed to GetKey, so "MobileAddResourcesKey"
        /// is a distinct entry from any unprefixed key with similar wording.
        /// </summary>
        public virtual string MobileAddResourcesKey { get { return GetKey(nameof(MobileAddResourcesKey), "Add Resources"); } }
        public virtual string NoticeKey { get { return GetKey(nameof(NoticeKey), "Notice"); } }
        /// <summary>
        /// The lowercase default with the "(s)" suffix covers one or many appointments in a single
        /// entry. No count-based choice between singular and plural wording is made here.
        /// </summary>
        public virtual string MobileAppointmentsLowerCaseKey { get { return GetKey(nameof(MobileAppointmentsLowerCaseKey), "appointment(s)"); } }
        public virtual string MobileCannotDeleteInspectionKey { get { return GetKey(nameof(MobileCannotDeleteInspectionKey), "Cannot delete completed inspection from mobile"); } }
        /// <summary>
        /// The default ends in a colon and contains no placeholder, unlike
        /// IncompleteInspectionsWarningKey two lines down. Any list of questions must therefore be
        /// attached outside this text.
        /// </summary>
        public virtual string MobileUnansweredInspectionQuestionsErrorKey { get { return GetKey(nameof(MobileUnansweredInspectionQuestionsErrorKey), "The following questions must be answered before completing the inspection:"); } }
        public virtual string MobileCannotCompleteInspectionErrorKey { get { return GetKey(nameof(MobileCannotCompleteInspectionErrorKey), "Could not complete inspection."); } }
        /// <summary>
        /// The default holds one composite-format item and escaped line breaks. Formatted with
        /// "Safety Check", it yields "...completed:", then "Safety Check" on its own line, a blank
        /// line, and the question. A replacement text that refers to {1} would throw under
        /// string.Format when given only one argument.
        /// </summary>
        public virtual string IncompleteInspectionsWarningKey {get {return GetKey(nameof(IncompleteInspectionsWarningKey), "The following inspection(s) still need to be completed:\n{0}\n\nDo you still want to continue with completing this appointment?");}}
        /// <summary>
        /// The identifier sent to GetKey is "ShipToPhoneKey", while the visible default reads "Site
        /// Telephone". Only the first argument comes from the name, so the wording can change
        /// without touching the identifier.
        /// </summary>
        public virtual string ShipToPhoneKey { get { return GetKey(nameof(ShipToPhoneKey), "Site Telephone"); } }
        public virtual string ShipToExtensionKey { get { return GetKey(nameof(ShipToExtensionKey), "Site Extension"); } }
        public virtual string SiteNotesKey { get { return GetKey(nameof(SiteNotesKey), "Site Notes"); } }
        public virtual string LinkOrderToAppointmentTitleKey { get { return GetKey(nameof(LinkOrderToAppointmentTitleKey), "Link to Order?"); } }
        public virtual string LinkOrderToAppointmentBodyKey { get { return GetKey(nameof(LinkOrderToAppointmentBodyKey), "Do you want to link this appointment to an existing order?"); } }
        /// <summary>
        /// DoYouWantToCompleteAppointment further down reads this key through GetLabel. Together
        /// they form one confirmation prompt, split across two getters.
        /// </summary>
        public virtual string DoYouWantToCompleteAppointmentKey { get { return GetKey(nameof(DoYouWantToCompleteAppointmentKey), "Are you sure you want to complete this appointment?"); } }
        public virtual string DoYouWantToHideAppointmentKey { get { return GetKey(nameof(DoYouWantToHideAppointmentKey), "Are you sure you want to hide this appointment?"); } }
        /// <summary>
        /// The default "Review Open Item(s)" is unrelated in wording to the identifier. The
        /// MobileAppointmentWrapUp label getter further down resolves it.
        /// </summary>
        public virtual string MobileAppointmentWrapUpKey { get { return GetKey(nameof(MobileAppointmentWrapUpKey), "Review Open Item(s)"); } }

        /// <summary>
        /// Here the label getter sits directly above its key, the reverse of the checklist region
        /// below. Declaration order does not matter, because each property is evaluated only when
        /// read. Reading this label calls GetKey("MobileRequiredOrderSignaturesSectionTitleKey",
        /// "Required Order Signatures") and then GetLabel on that result.
        /// </summary>
        public virtual string MobileRequiredOrderSignaturesSectionTitle { get { return GetLabel(MobileRequiredOrderSignaturesSectionTitleKey); } }
        public virtual string MobileRequiredOrderSignaturesSectionTitleKey { get { return GetKey(nameof(MobileRequiredOrderSignaturesSectionTitleKey), "Required Order Signatures"); } }
        public virtual string MobileRequiredAppointmentSignaturesSectionTitle { get { return GetLabel(MobileRequiredAppointmentSignaturesSectionTitleKey); } }
        public virtual string MobileRequiredAppointmentSignaturesSectionTitleKey { get { return GetKey(nameof(MobileRequiredAppointmentSignaturesSectionTitleKey), "Required Appointment Signatures"); } }
        /// <summary>
        /// The title and body for the deleted-appointment message are two separate pairs. Each can
        /// be read on its own, and neither getter depends on the other.
        /// </summary>
        public virtual string MobileAppointmentDeletedTitle { get { return GetLabel(MobileAppointmentDeletedTitleKey); } }
        public virtual string MobileAppointmentDeletedTitleKey { get { return GetKey(nameof(MobileAppointmentDeletedTitleKey), "Appointment Deleted"); } }
        public virtual string MobileAppointmentDeletedBody { get { return GetLabel(MobileAppointmentDeletedBodyKey); } }
        public virtual string MobileAppointmentDeletedBodyKey { get { return GetKey(nameof(MobileAppointmentDeletedBodyKey), "This Appointment has been deleted by another user. Add a new Appointment to the Order to continue work."); } }
        /// <summary>
        /// The label adds nothing of its own. Both the identifier and the long default wording come
        /// from the key getter on the next line.
        /// </summary>
        public virtual string MobileTTChangeAssignedTechBody { get { return GetLabel(MobileTTChangeAssignedTechBodyKey); } }
        public virtual string MobileTTChangeAssignedTechBodyKey { get { return GetKey(nameof(MobileTTChangeAssignedTechBodyKey), "If you change the Assigned Tech on this Appointment to yourself, Tech Tracker functionality will begin running in the background and you won't be able to change the Assigned Tech while the Appointment is still En Route. Would you like to make this change?"); } }
        public virtual string AppointmentNotes { get { return GetLabel(AppointmentNotesKey); } }
        public virtual string AppointmentNotesKey { get { return GetKey(nameof(AppointmentNotesKey), "Appointment Notes"); } }
        /// <summary>
        /// The map-settings entries are keys only. None of them is read through GetLabel in this
        /// class body, so callers receive whatever GetKey returns for them.
        /// </summary>
        public virtual string MapSettingsNoOptionsAvailableKey { get { return GetKey(nameof(MapSettingsNoOptionsAvailableKey), "No options available"); } }
        public virtual string MapSettingsOptionsKey { get { return GetKey(nameof(MapSettingsOptionsKey), "Options"); } }
        public virtual string MapSettingsNextButtonBehaviorKey { get { return GetKey(nameof(MapSettingsNextButtonBehaviorKey), "Next button behavior"); } }
        public virtual string MapSettingsOtherOptionsKey { get { return GetKey(nameof(MapSettingsOtherOptionsKey), "Other Options"); } }
        public virtual string MobileMapSettingsKey { get { return GetKey(nameof(MobileMapSettingsKey), "Map Settings"); } }
        public virtual string MapSettingsOtherTechsKey { get { return GetKey(nameof(MapSettingsOtherTechsKey), "Other Techs"); } }
        public virtual string MapSettingsBreadcrumbKey { get { return GetKey(nameof(MapSettingsBreadcrumbKey), "Show breadcrumb trail"); } }
        /// <summary>
        /// The default contains a single format item. Formatting it with 8 yields "Amount Of Hours
        /// To Display - 8", so whatever fills it is expected to pass exactly one argument.
        /// </summary>
        public virtual string MapSettingsHoursToDisplayKey { get { return GetKey(nameof(MapSettingsHoursToDisplayKey), "Amount Of Hours To Display - {0}"); } }
        public virtual string MapSettingsDisplayNextAppointmentKey { get { return GetKey(nameof(MapSettingsDisplayNextAppointmentKey), "Display the next appointment to be completed"); } }
        public virtual string MapSettingsCycleThroughAppointmentsKey { get { return GetKey(nameof(MapSettingsCycleThroughAppointmentsKey), "Cycle through appointments that are assigned"); } }
        /// <summary>
        /// Common words such as "Completed" and "Started" appear here under MapSettings-prefixed
        /// identifiers. That makes them separate entries from any other key that carries the same
        /// words.
        /// </summary>
        public virtual string MapSettingsCompletedKey { get { return GetKey(nameof(MapSettingsCompletedKey), "Completed"); } }
        public virtual string MapSettingsCompletedSignaturesKey { get { return GetKey(nameof(MapSettingsCompletedSignaturesKey), "Completed Signatures"); } }
        public virtual string MapSettingsStartedKey { get { return GetKey(nameof(MapSettingsStartedKey), "Started"); } }
        public virtual string MapSettingsStoppedKey { get { return GetKey(nameof(MapSettingsStoppedKey), "Stopped"); } }
        /// <summary>
        /// The identifier is passed exactly as spelled, "MapSettingStatusChangesKey". It differs
        /// from its neighbours' "MapSettings" prefix, and that difference carries through nameof
        /// into GetKey.
        /// </summary>
        public virtual string MapSettingStatusChangesKey { get { return GetKey(nameof(MapSettingStatusChangesKey), "Status Changes"); } }
        public virtual string MapSettingsUnscheduledKey { get { return GetKey(nameof(MapSettingsUnscheduledKey), "Unscheduled"); } }
        public virtual string MapSettingsUnfinishedKey { get { return GetKey(nameof(MapSettingsUnfinishedKey), "Unfinished"); } }
        /// <summary>
        /// "Tomorrow" and "Today" are two separate entries. The order they appear in the class has
        /// no effect on how they are resolved.
        /// </summary>
        public virtual string MapSettingsTomorrowKey { get { return GetKey(nameof(MapSettingsTomorrowKey), "Tomorrow"); } }
        public virtual string MapSettingsTodayKey { get { return GetKey(nameof(MapSettingsTodayKey), "Today"); } }
        /// <summary>
        /// Street, Satellite and Hybrid are three independent keys. Each resolves through the same
        /// GetKey call shape with its own name and default.
        /// </summary>
        public virtual string MapSettingsStreetKey { get { return GetKey(nameof(MapSettingsStreetKey), "Street"); } }
        public virtual string MapSettingsSatelliteKey { get { return GetKey(nameof(MapSettingsSatelliteKey), "Satellite"); } }
        public virtual string MapSettingsHybridKey { get { return GetKey(nameof(MapSettingsHybridKey), "Hybrid"); } }

        #region FieldVisibilitySecurity strings

        /// <summary>
        /// The field-visibility keys stay virtual like the others. The non-virtual labels below
        /// depend on them for their text.
        /// </summary>
        public virtual string EntityTypeFVSKey { get { return GetKey(nameof(EntityTypeFVSKey), "Entity Type"); } }
        public virtual string FieldNameFVSKey { get { return GetKey(nameof(FieldNameFVSKey), "Field Name"); } }
        public virtual string PlatformFVSKey { get { return GetKey(nameof(PlatformFVSKey), "Platform"); } }
        public virtual string MobileSortOrderFVSKey { get { return GetKey(nameof(MobileSortOrderFVSKey), "Mobile Sort Order"); } }
        public virtual string ShowOnMobileFVSKey { get { return GetKey(nameof(ShowOnMobileFVSKey), "Show On Mobile"); } }
        /// <summary>
        /// nameof passes "RequirvedFVSKey" exactly as the property is spelled, with "Required" as
        /// the default. Correcting the spelling would change the identifier sent to GetKey.
        /// </summary>
        public virtual string RequirvedFVSKey { get { return GetKey(nameof(RequirvedFVSKey), "Required"); } }
        public virtual string EditableOnMobileFVSKey { get { return GetKey(nameof(EditableOnMobileFVSKey), "Editable On Mobile"); } }
        public virtual string ScreenNameFVSKey { get { return GetKey(nameof(ScreenNameFVSKey), "Screen Name"); } }

        /// <summary>
        /// These labels are public but not virtual, so a subclass cannot replace them directly.
        /// They still read the virtual key properties above, so overriding EntityTypeFVSKey, for
        /// example, changes what EntityTypeFVS returns.
        /// </summary>
        public string EntityTypeFVS { get { return GetLabel(EntityTypeFVSKey); } }
        public string FieldNameFVS { get { return GetLabel(FieldNameFVSKey); } }
        public string PlatformFVS { get { return GetLabel(PlatformFVSKey); } }
        public string MobileSortOrderFVS { get { return GetLabel(MobileSortOrderFVSKey); } }
        public string ShowOnMobileFVS { get { return GetLabel(ShowOnMobileFVSKey); } }
        public string RequirvedFVS { get { return GetLabel(RequirvedFVSKey); } }
        public string EditableOnMobileFVS { get { return GetLabel(EditableOnMobileFVSKey); } }
        public string ScreenNameFVS { get { return GetLabel(ScreenNameFVSKey); } }

        #endregion

        /// <summary>
        /// SiteDetailsKey is a lone key in this class body. No label getter here reads it.
        /// </summary>
        public virtual string SiteDetailsKey { get { return GetKey(nameof(SiteDetailsKey), "Site Details"); } }
        
        #region Checklist Strings
        public virtual string ChecklistKey { get { return GetKey(nameof(ChecklistKey), "Checklist"); } }
        public virtual string ChecklistsKey { get { return GetKey(nameof(ChecklistsKey), "Checklists"); } }
        public virtual string IncompleteChecklistsHeaderKey { get { return GetKey(nameof(IncompleteChecklistsHeaderKey), "Incomplete Checklists"); } }
        /// <summary>
        /// The default starts with three spaces and contains a line break, putting "Open" and
        /// "Checklist" on two lines. The spaces pad the shorter first line.
        /// </summary>
        public virtual string OpenChecklistKey { get { return GetKey(nameof(OpenChecklistKey), "   Open\nChecklist"); } }
        /// <summary>
        /// This entry carries the same words on one line under its own identifier. Callers pick the
        /// layout by choosing which property to read, not by any switch here.
        /// </summary>
        public virtual string OpenChecklistSingleLineKey { get { return GetKey(nameof(OpenChecklistSingleLineKey), "Open Checklist"); } }
        /// <summary>
        /// In this region the label getters follow their keys. Each still goes through GetLabel on
        /// the key's result, the same way as the pairs declared label-first above.
        /// </summary>
        public virtual string Checklist { get { return GetLabel(ChecklistKey); } }
        public virtual string Checklists { get { return GetLabel(ChecklistsKey); } }
        public virtual string IncompleteChecklistsHeader { get { return GetLabel(IncompleteChecklistsHeaderKey); } }
        public virtual string OpenChecklist { get { return GetLabel(OpenChecklistKey); } }
        public virtual string OpenChecklistSingleLine { get { return GetLabel(OpenChecklistSingleLineKey); } }        
        #endregion

        /// <summary>
        /// The two sync warnings share all of their wording except the action they guard. They are
        /// kept as separate entries, so each can be changed alone.
        /// </summary>
        public virtual string WaitForSyncBeforeCompanySwitchWarningKey { get { return GetKey(nameof(WaitForSyncBeforeCompanySwitchWarningKey), "Please wait for the sync to complete before switching companies to avoid data corruption."); } }
        public virtual string WaitForSyncBeforeLogoutWarningKey { get { return GetKey(nameof(WaitForSyncBeforeLogoutWarningKey), "Please wait for the sync to complete before logging out to avoid data corruption."); } }

        /// <summary>
        /// Title and body for the same wrap-up condition are separate keys. The
        /// MobileWrapUpRequiredTitle and MobileWrapUpRequired getters further down resolve them.
        /// </summary>
        public virtual string MobileWrapUpRequiredTitleKey { get { return GetKey(nameof(MobileWrapUpRequiredTitleKey), "Section Required"); } }

        public virtual string MobileWrapUpRequiredKey { get { return GetKey(nameof(MobileWrapUpRequiredKey), "All of the item(s) in this section must be taken care of in order to be able to change the appointment status."); } }

        public virtual string MobileChangeStatusKey { get { return GetKey(nameof(MobileChangeStatusKey), "Change Status"); } }

        /// <summary>
        /// The missing-location title and body are another key pair. Their label getters are not
        /// part of this class body, so callers read the keys directly.
        /// </summary>
        public virtual string MobileMissingOrderLocationTitleKey { get { return GetKey(nameof(MobileMissingOrderLocationTitleKey), "Missing Order Location"); } }

        public virtual string MobileMissingOrderLocationKey { get { return GetKey(nameof(MobileMissingOrderLocationKey), "The current order does not have a latitude/longitude set."); } }

        /// <summary>
        /// This key and MobileFailedToOpenMapUrlTitleKey share the default "Failed To Open" but
        /// pass different identifiers to GetKey. The two titles can therefore diverge without
        /// affecting each other.
        /// </summary>
        public virtual string MobileFailedToNavigatorTitleKey { get { return GetKey(nameof(MobileFailedToNavigatorTitleKey), "Failed To Open"); } }

        public virtual string MobileFailedToNavigatorKey { get { return GetKey(nameof(MobileFailedToNavigatorKey), "The application was unable to open the coordinates you selected. Please ensure you have a compatible navigation application installed."); } }

        public virtual string MobileFailedToOpenMapUrlTitleKey { get { return GetKey(nameof(MobileFailedToOpenMapUrlTitleKey), "Failed To Open"); } }

        public virtual string MobileFailedToOpenMapUrlKey { get { return GetKey(nameof(MobileFailedToOpenMapUrlKey), "The application was unable to open the map link you selected. Please ensure you have a compatible mapping application installed."); } }
        
        /// <summary>
        /// The product-name entry goes through GetKey like any other text rather than being a fixed
        /// literal. Its wording is resolved the same way as ordinary labels.
        /// </summary>
        public virtual string MobileProductNameKey { get { return GetKey(nameof(MobileProductNameKey), "Service Pro"); } }

        public virtual string MobileLatitudeAndLongitudeKey { get { return GetKey(nameof(MobileLatitudeAndLongitudeKey), "Latitude and Longitude"); } }
         
        public virtual string MobileLogLaborToKey { get { return GetKey(nameof(MobileLogLaborToKey), "Log Labor to:"); } }
        
        #region Login
        /// <summary>
        /// The login entries are plain keys. The update notice, hints and about text are each
        /// resolved through their own nameof identifier.
        /// </summary>
        public virtual string NewVersionAvailableKey { get { return GetKey(nameof(NewVersionAvailableKey), "New App Update Available!"); } }
        /// <summary>
        /// Both URL-hint keys carry a web address as their default instead of ordinary wording.
        /// They still pass through GetKey, so the hint shown can differ from this default.
        /// </summary>
        public virtual string PulseMobileUrlHintKey { get { return GetKey(nameof(PulseMobileUrlHintKey), "https://service-portal.example"); } }
        public virtual string PulseMobileAltUrlHintKey { get { return GetKey(nameof(PulseMobileAltUrlHintKey), "https://service-portal-alt.example"); } }
        public virtual string PulseAboutKey { get { return GetKey(nameof(PulseAboutKey), "About PULSE Service"); } }
        public virtual string PulseMobileHelpKey { get { return GetKey(nameof(PulseMobileHelpKey), "Log in to access PULSE Service"); } }
        #endregion
        
        #region Onboarding Response Layouts

        /// <summary>
        /// Each layout name is a literal equal to its own property name and never passes through
        /// GetKey or GetLabel, so it is the same in every language. The getters stay virtual, so a
        /// subclass override changes the value every caller receives.
        /// </summary>
        public virtual string AppointmentEntry { get { return "AppointmentEntry"; } }
        public virtual string InspectionEntry { get { return "InspectionEntry"; } }
        public virtual string InventoryEntry { get { return "InventoryEntry"; } }
        public virtual string TaskEntry { get { return "TaskEntry"; } }
        public virtual string ResourceEntry { get { return "ResourceEntry"; } }
        public virtual string SegmentTaskEntry { get { return "SegmentTaskEntry"; } }
        public virtual string LaborEntry { get { return "LaborEntry"; } }
        public virtual string PurchaseOrderEntry { get { return "PurchaseOrderEntry"; } }
        public virtual string PurchaseOrderItemEntry { get { return "PurchaseOrderItemEntry"; } }

        
        /// <summary>
        /// The page names follow the same fixed-literal rule as the entry layouts above. Nothing is
        /// looked up.
        /// </summary>
        public virtual string OrderSegmentPage { get { return "OrderSegmentPage"; } }
        public virtual string EquipmentPage { get { return "EquipmentPage"; } }
        public virtual string RepairItemPage { get { return "RepairItemPage"; } }
        public virtual string SummaryPage { get { return "SummaryPage"; } }
        public virtual string EquipmentTransferLookupPage { get { return "EquipmentTransferLookupPage"; } }


        /// <summary>
        /// The section names are also fixed literals. Each one matches its property name character
        /// for character.
        /// </summary>
        public virtual string AppointmentSection { get { return "AppointmentSection"; } }
        public virtual string OrderSection { get { return "OrderSection"; } }
        public virtual string CallSection { get { return "CallSection"; } }
        public virtual string OrderSegmentSection { get { return "OrderSegmentSection"; } }
        public virtual string InspectionSection { get { return "InspectionSection"; } }
        public virtual string LaborSection { get { return "LaborSection"; } }
        public virtual string InventorySection { get { return "InventorySection"; } }
        public virtual string TaskSection { get { return "TaskSection"; } }
        public virtual string ServiceTechSection { get { return "ServiceTechSection"; } }
        public virtual string MeterSection { get { return "MeterSection"; } }
        public virtual string ResourceSection { get { return "ResourceSection"; } }

        #endregion

        /// <summary>
        /// The roles-and-rights and permission-denied labels are label getters only. Each one reads
        /// its key property and hands the result to GetLabel.
        /// </summary>
        public virtual string RolesRightsConfigTitle { get { return GetLabel(RolesRightsConfigTitleKey); } }
        public virtual string RolesRightsConfigSubtitle { get { return GetLabel(RolesRightsConfigSubtitleKey); } }
        public virtual string RolesRightsViewTitle { get { return GetLabel(RolesRightsViewTitleKey); } }
        public virtual string RolesRightsViewSubtitle { get { return GetLabel(RolesRightsViewSubtitleKey); } }
        public virtual string PermissionDeniedTitle { get { return GetLabel(PermissionDeniedTitleKey); } }
        public virtual string PermissionDeniedBody { get { return GetLabel(PermissionDeniedBodyKey); } }


        /// <summary>
        /// The installation and serial-number labels resolve through their keys the same way as
        /// every other label getter here.
        /// </summary>
        public virtual string InstalledCompleted { get { return GetLabel(InstalledCompletedKey); } }
        public virtual string InstalledSerialNumber { get { return GetLabel(InstalledSerialNumberKey); } }
        public virtual string SerialNumbers { get { return GetLabel(SerialNumbersKey); } }

        /// <summary>
        /// The appointment progress messages for transitioning, saving, syncing and starting or
        /// stopping the punch clock are each a separate label and key pair. They are read
        /// independently of one another.
        /// </summary>
        public virtual string MobileAppointmentTransitioning { get { return GetLabel(MobileAppointmentTransitioningKey); } }
        public virtual string MobileAppointmentSaving { get { return GetLabel(MobileAppointmentSavingKey); } }
        public virtual string MobileAppointmentSyncing { get { return GetLabel(MobileAppointmentSyncingKey); } }
         public virtual string MobileAppointmentStartPunchClock { get { return GetLabel(MobileAppointmentStartPunchClockKey); } }
         public virtual string MobileAppointmentStopPunchClock { get { return GetLabel(MobileAppointmentStopPunchClockKey); } }


        /// <summary>
        /// The capture-empty, confirmation and repair-item labels each resolve their own key
        /// through GetLabel on every read.
        /// </summary>
        public virtual string NoImageCaptured { get { return GetLabel(NoImageCapturedKey); } }
        public virtual string NoSignatureCaptured { get { return GetLabel(NoSignatureCapturedKey); } }
        public virtual string AreYouSureYouWantToMake { get { return GetLabel(AreYouSureYouWantToMakeKey); } }
        public virtual string PleaseConfirm { get { return GetLabel(PleaseConfirmKey); } }
        public virtual string MakeRepairItem { get { return GetLabel(MakeRepairItemKey); } }
        public virtual string SelectedRepairItem { get { return GetLabel(SelectedRepairItemKey); } }
        public virtual string NotSet { get { return GetLabel(WarrantyDateNotSetKey); } }


        public virtual string UnableToSyncInspection { get { return GetLabel(UnableToSyncInspectionKey); } }
        /// <summary>
        /// The sync-running messages come in title and message pairs for two separate cases. Each
        /// of the four reads its own key.
        /// </summary>
        public virtual string MobileSyncRunningPtrTitle { get { return GetLabel(MobileSyncRunningPtrTitleKey); } }
        public virtual string MobileSyncRunningPtrMessage { get { return GetLabel(MobileSyncRunningPtrMessageKey); } }
        public virtual string MobileSyncRunningPaymentTitle { get { return GetLabel(MobileSyncRunningPaymentTitleKey); } }
        public virtual string MobileSyncRunningPaymentMessage { get { return GetLabel(MobileSyncRunningPaymentMessageKey); } }
        public virtual string MobileImportantUpdate { get { return GetLabel(MobileImportantUpdateKey); } }



        /// <summary>
        /// RequestTimeout and the two appointment prompts resolve keys through GetLabel. The
        /// prompts' keys and defaults appear near the top of the class.
        /// </summary>
        public virtual string RequestTimeout { get { return GetLabel(RequestTimeoutKey); } }
        public virtual string DoYouWantToCompleteAppointment { get { return GetLabel(DoYouWantToCompleteAppointmentKey); } }
        public virtual string DoYouWantToHideAppointment { get { return GetLabel(DoYouWantToHideAppointmentKey); } }

        /// <summary>
        /// This getter reads MobileAppointmentWrapUpKey, whose default is "Review Open Item(s)".
        /// </summary>
        public virtual string MobileAppointmentWrapUp { get { return GetLabel(MobileAppointmentWrapUpKey); } }
        
        /// <summary>
        /// The block-bodied getters from here on behave exactly like the one-line ones. The extra
        /// braces change nothing about how the label is resolved.
        /// </summary>
        public virtual string MobileWrapUpRequiredTitle
        {
            get
            {
                return GetLabel(MobileWrapUpRequiredTitleKey);
            }
        }

        public virtual string MobileWrapUpRequired
        {
            get
            {
                return GetLabel(MobileWrapUpRequiredKey);
            }
        }

        public virtual string MobileChangeStatus
        {
            get
            {
                return GetLabel(MobileChangeStatusKey);
            }
        }

        /// <summary>
        /// ContactHomeOffice, MobileInvalidURLMessage and the missing-data labels each recompute
        /// their text on every access. No result is cached.
        /// </summary>
        public virtual string ContactHomeOffice
        {
            get
            {
                return GetLabel(ContactHomeOfficeKey);
            }
        }

        public virtual string MobileInvalidURLMessage
        {
            get
            {
                return GetLabel(MobileInvalidURLMessageKey);
            }
        }
        
        public virtual string MissingData
        {
            get
            {
                return GetLabel(MissingDataKey);
            }
        }

        public virtual string MissingDataDetails
        {
            get
            {
                return GetLabel(MissingDataDetailsKey);
            }

        }

        /// <summary>
        /// The rounding modes are uppercase literals returned as they are. Because they skip GetKey
        /// and GetLabel, they stay identical in every language, and any exact-case comparison
        /// against them sees these spellings.
        /// </summary>
        public virtual string PunchClockStandardRounding { get { return "STANDARD"; } }
        public virtual string PunchClockUpRounding { get { return "UP"; } }
        public virtual string PunchClockDownRounding { get { return "DOWN"; } }
        public virtual string BothUpperCase { get { return "BOTH"; } }
        /// <summary>
        /// "WO" is also the last two letters of "NWO". A caller that tests with Contains or
        /// EndsWith rather than equality would match both codes.
        /// </summary>
        public virtual string NonWorkOrderAcronym { get { return "NWO"; } }
        public virtual string WorkOrderAcronym { get { return "WO"; } }

        /// <summary>
        /// The link-order title and body read the key pair declared near the top of the class.
        /// Their defaults are a question and a yes-or-no prompt.
        /// </summary>
        public virtual string LinkOrderToAppointmentTitle
        {
            get
            {
                return GetLabel(LinkOrderToAppointmentTitleKey);
            }
        }

        public virtual string LinkOrderToAppointmentBody
        {
            get
            {
                return GetLabel(LinkOrderToAppointmentBodyKey);
            }
        }

        /// <summary>
        /// The start-time and end-time dialog labels come in title and body pairs. Each getter
        /// reads only its own key.
        /// </summary>
        public virtual string MobileStartTimeRequiredDialogTitle
        {
            get
            {
                return GetLabel(MobileStartTimeRequiredDialogTitleKey);
            }
        }

        public virtual string MobileStartTimeRequiredDialogBody
        {
            get
            {
                return GetLabel(MobileStartTimeRequiredDialogBodyKey);
            }
        }

        public virtual string MobileEndTimeConfirmationMessage
        {
            get
            {
                return GetLabel(MobileEndTimeConfirmationMessageKey);
            }
        }

        public virtual string StartTime
        {
            get
            {
                return GetLabel(StartTimeKey);
            }
        }

        public virtual string EndTime
        {
            get
            {
                return GetLabel(EndTimeKey);
            }
        }

        public virtual string MobileInvalidTimeEntry
        {
            get
            {
                return GetLabel(MobileInvalidTimeEntryKey);
            }
        }

        /// <summary>
        /// Two separate messages cover the same time conflict from each side: start later than end,
        /// and end earlier than start. Callers choose the one that matches which field was edited.
        /// </summary>
        public virtual string MobileStartTimeLaterThanEndTime
        {
            get
            {
                return GetLabel(MobileStartTimeLaterThanEndTimeKey);
            }
        }

        public virtual string MobileEndTimeEarlierThanStartTime
        {
            get
            {
                return GetLabel(MobileEndTimeEarlierThanStartTimeKey);

            }
        }

        public virtual string MobileEndTimeRequiredDialogTitle
        {
            get
            {
                return GetLabel(MobileEndTimeRequiredDialogTitleKey);
            }
        }

        public virtual string MobileEndTimeRequiredDialogBody
        {
            get
            {
                return GetLabel(MobileEndTimeRequiredDialogBodyKey);
            }
        }

        /// <summary>
        /// TotalTime resolves its key like the start and end time labels above it.
        /// </summary>
        public virtual string TotalTime
        {
            get
            {
                return GetLabel(TotalTimeKey);
            }
        }

        public virtual string MobileAddNote
        {
            get
            {
                return GetLabel(MobileAddNoteKey);
            }
        }

        /// <summary>
        /// This getter returns a single telephone symbol as a literal instead of looking anything
        /// up, so it is the same in every language. Because it is a non-ASCII character, the source
        /// file's encoding must keep it intact.
        /// </summary>
        public virtual string MobileOrderNotePhoneIcon
        {
            get
            {
                return "✆";
            }
        }

        /// <summary>
        /// The order-note messages, one for no note type and one for empty note contents, resolve
        /// through their own keys.
        /// </summary>
        public virtual string NoOrderNoteTypeFound
        {
            get
            {
                return GetLabel(NoOrderNoteTypeFoundKey);
            }
        }

        public virtual string EmptyOrderNoteContents
        {
            get
            {
                return GetLabel(EmptyOrderNoteContentsKey);

            }
        }

        /// <summary>
        /// The text, photo and sketch note labels are three independent lookups. Each one reads its
        /// own key.
        /// </summary>
        public virtual string MobileTextNote
        {
            get
            {
                return GetLabel(MobileTextNoteKey);
            }
        }

        public virtual string MobilePhotoNote
        {
            get
            {
                return GetLabel(MobilePhotoNoteKey);
            }
        }

        public virtual string MobileSketchNote
        {
            get
            {
                return GetLabel(MobileSketchNoteKey);
            }
        }

        /// <summary>
        /// MapType and Unscheduled are ordinary label getters. Unscheduled reads UnscheduledKey,
        /// not the map-settings key of similar wording.
        /// </summary>
        public virtual string MapType
        {
            get
            {
                return GetLabel(MapTypeKey);
            }
        }
        
        public virtual string Unscheduled
        {
            get
            {
                return GetLabel(UnscheduledKey);
            }
        }

        /// <summary>
        /// CreatedUser, Priority, Description and Comments follow the same single-call pattern: key
        /// first, then GetLabel.
        /// </summary>
        public virtual string CreatedUser
        {
            get
            {
                return GetLabel(CreatedUserKey);
            }
        }

        public virtual string Priority
        {
            get
            {
                return GetLabel(PriorityKey);
            }
        }

        public virtual string Description
        {
            get
            {
                return GetLabel(DescriptionKey);
            }
        }

        public virtual string Comments
        {
            get
            {
                return GetLabel(CommentsKey);
            }
        }

        /// <summary>
        /// The barcode-scanner and copy-phone-number messages resolve their keys on each read. The
        /// success and failure texts are separate entries.
        /// </summary>
        public virtual string MobileBarcodeScannerPageBottom
        {
            get
            {
                return GetLabel(MobileBarcodeScannerPageBottomKey);
            }
        }

        public virtual string MobileCopied
        {
            get
            {
                return GetLabel(MobileCopiedKey);
            }
        }

        public virtual string MobileCopiedPhoneNumber
        {
            get
            {
                return GetLabel(MobileCopiedPhoneNumberKey);
            }
        }

        public virtual string MobileUnableToCopyPhoneNumber
        {
            get
            {
                return GetLabel(MobileUnableToCopyPhoneNumberKey);
            }
        }

        /// <summary>
        /// Each flat-rate label names a different kind of work and reads its own key. None of them
        /// shares an entry with another.
        /// </summary>
        public virtual string MobileSegmentFlatRate
        {
            get
            {
                return GetLabel(MobileSegmentFlatRateKey);
            }
        }

        public virtual string MobileInventoryFlatRate
        {
            get
            {
                return GetLabel(MobileInventoryFlatRateKey);
            }
        }

        public virtual string MobileServiceTechFlatRate
        {
            get
            {
                return GetLabel(MobileServiceTechFlatRateKey);
            }
        }

        public virtual string MobileInspectionFlatRate
        {
            get
            {
                return GetLabel(MobileInspectionFlatRateKey);
            }
        }

        public virtual string MobileTaskFlatRate
        {
            get
            {
                return GetLabel(MobileTaskFlatRateKey);
            }
        }

        /// <summary>
        /// The new-data notice and its sync-time follow-up are two separate labels.
        /// </summary>
        public virtual string MobileNewData
        {
            get
            {
                return GetLabel(MobileNewDataKey);
            }
        }

        public virtual string MobileNewDataTimeToSync
        {
            get
            {
                return GetLabel(MobileNewDataTimeToSyncKey);
            }
        }

        /// <summary>
        /// The location messages cover the header, location disabled, not found and permission
        /// denied cases as distinct entries. They include a separate body for when permission is
        /// denied always, so callers can match the exact situation.
        /// </summary>
        public virtual string LocationHeader
        {
            get
            {
                return GetLabel(LocationHeaderKey);
            }
        }

        public virtual string LocationDisabledHeader
        {
            get
            {
                return GetLabel(LocationDisabledHeaderKey);
            }
        }

        public virtual string LocationDisabledWarning
        {
            get
            {
                return GetLabel(LocationDisabledWarningKey);
            }
        }

        public virtual string LocationDisabledBody
        {
            get
            {
                return GetLabel(LocationDisabledBodyKey);
            }
        }

        public virtual string LocationEnableOniOSMessage
        {
            get
            {
                return GetLabel(LocationEnableOniOSMessageKey);
            }
        }

        public virtual string LocationNotFoundHeader
        {
            get
            {
                return GetLabel(LocationNotFoundHeaderKey);
            }
        }

        public virtual string LocationNotFoundWarning
        {
            get
            {
                return GetLabel(LocationNotFoundWarningKey);
            }
        }

        public virtual string LocationPermissionDeniedTitle
        {
            get
            {
                return GetLabel(LocationPermissionDeniedTitleKey);
            }
        }

        public virtual string LocationPermissionDeniedBody
        {
            get
            {
                return GetLabel(LocationPermissionDeniedBodyKey);
            }
        }

        public virtual string LocationPermissionDeniedAlwaysBody
        {
            get
            {
                return GetLabel(LocationPermissionDeniedAlwaysBodyKey);
            }
        }

        public virtual string MobileTechTrackerOfflineMessageBody
        {
            get
            {
                return GetLabel(MobileTechTrackerOfflineMessageBodyKey);
            }
        }

        /// <summary>
        /// The geo-audit permission text is its own entry, apart from the general permission-denied
        /// body above.
        /// </summary>
        public virtual string GeoAuditLocationPermissionDeniedBody
        {
            get
            {
                return GetLabel(GeoAuditLocationPermissionDeniedBodyKey);
            }
        }

        /// <summary>
        /// The site-location and current-location choices, plus the prompt asking to assign an
        /// order location, each resolve their own key.
        /// </summary>
        public virtual string MobileUseSiteLocation
        {
            get
            {
                return GetLabel(MobileUseSiteLocationKey);
            }
        }

        public virtual string MobileUseCurrentLocation
        {
            get
            {
                return GetLabel(MobileUseCurrentLocationKey);
            }
        }

        public virtual string MobileAskAssignOrderLocation
        {
            get
            {
                return GetLabel(MobileAskAssignOrderLocationKey);
            }
        }

        /// <summary>
        /// The order-history, order-list and order-number labels are plain lookups with no shared
        /// state between them.
        /// </summary>
        public virtual string OrderHistory
        {
            get
            {
                return GetLabel(OrderHistoryKey);
            }
        }

        public virtual string MyOrders
        {
            get
            {
                return GetLabel(MyOrdersKey);
            }
        }

        public virtual string OrderNumber
        {
            get
            {
                return GetLabel(OrderNumberKey);
            }
        }

        /// <summary>
        /// Inspection and Inspections are separate singular and plural labels, matching the
        /// separate keys used for resources.
        /// </summary>
        public virtual string Inspection
        {
            get
            {
                return GetLabel(InspectionKey);
            }
        }

        public virtual string Inspections
        {
            get
            {
                return GetLabel(InspectionsKey);
            }
        }

        public virtual string Section
        {
            get
            {
                return GetLabel(SectionKey);
            }
        }

        public virtual string Page
        {
            get
            {
                return GetLabel(PageKey);
            }
        }

        /// <summary>
        /// Captured and the incomplete-inspection warning are read through GetLabel like the labels
        /// before them.
        /// </summary>
        public virtual string Captured
        {
            get
            {
                return GetLabel(CapturedKey);
            }
        }

        public virtual string MobileIncompleteInspectionWarning
        {
            get
            {
                return GetLabel(MobileIncompleteInspectionWarningKey);
            }
        }

        public virtual string MobileCannotCompleteInspectionUnansweredQuestions
        {
            get
            {
                return GetLabel(MobileCannotCompleteUnansweredQuestionsKey);
            }
        }

        public virtual string MobileUnansweredQuestionsString
        {
            get
            {
                return GetLabel(MobileUnansweredQuestionsStringKey);
            }
        }

        /// <summary>
        /// GoTo, Continue and Required are short action and status words. Each one still goes
        /// through the full key-then-label path on every read.
        /// </summary>
        public virtual string GoTo
        {
            get
            {
                return GetLabel(GoToKey);
            }
        }

        public virtual string Continue
        {
            get
            {
                return GetLabel(ContinueKey);
            }
        }

        public virtual string Required
        {
            get
            {
                return GetLabel(RequiredKey);
            }
        }


        /// <summary>
        /// The incomplete-inspections label and the collapse-all and expand-all section labels are
        /// independent getters.
        /// </summary>
        public virtual string MobileIncompleteInspections
        {
            get
            {
                return GetLabel(MobileIncompleteInspectionsKey);
            }
        }


        public virtual string MobileCollapseAllSections
        {
            get
            {
                return GetLabel(MobileCollapseAllSectionsKey);
            }
        }


        public virtual string MobileExpandAllSections
        {
            get
            {
                return GetLabel(MobileExpandAllSectionsKey);
            }
        }

        /// <summary>
        /// The running punch-clock label and its started-by-status variant are two separate
        /// entries, each resolved through its own key.
        /// </summary>
        public virtual string MobileRunningPunchClocks
        {
            get
            {
                return GetLabel(MobileRunningPunchClocksKey);
            }
        }

        public virtual string MobileRunningPunchClocksStartedByStatus
        {
            get
            {
                return GetLabel(MobileRunningPunchClocksStartedByStatusKey);
            }
        }

    }
}
