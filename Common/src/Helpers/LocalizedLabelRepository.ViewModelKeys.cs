/*
 * Supplies the app's display strings for view models, permission prompts, order, inspection and
 * purchase-order screens as read-only properties of the localization repository, which implements
 * seven localization interfaces including ILLR. Most properties pass a key name and an English
 * default text to GetKey, so what they return depends on GetKey and not on the literal alone. The
 * ILLR region then feeds the purchase-order key properties into GetLabel, giving a two-step chain
 * from key property to displayed label. A few properties return fixed literals and never reach
 * GetKey. No fields are declared here, and each read runs its getter again, so nothing is cached
 * by these members.
 */
using System;
using System.Threading.Tasks;
using Pelravel.Localization.Interfaces;
using Common.Services;
using Pelravel.Localization;

namespace Common.Helpers
{
    public partial class LocalizedLabelRepository : ILLR, IViewModelLocalization, ICommonLocalization, IMediaLocalization, IDoubleCellLocalization, IViewLocalization, IOSSettingsLocalization
    {
        #region ViewModelMessages
        virtual public string MobileCopyrightKey => GetKey("MobileCopyrightKey", "Copyright © ");

        /// <summary>
        /// Because these key properties are virtual, a derived repository can override one to
        /// change the key or default passed to GetKey without changing any caller.
        /// </summary>
        virtual public string MobileEuropeKey => GetKey("MobileEuropeKey", "Europe");

        virtual public string MobileUKKey => GetKey("MobileUKKey", "UK");

        virtual public string MobileSendErrorLogKey => GetKey("MobileSendErrorLogKey", "Send Error Log");

        /// <summary>
        /// The default is a complete sentence with no placeholder, so it is shown as is, with no
        /// formatting step.
        /// </summary>
        virtual public string MobileNotificationLoggedInKey => GetKey("MobileNotificationLoggedInKey", "You have successfully logged in!");

        virtual public string MobileNotificationToggleVisibilityKey => GetKey("MobileNotificationToggleVisibilityKey", "Ability to toggle the visibility of notifications for the various app events.");

        virtual public string MobileNotificationUpdateAppTitleKey => GetKey("MobileNotificationUpdateAppTitleKey", "Update App!");

        /// <summary>
        /// The default keeps two spaces between its sentences; they are part of the fallback text
        /// and are returned unchanged.
        /// </summary>
        virtual public string MobileNotificationUpdateAppDescriptionKey => GetKey("MobileNotificationUpdateAppDescriptionKey", "It looks like you haven't updated in a long time.  We regularly update the app to provide bugfixes and other updates.  Check the app store for updates regularly!");

        /// <summary>
        /// This and NotificationsKey in the Permissions region share the default "Notifications"
        /// but use different key names. The header and the permission name can therefore be
        /// translated independently; giving them one key would tie the two together.
        /// </summary>
        virtual public string NotificationsHeaderKey => GetKey("NotificationsHeaderKey", "Notifications");

        /// <summary>
        /// This and NotificationSettings have no "Key" suffix in their names, but they still go
        /// through GetKey like the suffixed members around them.
        /// </summary>
        virtual public string NotificationOptions => GetKey("NotificationOptions", "Notification Options");

        virtual public string NotificationSettings => GetKey("NotificationSettings", "Notification settings");

        virtual public string GeneralNotificationsKey => GetKey("GeneralNotificationsKey", "General Notifications");

        virtual public string SyncNotificationsKey => GetKey("SyncNotificationsKey", "Sync notifications");

        virtual public string StrongVibrateKey => GetKey("StrongVibrateKey", "Strong Vibrate");

        virtual public string MakeNoiseKey => GetKey("MakeNoiseKey", "Make Noise");

        virtual public string LightUpLEDIndicatorKey => GetKey("LightUpLEDIndicatorKey", "Light up LED indicator");

        virtual public string NewDataAvailableKey => GetKey("NewDataAvailableKey", "New Data Available");

        virtual public string DeleteDatabaseKey => GetKey("DeleteDatabaseKey", "Delete Database");

        virtual public string PunchClockStartStopKey => GetKey("PunchClockStartStopKey", "Punch Clock Start / Stop");

        virtual public string CompletedSyncKey => GetKey("CompletedSyncKey", "Completed Sync");

        virtual public string FailedSyncKey => GetKey("FailedSyncKey", "Failed Sync");

        virtual public string SyncReminderKey => GetKey("SyncReminderKey", "Sync Reminder");

