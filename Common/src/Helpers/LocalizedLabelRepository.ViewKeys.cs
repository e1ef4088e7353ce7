/*
 * Supplies the text for views and view models as read-only virtual string properties on this part
 * of the partial LocalizedLabelRepository class. Each property body is a single expression. Most
 * pass a lookup name and an English text to GetKey. The rest pass the value of a sibling ...Key
 * property to GetLabel, so those pairs resolve in two steps. Nothing is cached here, so every read
 * calls GetKey or GetLabel again. Because every property is virtual, a subclass can replace any
 * text, and overriding a ...Key property also changes the label property that reads it.
 */
using Common.Services;
using Pelravel.Localization.Interfaces;
using System;

namespace Common.Helpers
{
    public partial class LocalizedLabelRepository : ILLR, IViewModelLocalization, ICommonLocalization, IMediaLocalization, IDoubleCellLocalization,
        IViewLocalization, IOSSettingsLocalization
    {
        #region Localized Labels from Views and ViewModels
        /// <summary>
        /// The first argument to GetKey is the lookup name, which here matches the property name,
        /// and the second is the English text. This text spans two source lines but is a single
        /// literal.
        /// </summary>
        public virtual string BlockAddWhenMissingDataDetailsKey => GetKey("BlockAddWhenMissingDataDetailsKey", 
            "Cannot add new record(s) when missing data. Please sync to pull the needed data to mobile.");
        /// <summary>
        /// These three texts name three scopes of a labor list: the user's own labor, labor the
        /// user created, and all labor.
        /// </summary>
        public virtual string MobileMyLaborKey => GetKey("MobileMyLaborKey", "My Labor");
        public virtual string MobileMyCreatedLaborKey => GetKey("MobileMyCreatedLaborKey", "Labor Created By Me");
        public virtual string MobileAllLaborKey => GetKey("MobileAllLaborKey", "All Labor");
        /// <summary>
        /// The lookup name concerns a warranty date, but the text itself is only "Not Set", so it
        /// can be reused wherever that short text fits.
        /// </summary>
        public virtual string WarrantyDateNotSetKey => GetKey("WarrantyDateNotSetKey", "Not Set");
        //Location
        public virtual string MobileNoLocationKey => GetKey("MobileNoLocationKey", "No Location Available");
        /// <summary>
        /// This is the plain header text for location sections, separate from the disabled and
        /// not-found headers below.
        /// </summary>
        public virtual string LocationHeaderKey => GetKey("LocationHeaderKey", "Location");
        /// <summary>
        /// The header and warning for location services being off are separate entries, so a view
        /// can show them apart. The warning text names the Site location as what is used instead.
        /// </summary>
        public virtual string LocationDisabledHeaderKey => GetKey("LocationDisabledHeaderKey", "Location Services Disabled");
        public virtual string LocationDisabledWarningKey => GetKey("LocationDisabledWarningKey", "Current location is unavailable; using Site location.");
        /// <summary>
        /// The body is three literals joined with +. Every piece but the last ends in a space so
        /// the words do not run together, and any edited piece must keep that trailing space.
        /// </summary>
        public virtual string LocationDisabledBodyKey => GetKey("LocationDisabledBodyKey", "Tech Tracker functionality has been enabled, but Location Services " +
            "have been disabled on this device. Please go into the device settings and turn on Location Services, and then make sure " +
            "that SPM3 has been granted permission to access the device's location all of the time.");
        /// <summary>
        /// The iOS-specific steps name the Settings menus in single quotes inside the text. The two
        /// pieces are joined the same way, with a trailing space after the comma.
        /// </summary>
        public virtual string LocationEnableOniOSMessageKey => GetKey("LocationEnableOniOSMessageKey", "To enable location services on this device, bring up the Settings App, go to 'Privacy', " +
            "then to 'Location Services' and set it to 'On'");
        /// <summary>
        /// The header and the retry message for a failed location fetch are kept as separate
        /// entries, like the disabled pair above.
        /// </summary>
        public virtual string LocationNotFoundHeaderKey => GetKey("LocationNotFoundHeaderKey", "Location Not Found");
        public virtual string LocationNotFoundWarningKey => GetKey("LocationNotFoundWarningKey", "Unable to get your current location. Please try again.");
        /// <summary>
        /// This is the question text for choosing what a map centers on. The site and
        /// current-location options near it use their own entries.
        /// </summary>
        public virtual string LocationChoiceForHeaderMapKey => GetKey("LocationChoiceForHeaderMapKey", "What location would you like the map to center on?");
        /// <summary>
        /// The text names both sources it expects on an Order, an address or a latitude and
        /// longitude pair, and says neither was found.
        /// </summary>
        public virtual string LocationNotFoundOnOrderKey => GetKey("LocationNotFoundOnOrderKey", "No address or Latitude & Longitude found on Order");
        public virtual string LocationPermissionDeniedTitleKey => GetKey("LocationPermissionDeniedTitleKey", "Location Permission Denied");
        /// <summary>
        /// This text covers location access not being granted at all. The next entry covers access
        /// that is granted but not all of the time.
        /// </summary>
        public virtual string LocationPermissionDeniedBodyKey => GetKey("LocationPermissionDeniedBodyKey", "Tech Tracker functionality has been enabled, but SPM3 does not have permission to access location services. Please go into the device settings and grant location access to SPM3 (and if applicable, grant the ability to access the location all of the time)");
        /// <summary>
        /// This text asks only for always-on access. It is the second of the two Tech Tracker
        /// denial texts.
        /// </summary>
        public virtual string LocationPermissionDeniedAlwaysBodyKey => GetKey("LocationPermissionDeniedAlwaysBodyKey", "Tech Tracker functionality has been enabled, but SPM3 does not have permission to always access location services. Please go into the device settings and grant SPM3 the ability to access the device's location all of the time");
        /// <summary>
        /// The offline message is joined from two literals, and the first ends with a space before
        /// "please".
        /// </summary>
        public virtual string MobileTechTrackerOfflineMessageBodyKey => GetKey("MobileTechTrackerOfflineMessageBodyKey", "Your device is currently offline. To properly utilize Tech Tracker functionality, " +
            "please check your device's connection and make sure you are not in airplane mode and confirm that you have a strong data connection.");
        /// <summary>
        /// This denial text belongs to punch-clock geo auditing rather than Tech Tracker. It states
        /// that the Punch Clock entry went unrecorded for location and asks for plain location
        /// access, not always-on access.
        /// </summary>
        public virtual string GeoAuditLocationPermissionDeniedBodyKey => GetKey("GeoAuditLocationPermissionDeniedBodyKey", "Technican Punch Geo Audit functionality has been enabled, but SPM3 does not have permission to access location services. Location was not recorded for Punch Clock entry. Please go into the device settings and grant SPM3 the ability to access the device's location");
        /// <summary>
        /// The text ends in a colon and a space so an address can be appended directly after it.
        /// </summary>
        public virtual string SiteAddressPrefixKey => GetKey("SiteAddressPrefixKey", "Site Address: ");
        /// <summary>
        /// Like the address prefix, this ends in ": " so the coordinates can follow without extra
        /// spacing.
        /// </summary>
        public virtual string SiteLatLongKey => GetKey("SiteLatLongKey", "Site Lat/Long: ");
        public virtual string CannotOpenMapKey => GetKey("CannotOpenMapKey", "Cannot Open Map");
        public virtual string MobileMyCurrentLocationKey => GetKey("MobileMyCurrentLocationKey", "My Current Location");
        public virtual string UnspecifiedLocationsKey => GetKey("UnspecifiedLocationsKey", "Unspecified Location(s)");
        /// <summary>
        /// This entry sits in the location group but is about refusing to delete an OrderLine that
        /// has already been paid.
        /// </summary>
        public virtual string CannotDeleteOrderLineKey => GetKey("CannotDeleteOrderLineKey", "OrderLine has already been paid and cannot be deleted.");
        /// <summary>
        /// This and the next entry are the two answers to the assign-location question at
        /// MobileAskAssignOrderLocationKey: site location or current location.
        /// </summary>
        public virtual string MobileUseSiteLocationKey => GetKey("MobileUseSiteLocationKey", "Use Site Location");
        public virtual string MobileUseCurrentLocationKey => GetKey("MobileUseCurrentLocationKey", "Use Current Location");
        /// <summary>
        /// This is the question whose answers are the site and current-location entries just above.
        /// </summary>
        public virtual string MobileAskAssignOrderLocationKey => GetKey("MobileAskAssignOrderLocationKey", "How would you like to assign the location of the Order?");
        //OrderList
        public virtual string MyOrdersKey => GetKey("MyOrdersKey", "My Orders");
        /// <summary>
        /// This is the long form. OrderNumKey under OrderInfo is a separate, shorter "Order Num"
        /// entry.
        /// </summary>
        public virtual string OrderNumberKey => GetKey("OrderNumberKey", "Order Number");
        //Inspection Lists
        public virtual string InspectionKey => GetKey("InspectionKey", "Inspection");
        /// <summary>
        /// The plural counterpart of InspectionKey is a separate lookup, so singular and plural can
        /// be translated independently.
        /// </summary>
        public virtual string InspectionsKey => GetKey("InspectionsKey", "Inspections");
        public virtual string SectionKey => GetKey("SectionKey", "Section");
        public virtual string PageKey => GetKey("PageKey", "Page");
        public virtual string CapturedKey => GetKey("CapturedKey", "Captured");
        /// <summary>
        /// The text ends with a colon so a list of the unfinished inspections can follow it.
        /// </summary>
        public virtual string MobileIncompleteInspectionWarningKey => GetKey("MobileIncompleteInspectionWarningKey", "Cannot close order due to unfinished inspections. Please complete the following inspections:");
        /// <summary>
        /// This ends with ": " (colon and space), unlike the next entry, which ends with a bare
        /// colon. A caller appending question names relies on whichever ending is used.
        /// </summary>
        public virtual string MobileCannotCompleteUnansweredQuestionsKey => GetKey("MobileCannotCompleteUnansweredQuestionsKey", "Cannot complete Inspection because the following questions are unanswered: ");
        public virtual string MobileUnansweredQuestionsStringKey => GetKey("MobileUnansweredQuestionsStringKey", "The following required question(s) are unanswered:");
        /// <summary>
        /// The English text is all upper case, "GO TO", unlike the surrounding mixed-case entries.
        /// </summary>
        public virtual string GoToKey => GetKey("GoToKey", "GO TO");
        public virtual string ContinueKey => GetKey("ContinueKey", "Continue");
        public virtual string RequiredKey => GetKey("RequiredKey", "Required");
        public virtual string MobileIncompleteInspectionsKey => GetKey("MobileIncompleteInspectionsKey", "Incomplete Inspections");
        public virtual string MobileCollapseAllSectionsKey => GetKey("MobileCollapseAllSectionsKey", "Collapse All Sections");
        public virtual string MobileExpandAllSectionsKey => GetKey("MobileExpandAllSectionsKey", "Expand All Sections");
        public virtual string MobileRunningPunchClocksKey => GetKey("MobileRunningPunchClocksKey", "Running Punch Clocks");
        /// <summary>
        /// The lookup name passed here is "MobileRunningPunchClocksStartedByStatus", without the
        /// Key suffix the property has. GetKey receives the string, not the property name, so
        /// renaming the property leaves the lookup unchanged.
        /// </summary>
        public virtual string MobileRunningPunchClocksStartedByStatusKey => GetKey("MobileRunningPunchClocksStartedByStatus", 
            "Running Punch Clocks Started by Status Change");
        /// <summary>
        /// The message says the clock stops when the status changes. It goes with the
        /// status-started punch clock entry above.
        /// </summary>
        public virtual string MobilePunchClockWillStopMessageKey => GetKey("MobilePunchClockWillStopMessageKey", "This Punch Clock will be stopped when this status changes");
        public virtual string MobileIncompleteOrderSegmentsKey => GetKey("MobileIncompleteOrderSegmentsKey", "Incomplete Order Segments");
        /// <summary>
        /// This text is a yes/no question offering a follow-up appointment while items remain open.
        /// </summary>
        public virtual string MobileCreateFollowUpAppointmentKey => GetKey("MobileCreateFollowUpAppointmentKey", "Items still open for review. Create follow up appointment?");
        //MyWork
        public virtual string InventoryKey => GetKey("InventoryKey", "Inventory");
        /// <summary>
        /// This is the appointments heading shown alongside InventoryKey in the MyWork group.
        /// </summary>
        public virtual string MyAppointmentsKey => GetKey("MyAppointmentsKey", "My Appointments");
        //OrderNotes
        public virtual string MobileOrderNotesKey => GetKey("MobileOrderNotesKey", "Order Notes");
        //OrderInfo
        public virtual string MobileCallNotesKey => GetKey("MobileCallNotesKey", "Call Notes");
        /// <summary>
        /// Both the property name and the lookup name are "Notes", with no Key suffix, unlike most
        /// entries. The same holds for OrderInfo and AppointmentInfo.
        /// </summary>
        public virtual string Notes => GetKey("Notes", "Notes");
        public virtual string OrderInfo => GetKey("OrderInfo", "Order Info");
        /// <summary>
        /// This is the short "Order Num" form. OrderNumberKey holds the long "Order Number" form
        /// under a different lookup name.
        /// </summary>
        public virtual string OrderNumKey => GetKey("OrderNumKey", "Order Num");
        public virtual string OrderSegmentKey => GetKey("OrderSegmentKey", "Order Segment");
        /// <summary>
        /// This is the plural counterpart of OrderSegmentKey, a separate entry with its own lookup
        /// name.
        /// </summary>
        public virtual string OrderSegmentsKey => GetKey("OrderSegmentsKey", "Order Segments");
        //OrderSegmentDetail
        public virtual string AppointmentInfo => GetKey("AppointmentInfo", "Appointment Info");
        //CallDetail
        public virtual string MobileCallHeaderKey => GetKey("MobileCallHeaderKey", "Call Info");
        /// <summary>
        /// The lookup name speaks of actual time, but the English text is "Labor". It is the header
        /// for the labor part of call details.
        /// </summary>
        public virtual string ActualTimeHeaderKey => GetKey("ActualTimeHeaderKey", "Labor");
        /// <summary>
        /// The header text adds "Info" to the segment name, matching "Call Info" above it.
        /// </summary>
        public virtual string MobileOrderSegmentHeaderKey => GetKey("MobileOrderSegmentHeaderKey", "Order Segment Info");
        //SegmentTaskDetail
        public virtual string TaskKey => GetKey("TaskKey", "Task");
        //SegmentTaskList
        public virtual string TasksKey => GetKey("TasksKey", "Tasks");
        /// <summary>
        /// The property and lookup names say Add, while the English text says "Select Serial
        /// Number(s)".
        /// </summary>
        public virtual string AddSerialNumbersKey => GetKey("AddSerialNumbersKey", "Select Serial Number(s)");
        public virtual string MobileAddTasksKey => GetKey("MobileAddTasksKey", "Add Tasks");
        public virtual string OrderSummaryKey => GetKey("OrderSummaryKey", "Order Summary");
        //NewOrderAndLine
        public virtual string MobileSelectOrderKey => GetKey("MobileSelectOrderKey", "Select Order");
        public virtual string SegmentNumberKey => GetKey("SegmentNumberKey", "Segment Number");
        /// <summary>
        /// This and EmailKey are plain field captions, grouped here with order creation.
        /// </summary>
        public virtual string FullNameKey => GetKey("FullNameKey", "Full Name");
        public virtual string EmailKey => GetKey("EmailKey", "Email");
        /// <summary>
        /// The selection prompts that follow vary in wording: some use "a" or "an", while others
        /// such as "Select Customer" do not. Each is its own lookup, so the wording can be changed
        /// per entry.
        /// </summary>
        public virtual string MobileSelectAnOrderLineKey => GetKey("MobileSelectAnOrderLineKey", "Select an OrderLine");
        public virtual string MobileSelectAPageKey => GetKey("MobileSelectAPageKey", "Select A Page");
        public virtual string MobileSelectInspectionKey => GetKey("MobileSelectInspectionKey", "Select an Inspection");
        /// <summary>
        /// This prompt is separate from MobileSelectInspectionKey, so picking a version can be
        /// captioned apart from picking the inspection.
        /// </summary>
        public virtual string MobileSelectInspectionVersionKey => GetKey("MobileSelectInspectionVersionKey", "Select an Inspection Version");
        public virtual string MobileSelectCustomerKey => GetKey("MobileSelectCustomerKey", "Select Customer");
        public virtual string MobileSelectCustomerSiteKey => GetKey("MobileSelectCustomerSiteKey", "Select Customer Site");
        /// <summary>
        /// The text is wrapped in asterisks and written in upper case so it stands out as a banner.
        /// </summary>
        public virtual string MobileCustomerOnCreditHoldKey => GetKey("MobileCustomerOnCreditHoldKey", "***CUSTOMER ON CREDIT HOLD***");
        /// <summary>
        /// This is a composite format string filled by position: {0} is the customer and {1} the
        /// site. For example, formatting with "C100" and "S7" reads "Customer C100 is on credit
        /// hold. Are you sure you want to create a new work order for Site S7?"
        /// </summary>
        public virtual string MobileCreateOrderForCreditHoldCustomerSiteMessageKey =>
            GetKey("MobileCreateOrderForCreditHoldCustomerSiteMessageKey", 
                "Customer {0} is on credit hold. Are you sure you want to create a new work order for Site {1}?");
        /// <summary>
        /// This is the equipment variant of the message above. {0} is again the customer, and {1}
        /// is the equipment instead of the site.
        /// </summary>
        public virtual string MobileCreateOrderForCreditHoldCustomerEquipmentMessageKey =>
            GetKey("MobileCreateOrderForCreditHoldCustomerEquipmentMessageKey",
                "Customer {0} is on credit hold. Are you sure you want to create a new work order for Equipment {1}?");
        /// <summary>
        /// This is the title paired with the credit-hold refusal message that follows.
        /// </summary>
        public virtual string MobileCannotCreateWorkOrderKey => GetKey("MobileCannotCreateWorkOrderKey", "Cannot Create Work Order");
        /// <summary>
        /// There is only one placeholder here, {0}, for the customer. A caller formatting with an
        /// extra argument is fine, but one with none leaves "{0}" unfilled.
        /// </summary>
        public virtual string MobileCannotCreateWorkOrderCreditHoldMessageKey => GetKey("MobileCannotCreateWorkOrderCreditHoldMessageKey",
            "A new work order cannot be created for customer {0} because they are currently on credit hold.");
        public virtual string MobileSelectSegmentKey => GetKey("MobileSelectSegmentKey", "Select a Segment");
        public virtual string MobileSelectModifierKey => GetKey("MobileSelectModifierKey", "Select Modifier");
        public virtual string MobileSelectSegmentCallTypeKey => GetKey("MobileSelectSegmentCallTypeKey", "Select Segment Call Type");
        /// <summary>
        /// This and JobDescriptionLabelKey are captions for job fields on the new order screen.
        /// </summary>
        public virtual string JobNumberLabelKey => GetKey("JobNumberLabelKey", "Job Number");
        public virtual string JobDescriptionLabelKey => GetKey("JobDescriptionLabelKey", "Job Description");
        /// <summary>
        /// This is the first label/key pair. The label property passes the value of
        /// NoOpenSegmentsTitleKey, defined two lines down, to GetLabel. Property order in the file
        /// does not matter because each body runs only on access.
        /// </summary>
        public virtual string NoOpenSegmentsTitle => GetLabel(NoOpenSegmentsTitleKey);
        /// <summary>
        /// Because the key is read through a virtual property, a subclass overriding
        /// NoOpenSegmentsBodyKey also changes what this label returns.
        /// </summary>
        public virtual string NoOpenSegmentsBody => GetLabel(NoOpenSegmentsBodyKey);
        /// <summary>
        /// This key property is what the label above reads. It goes through GetKey like every plain
        /// entry.
        /// </summary>
        public virtual string NoOpenSegmentsTitleKey => GetKey("NoOpenSegmentsTitleKey", "No Open Segments");
        /// <summary>
        /// This text gives the reason a line item cannot be made: the Order needs an open segment.
        /// </summary>
        public virtual string NoOpenSegmentsBodyKey => GetKey("NoOpenSegmentsBodyKey", "Order must have an open segment to create a line item");
        //History Header's
        public virtual string MobileHistoryHeaderKey => GetKey("MobileHistoryHeaderKey", "History by Site");
        /// <summary>
        /// The entries with an underscore suffix are per-type history headers that share the
        /// "MobileHistoryHeader" prefix. MobileHistoryHeaderKey itself reads "History by Site".
        /// </summary>
        public virtual string MobileHistoryHeader_SegmentTaskKey => GetKey("MobileHistoryHeader_SegmentTaskKey", "Segment Task");
        public virtual string MobileHistoryHeader_AppointmentKey => GetKey("MobileHistoryHeader_AppointmentKey", "Appointment");
        public virtual string MobileHistoryHeader_InventoryKey => GetKey("MobileHistoryHeader_InventoryKey", "Inventory");
        public virtual string MobileHistoryHeader_InspectionKey => GetKey("MobileHistoryHeader_InspectionKey", "Inspection");
        public virtual string MobileHistoryHeader_LaborKey => GetKey("MobileHistoryHeader_LaborKey", "Labor");
        public virtual string MobileHistoryHeader_ResourceKey => GetKey("MobileHistoryHeader_ResourceKey", "Resource");
        public virtual string MobileHistoryHeader_TaskKey => GetKey("MobileHistoryHeader_TaskKey", "Task");
        /// <summary>
        /// The text tells the user to swipe down to refresh, so it suits a list view that supports
        /// pull-to-refresh.
        /// </summary>
        public virtual string MobileOrderNoHistoryFoundKey => GetKey("MobileOrderNoHistoryFoundKey", "No history found for this site! Swipe down to refresh.");
        /// <summary>
        /// The text ends in a dash with no trailing space.
        /// </summary>
        public virtual string OrderHistoryKey => GetKey("OrderHistoryKey", "History -");
        /// <summary>
        /// This is a label/key pair in the same two-step shape as NoOpenSegmentsTitle. The two "no
        /// history" entries differ: this one speaks of historical documents, and the next speaks of
        /// history in general.
        /// </summary>
        public virtual string MobileNoHistoryAvailable => GetLabel(MobileNoHistoryAvailableKey);
        public virtual string MobileNoHistoryAvailableKey => GetKey("MobileNoHistoryAvailableKey", "No historical documents available for this Order.");
        public virtual string MobileNoOrderHistoryAvailable => GetLabel(MobileNoOrderHistoryAvailableKey);
        public virtual string MobileNoOrderHistoryAvailableKey => GetKey("MobileNoOrderHistoryAvailableKey", "No history available for this Order.");
        /// <summary>
        /// These three pairs are section headers for order history: summaries, inspection reports
        /// and documents. Each label reads its own key property.
        /// </summary>
        public virtual string OrderSummariesHeader => GetLabel(OrderSummariesHeaderKey);
        public virtual string OrderSummariesHeaderKey => GetKey("OrderSummariesHeaderKey", "Order Summaries");
        public virtual string InspectionReportsHeader => GetLabel(InspectionReportsHeaderKey);
        public virtual string InspectionReportsHeaderKey => GetKey("InspectionReportsHeaderKey", "Inspection Reports");
        public virtual string OrderDocumentsHeader => GetLabel(OrderDocumentsHeaderKey);
        public virtual string OrderDocumentsHeaderKey => GetKey("OrderDocumentsHeaderKey", "Order Documents");
        //End History Headers
        public virtual string MobileDeleteTheEntityKey => GetKey("MobileDeleteTheEntityKey", "Delete the {0}?");
        /// <summary>
        /// This warning and the header below also have label counterparts further down, at
        /// MobileUnableToOpenAttachmentWarning and MobileUnableToOpenAttachmentHeader.
        /// </summary>
        public virtual string MobileUnableToOpenAttachmentWarningKey => GetKey("MobileUnableToOpenAttachmentWarningKey",
            "The operating system failed to locate applications to open the attachment.");
        public virtual string MobileUnableToOpenAttachmentHeaderKey => GetKey("MobileUnableToOpenAttachmentHeaderKey", "Unable to Open Attachment");
        /// <summary>
        /// This text and the signature text below stand in when a capture slot is empty.
        /// </summary>
        public virtual string NoImageCapturedKey => GetKey("NoImageCapturedKey", "No Image Captured");
        public virtual string NoSignatureCapturedKey => GetKey("NoSignatureCapturedKey", "No Signature Captured");
        /// <summary>
        /// This is the first of three delete confirmations, scoped from broadest to narrowest: all
        /// attachments, a section's attachments, then one attachment.
        /// </summary>
        public virtual string DeleteAllAttachmentsKey => GetKey("DeleteAllAttachmentsKey", "Are you sure you want to delete all attachments?");
        public virtual string DeleteSectionAttachmentsKey => GetKey("DeleteSectionAttachmentsKey", "Are you sure you want to delete all attachments in this section?");
        /// <summary>
        /// The lookup name is "DeleteCurrentAttachment", without the Key suffix the property has.
        /// The DeleteCurrentAttachment label reads this property, so it looks up that same name.
        /// </summary>
        public virtual string DeleteCurrentAttachmentKey => GetKey("DeleteCurrentAttachment", "Are you sure you want to delete this attachment?");
        //Media/Attachment Capture Classifier
        public virtual string View => GetLabel(ViewKey);
        /// <summary>
        /// ViewKey pairs with the View label just above it. The same label-then-key order holds for
        /// the pairs down to ResultsKey.
        /// </summary>
        public virtual string ViewKey => GetKey("ViewKey", "View");
        public virtual string Download => GetLabel(DownloadKey);
        public virtual string DownloadKey => GetKey("DownloadKey", "Download");
        public virtual string Downloading => GetLabel(DownloadingKey);
        /// <summary>
        /// The text ends in an ellipsis, marking a download still in progress.
        /// </summary>
        public virtual string DownloadingKey => GetKey("DownloadingKey", "Downloading...");
        public virtual string DownloadSizeLimitExceeded => GetLabel(DownloadSizeLimitExceededKey);
        /// <summary>
        /// The text refers to the attachment storage setting, which is captioned by the
        /// AttachmentSettings entries further down.
        /// </summary>
        public virtual string DownloadSizeLimitExceededKey => GetKey("DownloadSizeLimitExceededKey", "Downloading file excceeds attachment storage setting");
        public virtual string DownloadDeleted => GetLabel(DownloadDeletedKey);
        /// <summary>
        /// This text tells the user to redownload when the local copy of an attachment has been
        /// removed.
        /// </summary>
        public virtual string DownloadDeletedKey => GetKey("DownloadDeletedKey", "Attachment was deleted off of device please redownload the attachment");
        public virtual string Attachments => GetLabel(AttachmentsKey);
        public virtual string AttachmentsKey => GetKey("AttachmentsKey", "Attachments");
        public virtual string Top => GetLabel(TopKey);
        /// <summary>
        /// "Top " keeps a trailing space so a number can follow directly, for example "Top 10".
        /// </summary>
        public virtual string TopKey => GetKey("TopKey", "Top ");
        public virtual string Result => GetLabel(ResultKey);
        /// <summary>
        /// Result and Results are separate entries, each with a trailing space, so the singular and
        /// plural can be translated independently.
        /// </summary>
        public virtual string ResultKey => GetKey("ResultKey", "Result ");
        public virtual string Results => GetLabel(ResultsKey);
        public virtual string ResultsKey => GetKey("ResultsKey", "Results ");
        /// <summary>
        /// This is a singular noun with no label counterpart, unlike AttachmentsKey above.
        /// </summary>
        public virtual string MobileAttachmentKey => GetKey("MobileAttachmentKey", "Attachment");
        /// <summary>
        /// These five label properties read keys defined earlier in the file rather than next to
        /// them. Overriding any of those keys changes the matching label here.
        /// </summary>
        public virtual string MobileUnableToOpenAttachmentWarning => GetLabel(MobileUnableToOpenAttachmentWarningKey);
        public virtual string MobileUnableToOpenAttachmentHeader => GetLabel(MobileUnableToOpenAttachmentHeaderKey);
        public virtual string DeleteAllAttachments => GetLabel(DeleteAllAttachmentsKey);
        public virtual string DeleteSectionAttachments => GetLabel(DeleteSectionAttachmentsKey);
        /// <summary>
        /// This label reads DeleteCurrentAttachmentKey, so it inherits that key's suffix-less
        /// lookup name.
        /// </summary>
        public virtual string DeleteCurrentAttachment => GetLabel(DeleteCurrentAttachmentKey);
        //End Media/Attachment Capture Classifier
        //AttachmentSettingsPage
        public virtual string AttachmentSettings => GetLabel(AttachmentSettingsKey);
        /// <summary>
        /// The settings page follows the same label/key pairs, and each label sits directly above
        /// its key.
        /// </summary>
        public virtual string AttachmentSettingsKey => GetKey("AttachmentSettingsKey", "Attachment Settings");
        public virtual string AttachmentStorageCellSubtitle => GetLabel(AttachmentStorageCellSubtitleKey);
        /// <summary>
        /// This subtitle names both settings on the page, retention length and folder size, which
        /// have their own entry titles below.
        /// </summary>
        public virtual string AttachmentStorageCellSubtitleKey => GetKey("AttachmentStorageCellSubtitleKey", "Set the length to retain Attachments and the size of your attachment folder");
        public virtual string StorageSizeEntryTitle => GetLabel(StorageSizeEntryTitleKey);
        /// <summary>
        /// The size and length titles are separate pairs matching the two settings the subtitle
        /// mentions.
        /// </summary>
        public virtual string StorageSizeEntryTitleKey => GetKey("StorageSizeEntryTitleKey", "Attachment Storage Size");
        public virtual string StorageLengthEntryTitle => GetLabel(StorageLengthEntryTitleKey);
        public virtual string StorageLengthEntryTitleKey => GetKey("StorageLengthEntryTitleKey", "Attachment Storage Length");
        public virtual string CurrentStorageSizeLabel => GetLabel(CurrentStorageSizeLabelKey);
        /// <summary>
        /// The text ends in ": " so the current size value can be appended after it.
        /// </summary>
        public virtual string CurrentStorageSizeLabelKey => GetKey("CurrentStorageSizeLabelKey", "Current Size of Attachments Stored: ");
        //End AttachmentSettingPage
        //OrderEquipmentRepairItemEntryVM
        public virtual string SerialNumbersKey => GetKey("SerialNumbersKey", "Serial Numbers");
        /// <summary>
        /// This entry and SelectedRepairItemKey differ in wording: one is the making action, the
        /// other the chosen item.
        /// </summary>
        public virtual string MakeRepairItemKey => GetKey("MakeRepairItemKey", "Make Repair Item");
        public virtual string SelectedRepairItemKey => GetKey("SelectedRepairItemKey", "Selected Repair Item");
        /// <summary>
        /// This text offers adding equipment from inventory. Which inventory is chosen is captioned
        /// by the InventorySource entries below.
        /// </summary>
        public virtual string MobileAddEquipmentFromInventoryKey => GetKey("MobileAddEquipmentFromInventoryKey", "Add Equipment From Inventory");
        //InventorySourceVM
        public virtual string InventorySourceTitle => GetLabel(InventorySourceTitleKey);
        /// <summary>
        /// The inventory source pairs follow the label/key pattern. The property names
        /// TechInventory and MasterInventory differ from their texts, "My Inventory" and "Inventory
        /// Master".
        /// </summary>
        public virtual string InventorySourceTitleKey => GetKey("InventorySourceTitleKey", "Choose An Inventory Source");
        public virtual string TechInventory => GetLabel(TechInventoryKey);
        public virtual string TechInventoryKey => GetKey("TechInventoryKey", "My Inventory");
        public virtual string MasterInventory => GetLabel(MasterInventoryKey);
        public virtual string MasterInventoryKey => GetKey("MasterInventoryKey", "Inventory Master");

        //OrderDevice
        public virtual string MobileConfirmDeleteReadingKey => GetKey("MobileConfirmDeleteReadingKey", "Are you sure you want to delete the \"{0}\" reading?");
        /// <summary>
        /// The entries that follow caption equipment, components, meters and readings for an order
        /// device.
        /// </summary>
        public virtual string MobileDateReadKey => GetKey("MobileDateReadKey", "Date Read");
        public virtual string EquipmentKey => GetKey("EquipmentKey", "Equipment");
        public virtual string ComponentsKey => GetKey("ComponentsKey", "Components");
        public virtual string ComponentKey => GetKey("ComponentKey", "Component");
        public virtual string MeterKey => GetKey("MeterKey", "Meter");
        public virtual string MobileNewMeterKey => GetKey("MobileNewMeterKey", "New Meter");
        public virtual string MetersKey => GetKey("MetersKey", "Meters");
        public virtual string ReadingKey => GetKey("ReadingKey", "Reading");
        public virtual string MobileReadingsKey => GetKey("MobileReadingsKey", "Readings");
        public virtual string MobileReadingDetailsKey => GetKey("MobileReadingDetailsKey", "Reading Details");
        /// <summary>
        /// Unlike its neighbours, this text starts in lower case.
        /// </summary>
        public virtual string MobileMeterNoPreviousReadingKey => GetKey("MobileMeterNoPreviousReadingKey", "no previous reading");
        public virtual string MobileMeterUnableToDeleteKey => GetKey("MobileMeterUnableToDeleteKey", "Unable to delete");
        public virtual string MobileTypeKey => GetKey("MobileTypeKey", "Type");
        public virtual string MobileLastReadingKey => GetKey("MobileLastReadingKey", "Last Reading");
        /// <summary>
        /// This title goes with the description text below, which adds the reading count.
        /// </summary>
        public virtual string MobileDeleteMeterTitleKey => GetKey("MobileDeleteMeterTitleKey", "Are you sure you want to delete this meter?");
        /// <summary>
        /// {0} is the number of readings on the meter. Formatting with 3 reads "You have 3
        /// reading(s) on this meter, are you sure you want to delete?"
        /// </summary>
        public virtual string MobileDeleteMeterDescriptionKey => GetKey("MobileDeleteMeterDescriptionKey", "You have {0} reading(s) on this meter, are you sure you want to delete?");
        public virtual string MobileMeterNameKey => GetKey("MobileMeterNameKey", "Meter Name");
        public virtual string MobileEquipmentNameKey => GetKey("MobileEquipmentNameKey", "Equipment Name");
        /// <summary>
        /// This is a separate caption from MobileEquipmentNameKey, so number and name can be shown
        /// as two fields.
        /// </summary>
        public virtual string EquipmentNumberKey => GetKey("EquipmentNumberKey", "Equipment Number");
        public virtual string MobileMeasurementUnitKey => GetKey("MobileMeasurementUnitKey", "Measurement Unit");
        //OrderEquipmentsRepairItem
        public virtual string RepairItemKey => GetKey("RepairItemKey", "Repair Item");
        /// <summary>
        /// This is the plural counterpart of RepairItemKey, a separate lookup.
        /// </summary>
        public virtual string RepairItemsKey => GetKey("RepairItemsKey", "Repair Items");
        public virtual string MobileRepairItemHeaderKey => GetKey("MobileRepairItemHeaderKey", "Repair Item Info");
        /// <summary>
        /// The header and notes captions for a repair item each add a word to the singular name.
        /// </summary>
        public virtual string MobileRepairItemNotesKey => GetKey("MobileRepairItemNotesKey", "Repair Item Notes");
        //OrderEquipmentRepairItemEntryVM
        public virtual string MobileInventoryShowingLimitOfResultsKey => GetKey("MobileInventoryShowingLimitOfResultsKey", "Showing {0} of {1} results");
        /// <summary>
        /// There are separate singular and plural texts, each with {0} for the count. The choice
        /// between them is left to the caller, so formatting this one with 1 reads "Showing 1
        /// result".
        /// </summary>
        public virtual string MobileInventoryShowingResultKey => GetKey("MobileInventoryShowingResultKey", "Showing {0} result");
        /// <summary>
        /// This is the plural form. For example, formatting with 5 reads "Showing 5 results", and
        /// the limited form above, formatted with 12 and 40, reads "Showing 12 of 40 results".
        /// </summary>
        public virtual string MobileInventoryShowingResultsKey => GetKey("MobileInventoryShowingResultsKey", "Showing {0} results");
        /// <summary>
        /// The title ends in an exclamation mark and is paired with the body below.
        /// </summary>
        public virtual string MobileInventoryLimitReachedTitleKey => GetKey("MobileInventoryLimitReachedTitleKey", "Limit Reached!");
        /// <summary>
        /// {0} is the quantity that sets the maximum number of serial numbers that can be
        /// associated.
        /// </summary>
        public virtual string MobileInventoryLimitReachedBodyKey => GetKey("MobileInventoryLimitReachedBodyKey",
            "Unable to associate any more serial numbers because you have reached the max available, based on the quantity of {0}.");
        //OrderEquipmentDetails
        public virtual string InventoryNumberKey => GetKey("InventoryNumberKey", "Inventory Number");
        /// <summary>
        /// This and the manufacturer entry are short captions. InventoryNumberKey holds the long
        /// "Inventory Number" form.
        /// </summary>
        public virtual string MobileShortInventoryNumberKey => GetKey("MobileShortInventoryNumberKey", "Inventory No.");
        public virtual string MobileShortManufacturerNumberKey => GetKey("MobileShortManufacturerNumberKey", "Manufacturer Item No.");
        public virtual string ManufacturerKey => GetKey("ManufacturerKey", "Manufacturer");
        public virtual string ModelKey => GetKey("ModelKey", "Model");
        public virtual string NewEquipmentKey => GetKey("NewEquipmentKey", "New Equipment");
        /// <summary>
        /// The question header and detail below ask whether to set the Equipment location to the
        /// current location.
        /// </summary>
        public virtual string MobileSetLocationHeaderKey => GetKey("MobileSetLocationHeaderKey", "Set Location?");
        public virtual string MobileSetLocationDetailKey => GetKey("MobileSetLocationDetailKey", "Set Equipment location to current location?");
        /// <summary>
        /// This header is a separate entry from LocationNotFoundHeaderKey, with different wording,
        /// "Not Available" instead of "Not Found".
        /// </summary>
        public virtual string MobileLocationNotAvailableHeaderKey => GetKey("MobileLocationNotAvailableHeaderKey", "Location Not Available");
        public virtual string MobileEquipmentAtThisSiteKey => GetKey("MobileEquipmentAtThisSiteKey", "Equipment At This Site");
        /// <summary>
        /// These are the notes caption for equipment, alongside the site equipment list caption
        /// above.
        /// </summary>
        public virtual string MobileEquipmentNotesKey => GetKey("MobileEquipmentNotesKey", "Equipment Notes");
        //OrderEquipmentRepairItemList
        public virtual string MobileNoRepairItemFoundKey => GetKey("MobileNoRepairItemFoundKey", "No Repair Item Found");
        //OrderRepairItemView
        public virtual string MobileSerialNumberKey => GetKey("MobileSerialNumberKey", "Serial Number");
        /// <summary>
        /// {0} is the serial number searched for. Formatting with "SN42" reads "Could not find
        /// Repair Item with serial number SN42".
        /// </summary>
        public virtual string MobileNoRepairItemWithThisSerialNumberFormatKey => GetKey("MobileNoRepairItemWithThisSerialNumberFormatKey",
            "Could not find Repair Item with serial number {0}");
        /// <summary>
        /// This text and the next start with "- ", unlike the other entries.
        /// </summary>
        public virtual string MobileVerifySerialNumberKey => GetKey("MobileVerifySerialNumberKey", "- Please verify serial number");
        /// <summary>
        /// This is the second "- " text, shown when the serial number is null, next to the
        /// verify-serial-number text above.
        /// </summary>
        public virtual string MobileSerialNumberCannotBeNullKey => GetKey("MobileSerialNumberCannotBeNullKey", "- Serial number cannot be null");
        
        #endregion //End views
    }
}