        virtual public string SyncSkippedKey => GetKey("SyncSkippedKey", "Sync Skipped");

        /// <summary>
        /// The key name says "Settings", but the default text reports that language and region were
        /// loaded. A change to one should be checked against the other.
        /// </summary>
        virtual public string GlobalizationSettingsKey => GetKey("GlobalizationSettingsKey", "Language & Region Loaded");

        /// <summary>
        /// "(s)" covers singular and plural in one string, so no count argument is needed.
        /// </summary>
        virtual public string MobileNewAppointmentsOnDeviceKey => GetKey("MobileNewAppointmentsOnDeviceKey", "New Appointment(s) are available on your device");

        /// <summary>
        /// Unlike their neighbours, this property and the next four return literal text directly
        /// and skip GetKey. Whatever lookup GetKey performs never applies to them, and only an
        /// override in a derived class can change what they return.
        /// </summary>
        public virtual string LabelEditor => "Label Editor";

        public virtual string OptionsSettingsEditor => "Company Options and Settings Editor";

        public virtual string AppointmentStatusEditor => "Appointment Status Viewer";

        public virtual string MobileHiddenFieldsPage => "Hidden Fields";

        public virtual string MobileHiddenFieldsPageDescription => "Ability to see mobile fields hidden by Field Visibility Settings records and make them visible on mobile again.";

        /// <summary>
        /// This member and the others through SelectMediaKey are declared without virtual, so a
        /// derived repository cannot override them, unlike most of the class. {0} takes the items
        /// that could not be displayed: formatting with "A, B" gives a message ending "could not be
        /// displayed: A, B".
        /// </summary>
        public string RepairItemPickerDisplayItemsErrorMessageKey => GetKey("RepairItemPickerDisplayItemsErrorMessageKey", "The following Repair Item Picker Display Items could not be displayed: {0}");

        /// <summary>
        /// {0} takes the option name. The embedded "\n" puts the second sentence on its own line;
        /// formatting with "Theme" gives "The option Theme has been created!" followed by a line
        /// break.
        /// </summary>
        public string MobileOptionCreatedKey => GetKey("MobileOptionCreatedKey", "The option {0} has been created!\nThe app will now begin to use this.");

        /// <summary>
        /// Same shape as the created message: {0} is the option name, and a line break comes before
        /// the sentence about reverting to the default value.
        /// </summary>
        public string MobileOptionDeletedKey => GetKey("MobileOptionDeletedKey", "The option {0} has been deleted!\nThe app will revert to using the default value for this option unless you specify a new value.");

        /// <summary>
        /// The default ends with "\n" and has no placeholder, so text appended to it starts on its
        /// own line. It takes appended text, not a format argument.
        /// </summary>
        public string InstalledCompletedKey => GetKey("InstalledCompletedKey", "Install completed for:\n");

        public string InstalledSerialNumberKey => GetKey("InstalledSerialNumberKey", "Installed");
        /// <summary>
        /// This and the next three strings have no placeholders and are plain prompt and choice
        /// labels for picking media.
        /// </summary>
        public string UnableToAccessGalleryOrCameraKey => GetKey("UnableToAccessGalleryOrCameraKey", "Unable to access the gallery or the camera, please check your permissions.");
        public string CameraKey => GetKey("CameraKey", "Camera");
        public string GalleryKey => GetKey("GalleryKey", "Gallery");
        public string SelectMediaKey => GetKey("SelectMediaKey", "Please select a media option");

        /// <summary>
        /// From here the key properties are virtual again and can be overridden.
        /// </summary>
        public virtual string MobileImportDataKey => GetKey("MobileImportDataKey", "Import Data");

        public virtual string MobileExportDataKey => GetKey("MobileExportDataKey", "Export Data");

        public virtual string MobileEnterReadingKey => GetKey("MobileEnterReadingKey", "Enter Reading");
        public virtual string MobileThemeChoiceKey => GetKey("MobileThemeChoiceKey", "You can choose between a light or dark theme for the app");
        #endregion

        #region Permissions
        /// <summary>
        /// The picker titles sit inside the Permissions region, but like everything else here they
        /// are ordinary GetKey calls, and the region name has no effect on behaviour.
        /// </summary>
        virtual public string TimePickerTitleKey => GetKey("TimePickerTitleKey", "Select a time...");

        virtual public string DatePickerTitleKey => GetKey("DatePickerTitleKey", "Select a date...");

        virtual public string TimeSpanPickerTitleKey => GetKey("TimeSpanPickerTitleKey", "Select a time duration...");

        virtual public string AllowKey => GetKey("AllowKey", "Allow");

        virtual public string DenyKey => GetKey("DenyKey", "Deny");

        virtual public string SettingsKey => GetKey("SettingsKey", "Settings");

        virtual public string MultiplePermissionTitleKey => GetKey("MultiplePermissionTitleKey", "Select a permission...");

        /// <summary>
        /// {0} takes the permission group. Formatting with "Location" gives "Missing Location
        /// Permissions".
        /// </summary>
        virtual public string MultipleMissingPermissionTitleKey => GetKey("MultipleMissingPermissionTitleKey", "Missing {0} Permissions");

        /// <summary>
        /// {0} appears twice and {1} once. Both {0} positions receive the same argument, so
        /// formatting with "Location" and "this app" gives "...allow the Location permissions for
        /// this app."
        /// </summary>
        virtual public string MultipleMissingPermissionBodyKey => GetKey("MultipleMissingPermissionBodyKey", "You do not have the {0} permissions enabled for this application. Please go to the Settings to allow the {0} permissions for {1}.");

        /// <summary>
        /// The single-permission title and body use only {0}. If a caller passes the same two
        /// arguments as for the multiple form, string.Format ignores the unused second one.
        /// </summary>
        virtual public string SinglePermissionTitleKey => GetKey("SinglePermissionTitleKey", "Missing {0} Permission");

        virtual public string SinglePermissionBodyKey => GetKey("SinglePermissionBodyKey", "You do not have the {0} permission enabled for this application. Please go to the Settings to allow the {0} permission.");

        virtual public string CloseKey => GetKey("CloseKey", "Close");

        virtual public string LocationKey => GetKey("LocationKey", "Location");

        virtual public string MicrophoneKey => GetKey("MicrophoneKey", "Microphone");

        /// <summary>
        /// The default matches NotificationsHeaderKey, but the key is separate, so the two can be
        /// translated differently.
        /// </summary>
        virtual public string NotificationsKey => GetKey("NotificationsKey", "Notifications");

        virtual public string BackgroundAppsKey => GetKey("BackgroundAppsKey", "Background Apps");
        #endregion

        #region UI
        #region Notifications - Bell Badge, counter, etc.
        virtual public string MobileLogsSubjectKey => GetKey("MobileLogsSubjectKey", "Mobile Logs");

        /// <summary>
        /// No placeholder is included, so any count shown with this label has to be joined on
        /// separately.
        /// </summary>
        virtual public string MobileNumberOfLogsKey => GetKey("MobileNumberOfLogsKey", "Number of logs");
        #endregion

        #region Labels Feature
        virtual public string MobileLabelEditorDescriptionKey => GetKey("MobileLabelEditorDescriptionKey", "Ability to change/modify the text displayed in mobile.");

        virtual public string MobileAppliedToTaskKey => GetKey("MobileAppliedToTaskKey", "Applied to task");

        virtual public string MobileAppliedToInspectionKey => GetKey("MobileAppliedToInspectionKey", "Applied to inspection");
        #endregion

        #region Options Settings Feature
        virtual public string MobileOptionsSettingsEditorDescriptionKey => GetKey("MobileOptionsSettingsEditorDescriptionKey", "Ability to change/modify the company options and settings in mobile");

        virtual public string MobileAppointmentStatusEditorDescriptionKey => GetKey("MobileAppointmentStatusEditorDescriptionKey", "Ability to view the appointment status information in mobile");
        #endregion

        #region Order Views
        /// <summary>
        /// The default is lower case so it can follow a number, as in "3 line(s)".
        /// </summary>
        virtual public string MobileLinesLowerCaseKey => GetKey("MobileLinesLowerCaseKey", "line(s)");

        virtual public string MobileNumberKey => GetKey("MobileNumberKey", "Number");

        virtual public string MobileNewOrderKey => GetKey("MobileNewOrderKey", "New Mobile Order");
        #endregion

        #region Alerts
        virtual public string MobileNotImplementedKey => GetKey("MobileNotImplementedKey", "Not Implemented");
        #endregion

        #region MainPageView
        virtual public string MobileAlertKey => GetKey("MobileAlertKey", "Alert");

        virtual public string MobileQuantityKey => GetKey("MobileQuantityKey", "Quantity");

        virtual public string MobileQuantityNotAvailableKey => GetKey("MobileQuantityNotAvailableKey", "Quantity Not Available");

        virtual public string MobileVolumeKey => GetKey("MobileVolumeKey", "Volume");

        /// <summary>
        /// The three placeholders sit directly against each other except for the space before
        /// "result". All spacing between the first two values, and any ending after "result", must
        /// come from the arguments: formatting with "Top ", "50" and "s" gives "Top 50 results".
        /// </summary>
        virtual public string MobileTopOrDefaultResultKey => GetKey("MobileTopOrDefaultResultKey", "{0}{1} result{2}");

        /// <summary>
        /// Formatting with 25 and 140 gives "25 of 140 results".
        /// </summary>
        virtual public string MobileOfResultsKey => GetKey("MobileOfResultsKey", "{0} of {1} results");

        /// <summary>
        /// The singular and plural forms are kept as separate keys, and this file does not choose
        /// between them. Formatting this one with 1 gives "1 result".
        /// </summary>
        virtual public string MobileResultKey => GetKey("MobileResultKey", "{0} result");

        /// <summary>
        /// Plural counterpart of MobileResultKey: formatting with 2 gives "2 results".
        /// </summary>
        virtual public string MobileResultsKey => GetKey("MobileResultsKey", "{0} results");

        virtual public string MobileAllKey => GetKey("MobileAllKey", "All");

        /// <summary>
        /// Two spaces separate the dimensions. Formatting with 10, 20 and 30 gives "H10  L20  W30".
        /// </summary>
        virtual public string MobileHLWKey => GetKey("MobileHLWKey", "H{0}  L{1}  W{2}");

        virtual public string MobileRefIdKey => GetKey("MobileRefIdKey", "REF-ID");

        virtual public string PriceKey => GetKey("PriceKey", "Price");

        virtual public string MobileMeKey => GetKey("MobileMeKey", "Me");

        virtual public string MobileUnassignedKey => GetKey("MobileUnassignedKey", "Unassigned");

        virtual public string MobileManageSystemLogsKey => GetKey("MobileManageSystemLogsKey", "Manage System Logs");

        virtual public string MobileUrlKey => GetKey("MobileUrlKey", "URL");

        virtual public string MobileServiceTechniciansKey => GetKey("MobileServiceTechniciansKey", "Service Technicians");

        /// <summary>
        /// OrderKey and MobileOrdersKey form a singular and plural pair even though only one
        /// carries the Mobile prefix. Each looks up its own key name.
        /// </summary>
        virtual public string OrderKey => GetKey("OrderKey", "Order");

        virtual public string MobileOrdersKey => GetKey("MobileOrdersKey", "Orders");

        virtual public string CustomerKey => GetKey("CustomerKey", "Customer");

        virtual public string CustomersKey => GetKey("CustomersKey", "Customers");

        virtual public string CreateCustomerKey => GetKey("CreateCustomerKey", "Create Customer");

        virtual public string SiteKey => GetKey("SiteKey", "Site");

        virtual public string SitesKey => GetKey("SitesKey", "Sites");

        virtual public string MobileSearchKey => GetKey("MobileSearchKey", "Search");

        virtual public string MobileScanKey => GetKey("MobileScanKey", "Scan");

        virtual public string MobileEnterTimeKey => GetKey("MobileEnterTimeKey", "Enter Time");

        virtual public string ContactsKey => GetKey("ContactsKey", "Contacts");

        virtual public string SegmentKey => GetKey("SegmentKey", "Segment");

        virtual public string MobileSegmentsKey => GetKey("MobileSegmentsKey", "Segments");

        virtual public string MobileNewSegmentKey => GetKey("MobileNewSegmentKey", "New Segment");

        virtual public string MobileEnterDescriptionKey => GetKey("MobileEnterDescriptionKey", "Enter Description");

        virtual public string MobilePropertiesKey => GetKey("MobilePropertiesKey", "Properties");

        virtual public string VersionKey => GetKey("VersionKey", "Version");

        virtual public string MobileAddInventoryKey => GetKey("MobileAddInventoryKey", "Add Inventory");

        virtual public string MobileSelectInventoryKey => GetKey("MobileSelectInventoryKey", "Select Inventory Item");

        virtual public string MobileDetailKey => GetKey("MobileDetailKey", "Detail");

        virtual public string MobileDetailsKey => GetKey("MobileDetailsKey", "Details");

        virtual public string MobileElapsedTimeKey => GetKey("MobileElapsedTimeKey", "Elapsed Time");

        virtual public string TapToSyncKey => GetKey("TapToSyncKey", "Tap To Sync");

        virtual public string MobileSyncingKey => GetKey("MobileSyncingKey", "Syncing...");

        virtual public string SyncingStartedKey => GetKey("SyncingStartedKey", "Syncing Started");

        virtual public string LastSyncKey => GetKey("LastSyncKey", "Last Sync");

        virtual public string SignatureKey => GetKey("SignatureKey", "Signature");

        virtual public string AppointmentKey => GetKey("AppointmentKey", "Appointment");

        virtual public string AppointmentsKey => GetKey("AppointmentsKey", "Appointments");

        virtual public string NewAppointmentKey => GetKey("NewAppointmentKey", "New Appointment");

        virtual public string MobileNewAppointmentDisclaimerKey => GetKey("MobileNewAppointmentDisclaimerKey", "Newly requested Appointment, that is not assigned to anyone");

        virtual public string NewOrderKey => GetKey("NewOrderKey", "New Order");

        /// <summary>
        /// Like NotificationOptions, this key property has no "Key" suffix, but it still goes
        /// through GetKey.
        /// </summary>
        virtual public string MyMap => GetKey("MyMap", "My Map");

        virtual public string MobileDateKey => GetKey("MobileDateKey", "Date");

        virtual public string InvalidCompanySetupKey => GetKey("InvalidCompanySetupKey", "Invalid Company Setup");

        virtual public string NoFieldVisibilitySettingsKey => GetKey("NoFieldVisibilitySettingsKey", "No Field Visibility Settings");
        #endregion

        #region DoneForDayView
        virtual public string MobileCompleteQuestionMarkKey => GetKey("MobileCompleteQuestionMarkKey", "Complete?");

        virtual public string MobileCannotCompleteKey => GetKey("MobileCannotCompleteKey", "Cannot Complete!");

        virtual public string MobileCompleteInspectionKey => GetKey("MobileCompleteInspectionKey", "Complete");
        #endregion

        #region ApplyTaskView
        virtual public string MobileBeginInspectionKey => GetKey("MobileBeginInspectionKey", "Begin");

        virtual public string MobileContinueInspectionKey => GetKey("MobileContinueInspectionKey", "Continue");

        virtual public string MobileViewInspectionKey => GetKey("MobileViewInspectionKey", "View");
        #endregion

        #region InspectionView
        /// <summary>
        /// {0} names the kind of record being completed. Formatting with "Inspection" gives "The
        /// current Inspection cannot be completed because one or more question(s) need to be
        /// completed..."
        /// </summary>
        virtual public string MobileInspectionIncompleteErrorKey => GetKey("MobileInspectionIncompleteErrorKey", "The current {0} cannot be completed because one or more question(s) need to be completed. Please fill in the required question(s) and try again.");

        virtual public string MobileConfirmInspectionCompleteKey => GetKey("MobileConfirmInspectionCompleteKey", "Are you sure you would like to complete this Inspection?");

        virtual public string MobileInspectionCompletedKey => GetKey("MobileInspectionCompletedKey", "Inspection completed");

        /// <summary>
        /// This is a fragment with no subject. Formatting with a technician's name gives "by"
        /// followed by that name, to be placed after a completion label such as
        /// MobileInspectionCompletedKey.
        /// </summary>
        virtual public string MobileCompletedByTechNameKey => GetKey("MobileCompletedByTechNameKey", "by {0}");
        #endregion

        #region SignatureView
        virtual public string MobileSignHereKey => GetKey("MobileSignHereKey", "Please Sign Here");
        #endregion

        #region Inventory View
        virtual public string WarehouseKey => GetKey("WarehouseKey", "Warehouse");
        #endregion

        #region InteractiveMapPage
        virtual public string MobileUnknownTechKey => GetKey("MobileUnknownTechKey", "Unknown Tech");

        virtual public string MobileUnknownCompanyKey => GetKey("MobileUnknownCompanyKey", "Unknown Company");
        #endregion

        #region Inventory Item Picker View
        /// <summary>
        /// The default is upper case, for a short marker, while MobileObsoleteWarningKey below
        /// holds the longer warning text.
        /// </summary>
        virtual public string ObsoleteKey => GetKey("ObsoleteKey", "OBSOLETE");

        virtual public string MobileObsoleteWarningKey => GetKey("MobileObsoleteWarningKey", "Item Is Obsolete");
        #endregion

        #region Order View Model
        virtual public string MobileInventoryRequiredKey => GetKey("MobileInventoryRequiredKey", "Inventory Item Required");

        virtual public string MobileInventoryRequiredMessageKey => GetKey("MobileInventoryRequiredMessageKey", "You must select an Inventory Item in order to be able to add a piece of equipment");

        virtual public string MobileConfirmAddObsoleteInventoryKey => GetKey("MobileConfirmAddObsoleteInventoryKey", "Add Obsolete Item To Order?");

        /// <summary>
        /// The "0" here is literal text, not a placeholder. Passing this string through
        /// string.Format leaves it as "0 items".
        /// </summary>
        virtual public string MobileNoItemsKey => GetKey("MobileNoItemsKey", "0 items");

        virtual public string MobileItemsKey => GetKey("MobileItemsKey", "item(s)");

        /// <summary>
        /// Formatting with 50 gives "Top 50 items". MobileShowingItemsKey has the same argument but
        /// different wording.
        /// </summary>
        virtual public string MobileTopItemsKey => GetKey("MobileTopItemsKey", "Top {0} items");

        virtual public string MobileShowingAllResultsKey => GetKey("MobileShowingAllResultsKey", "Showing all results");

        virtual public string MobileShowingItemsKey => GetKey("MobileShowingItemsKey", "Showing top {0} items");

        virtual public string MobileAddedKey => GetKey("MobileAddedKey", "Added");

        virtual public string MobileAvailableKey => GetKey("MobileAvailableKey", "Available");
        #endregion
        #endregion

        #region OrderViewModel
        /// <summary>
        /// The default is a fixed product name passed through GetKey, so it can be changed by a key
        /// lookup or an override in the same way as the other labels.
        /// </summary>
        virtual public string MobileProductStringKey => GetKey("MobileProductStringKey", "Service Pro Mobile 3");

        virtual public string ReadOnlyKey => GetKey("ReadOnlyKey", "Read Only");

        virtual public string MobileManageLocalDataKey => GetKey("MobileManageLocalDataKey", "Manage Local Data");

        virtual public string MobileNoInspectionFoundKey => GetKey("MobileNoInspectionFoundKey", "No Inspection Found");

        virtual public string MobileNoInspectionFoundOnRepairItemKey => GetKey("MobileNoInspectionFoundOnRepairItemKey", "No Inspections have been added to this Repair Item");

        virtual public string MobileSelectInspectionToOpenKey => GetKey("MobileSelectInspectionToOpenKey", "Select Inspection To Open");

        virtual public string MobileInspectionNotCompleteKey => GetKey("MobileInspectionNotCompleteKey", "Inspection is not complete!");

        /// <summary>
        /// This is a yes/no question, so callers pair it with confirm choices; the text itself
        /// needs no arguments.
        /// </summary>
        virtual public string MobileCompleteOrderLineWithoutFinishingInspectionKey => GetKey("MobileCompleteOrderLineWithoutFinishingInspectionKey", "Are you sure you want to set this item to complete without finishing the Inspection?");

        virtual public string MobileNoInspectionResultKey => GetKey("MobileNoInspectionResultKey", "No Inspection Result");

        virtual public string MobileNoInspectionResultDetailKey => GetKey("MobileNoInspectionResultDetailKey", "There is no result for this inspection.");

        virtual public string MobileConflictingLaborEntriesKey => GetKey("MobileConflictingLaborEntriesKey", "Conflicting Labor Entries");

        virtual public string MobileNewLocationMeter => GetKey("MobileNewLocationMeter", "New Location Meter");

        virtual public string MobileAddNewMeterKey => GetKey("MobileAddNewMeterKey", "New Meter");

        virtual public string MobileMeterReadingUpdatedKey => GetKey("MobileMeterReadingUpdatedKey", "New Location Reading Added");

        virtual public string MissingContactInfoTitleKey => GetKey("MissingContactInfoTitleKey", "Missing Contact Information");

        virtual public string MissingContactInfoBodyKey => GetKey("MissingContactInfoBodyKey", "This piece of the customer's contact information is missing");

        virtual public string MobileNoAccessPermissionToSurveyKey => GetKey("MobileNoAccessPermissionToSurveyKey", "No Access Permission");

        virtual public string MobileNoAccessPermissionToSurveyDetailKey => GetKey("MobileNoAccessPermissionToSurveyDetailKey", "You do not have permission to access this completed survey.");

        virtual public string MobileRemainingEstimatedTravelDistanceKey => GetKey("MobileRemainingEstimatedTravelDistanceKey", "Remaining Estimated Travel Distance");

        virtual public string EditorKey => GetKey("EditorKey", "Editor");

        virtual public string ViewerKey => GetKey("ViewerKey", "Viewer");

        virtual public string UnknownTechnicianKey => GetKey("UnknownTechnicianKey", "Unknown Technician");

        virtual public string UnknownStatusKey => GetKey("UnknownStatusKey", "Unknown Status");

        /// <summary>
        /// These five keys label the description field for each kind of order entry. The
        /// service-tech entry's default reads "Labor Description", not a text containing "Service
        /// Tech".
        /// </summary>
        virtual public string MobileOrderSegmentDescriptionKey => GetKey("MobileOrderSegmentDescriptionKey", "Segment Description");
        virtual public string MobileOrderLineTaskDescriptionKey => GetKey("MobileOrderLineTaskDescriptionKey", "Task Description");
        virtual public string MobileOrderLineInventoryDescriptionKey => GetKey("MobileOrderLineInventoryDescriptionKey", "Inventory Description");
        virtual public string MobileOrderLineInspectionDescriptionKey => GetKey("MobileOrderLineInspectionDescriptionKey", "Inspection Description");
        virtual public string MobileOrderLineServiceTechDescriptionKey => GetKey("MobileOrderLineServiceTechDescriptionKey", "Labor Description");
        #endregion
        #region PO
        /// <summary>
        /// The key properties in this region are what the ILLR region below hands to GetLabel.
        /// </summary>
        virtual public string TotalCostKey => GetKey("TotalCostKey", "Total Cost");
        virtual public string PurchaseOrderKey => GetKey("PurchaseOrderKey", "Purchase Order");
        virtual public string PONumKey => GetKey("PONumKey", "PO #");
        virtual public string PurchaseOrdersKey => GetKey("PurchaseOrdersKey", "Purchase Orders");
        virtual public string PurchaseOrderItemKey => GetKey("PurchaseOrderItemKey", "Purchase Order Items");
        virtual public string CannotCompletePurchaseOrderTitleKey => GetKey("CannotCompletePurchaseOrderTitleKey", "Cannot Complete Purchase Order");
        /// <summary>
        /// "$0.00" is literal text with no placeholder, so the currency symbol and amount are fixed
        /// in the default and are not formatted from a value.
        /// </summary>
        virtual public string CannotCompletePurchaseOrderKey => GetKey("CannotCompletePurchaseOrderKey", "This Purchase Order cannot be completed because it does not have at least 1 line item with a Total Cost that is greater than $0.00.");
        virtual public string ErrorClosingPurchaseOrderTitleKey => GetKey("ErrorClosingPurchaseOrderTitleKey", "Error Completing Purchase Order");
        /// <summary>
        /// {0} comes after a blank line made by "\n\n", so the list of closed segments is shown as
        /// a separate block under the explanation.
        /// </summary>
        virtual public string ErrorClosingPurchaseOrderKey => GetKey("ErrorClosingPurchaseOrderKey", "Cannot complete Purchase Order because line items are logged to the following closed segment(s). The Segment Number on these line items must be changed to an open Segment before the PO can be closed:\n\n{0}");
        /// <summary>
        /// {0} appears in parentheses. Formatting with "each" gives "Unit Cost (each)".
        /// </summary>
        virtual public string MobileUnitCostKey => GetKey("MobileUnitCostKey", "Unit Cost ({0})");
        virtual public string CompletePurchaseOrderTitleKey => GetKey("CompletePurchaseOrderTitleKey", "Complete Purchase Order?");
        virtual public string NoInventorySelectedKey => GetKey("NoInventorySelectedKey", "No Inventory Selected");
        virtual public string POIAssociatedInventoryNameKey => GetKey("POIAssociatedInventoryNameKey", "Inventory: {0}");
        virtual public string ItemNumKey => GetKey("ItemNumKey", "Item #");
        virtual public string ItemNumberKey => GetKey("ItemNumberKey", "Item Number");
        virtual public string VersionNumKey => GetKey("VersionNumKey", "Ver #");
        /// <summary>
        /// This and the two keys after it are lower-case pricing-unit words, so they can follow an
        /// amount, as in "5.00 per 100".
        /// </summary>
        virtual public string EachKey => GetKey("EachKey", "each");
        virtual public string Per100Key => GetKey("Per100Key", "per 100");
        virtual public string Per1000Key => GetKey("Per1000Key", "per 1000");
        /// <summary>
        /// Formatting with 42 and "Filter" gives "Item # 42 -- Filter".
        /// </summary>
        virtual public string POItemCellTitleKey => GetKey("POItemCellTitleKey", "Item # {0} -- {1}");
        /// <summary>
        /// Formatting with 3 and "5.00" gives "Quantity: 3 at 5.00".
        /// </summary>
        virtual public string POItemCellSubtitleKey => GetKey("POItemCellSubtitleKey", "Quantity: {0} at {1}");
        virtual public string IncompletePurchaseOrdersKey => GetKey("IncompletePurchaseOrdersKey", "Incomplete Purchase Orders");
        virtual public string CompletePurchaseOrderKey => GetKey("CompletePurchaseOrderKey", "Complete Purchase Order");
        #endregion


        #region ILLR
        /// <summary>
        /// Each ILLR property reads its virtual key property, whose getter calls GetKey, and passes
        /// that result to GetLabel. Overriding TotalCostKey in a derived class therefore also
        /// changes what TotalCost passes to GetLabel.
        /// </summary>
        public virtual string TotalCost => GetLabel(TotalCostKey);
        public virtual string PurchaseOrder => GetLabel(PurchaseOrderKey);
        public virtual string PurchaseOrders => GetLabel(PurchaseOrdersKey);
        public virtual string PONum => GetLabel(PONumKey);
        /// <summary>
        /// This property reads PurchaseOrderItemKey, whose name is singular but whose default text
        /// is the plural "Purchase Order Items".
        /// </summary>
        public virtual string PurchaseOrderItems => GetLabel(PurchaseOrderItemKey);
        public virtual string CannotCompletePurchaseOrderTitle => GetLabel(CannotCompletePurchaseOrderTitleKey);
        public virtual string CannotCompletePurchaseOrder => GetLabel(CannotCompletePurchaseOrderKey);
        public virtual string ErrorClosingPurchaseOrderTitle => GetLabel(ErrorClosingPurchaseOrderTitleKey);
        public virtual string ErrorClosingPurchaseOrder => GetLabel(ErrorClosingPurchaseOrderKey);
        /// <summary>
        /// GetLabel receives text that still contains the {0} placeholder, so any formatting has to
        /// happen after this property is read.
        /// </summary>
        public virtual string MobileUnitCost => GetLabel(MobileUnitCostKey);
        public virtual string Each => GetLabel(EachKey);
        public virtual string CompletePurchaseOrderTitle => GetLabel(CompletePurchaseOrderTitleKey);
        public virtual string ItemNum => GetLabel(ItemNumKey);
        public virtual string ItemNumber => GetLabel(ItemNumberKey);
        public virtual string VersionNum => GetLabel(VersionNumKey);
        public virtual string NoInventorySelected => GetLabel(NoInventorySelectedKey);
        public virtual string Per100 => GetLabel(Per100Key);
        public virtual string Per1000 => GetLabel(Per1000Key);
        public virtual string POIAssociatedInventoryName => GetLabel(POIAssociatedInventoryNameKey);
        public virtual string POItemCellTitle => GetLabel(POItemCellTitleKey);
        public virtual string POItemCellSubtitle => GetLabel(POItemCellSubtitleKey);
        public virtual string IncompletePurchaseOrders => GetLabel(IncompletePurchaseOrdersKey);
        public virtual string CompletePurchaseOrder => GetLabel(CompletePurchaseOrderKey);
        /// <summary>
        /// This property refers to EnterItemNumberKey, which is declared after the region. Member
        /// order inside a C# class does not affect how names resolve.
        /// </summary>
        public virtual string EnterItemNumber => GetLabel(EnterItemNumberKey);
        #endregion

        /// <summary>
        /// This key sits outside the PO region but backs the EnterItemNumber label above, so
        /// renaming it also affects that ILLR property.
        /// </summary>
        public virtual string EnterItemNumberKey => GetKey("EnterItemNumberKey", "Enter Item Number");

        /// <summary>
        /// No GetLabel wrapper for this key is declared in the ILLR region, so reading it returns
        /// the GetKey result directly.
        /// </summary>
        public virtual string VendorSelectionKey => GetKey("VendorSelectionKey", "Vendor Selection");
    }
}
