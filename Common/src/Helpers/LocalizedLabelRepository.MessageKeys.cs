using System;
using System.Collections.Generic;

using Common.Services;
using Pelravel.Localization.Interfaces;

namespace Common.Helpers
{
	/// <summary>
	/// This class should be the primary interface between building user facing text (text labels) and 
	/// looking into the resomce files.This allows one to clearly define the 
	/// key.This is preferred since if a will want to gather context around a certain string
	/// </summary>
	public partial class LocalizedLabelRepository : ILLR, IViewModelLocalization, ICommonLocalization, IMediaLocalization, IDoubleCellLocalization, IViewLocalization, IOSSettingsLocalization
	{
		/// <summary>
		/// Properties are virtual, so a derived repository can override individual wordings without
		/// touching this catalogue.
		/// </summary>
		public virtual string MobileConnectionTestSuccessKey
		{
			// Every property in this class follows the same pattern: nameof supplies the property
			// name as the lookup key, and the second argument is the built-in English wording.
			// Renaming a property therefore changes the key it looks up, so existing translations
			// stored under the old name would no longer match.
			get { return GetKey(nameof(MobileConnectionTestSuccessKey), "Connection test was successful."); }
		}

		public virtual string MobileCompleteAllFieldsErrorKey
		{
			get { return GetKey(nameof(MobileCompleteAllFieldsErrorKey), "You need to complete all of the required fields first."); }
		}

		public virtual string MobileSyncErrorExportKey
		{
			get { return GetKey(nameof(MobileSyncErrorExportKey), "Sync Error Export"); }
		}

		public virtual string MobileNoErrorsToSendTitleKey
		{
			get { return GetKey(nameof(MobileNoErrorsToSendTitleKey), "No Errors To Send"); }
		}

		public virtual string MobileNoErrorsToSendDescriptionKey
		{
			get { return GetKey(nameof(MobileNoErrorsToSendDescriptionKey), "No Recent Sync Failures To Send."); }
		}

		public virtual string MobileEmailNotSupportedErrorKey
		{
			get { return GetKey(nameof(MobileEmailNotSupportedErrorKey), "Email is not supported on this device"); }
		}

		public virtual string MobileNothingToDisplayErrorKey
		{
			get { return GetKey(nameof(MobileNothingToDisplayErrorKey), "There are no lines or appointments in the selected order."); }
		}

		public virtual string MobileNothingToDisplayTitleKey
		{
			get { return GetKey(nameof(MobileNothingToDisplayTitleKey), "Nothing to display"); }
		}

		public virtual string MobileNoOrdersOnDeviceErrorKey
		{
			get { return GetKey(nameof(MobileNoOrdersOnDeviceErrorKey), "No orders found on device. Please try syncing again."); }
		}

		public virtual string MobileCannotAddErrorKey
		{
			// {0} is filled with the name of the entity that cannot be added. Translations must
			// keep a {0} placeholder for it.
			get { return GetKey(nameof(MobileCannotAddErrorKey), "Cannot add {0}."); }
		}

		public virtual string MobileNoEntityTitleKey
		{
			// {0} is the entity name, for example "No Meter". It pairs with the description below,
			// which uses the same argument.
			get { return GetKey(nameof(MobileNoEntityTitleKey), "No {0}"); }
		}

		public virtual string MobileNoEntityDescriptionKey
		{
			get { return GetKey(nameof(MobileNoEntityDescriptionKey), "No {0} exists to delete."); }
		}

		public virtual string MobileParameterWasNullErrorKey
		{
			get { return GetKey(nameof(MobileParameterWasNullErrorKey), "The parameter passed to action was null"); }
		}

		public virtual string MobileNeedGalleryAccessHeaderKey
		{
			get { return GetKey(nameof(MobileNeedGalleryAccessHeaderKey), "Need Gallery Access"); }
		}

		public virtual string MobileNeedGalleryAccessErrorKey
		{
			get { return GetKey(nameof(MobileNeedGalleryAccessErrorKey), "The app needs to access the gallery to complete this action"); }
		}

		public virtual string MobilePleaseEnableGalleryAccessKey
		{
			get { return GetKey(nameof(MobilePleaseEnableGalleryAccessKey), "Please enable gallery access in the Settings Application."); }
		}

		public virtual string MobileNeedCameraHeaderKey
		{
			get { return GetKey(nameof(MobileNeedCameraHeaderKey), "Need Camera"); }
		}

		public virtual string MobileNeedCameraErrorKey
		{
			get { return GetKey(nameof(MobileNeedCameraErrorKey), "The app needs to access the camera in order to complete this action"); }
		}

		public virtual string MobileAccessDeniedHeaderKey
		{
			get { return GetKey(nameof(MobileAccessDeniedHeaderKey), "Access Denied"); }
		}

		public virtual string MobileAccessDeniedErrorKey
		{
			get { return GetKey(nameof(MobileAccessDeniedErrorKey), "Please enable camera access in the Settings Application."); }
		}

		public virtual string MobileUnableToOpenAttachmentErrorKey
		{
			get { return GetKey(nameof(MobileUnableToOpenAttachmentErrorKey), "The operating system failed to locate applications to open the attachment."); }
		}

		public virtual string MobileUnableToInitializeErrorKey
		{
			// {0} names the component that failed to initialise.
			get { return GetKey(nameof(MobileUnableToInitializeErrorKey), "Unable to initalize the {0}"); }
		}

		public virtual string MobileNoAssociatedLocationErrorKey
		{
			get { return GetKey(nameof(MobileNoAssociatedLocationErrorKey), "This item currently does not have a location associated with it."); }
		}

		public virtual string MobileErrorLoadingSubInspectionHeaderKey
		{
			get { return GetKey(nameof(MobileErrorLoadingSubInspectionHeaderKey), "Error Loading SubInspection"); }
		}

		public virtual string MobileErrorLoadingSubInspectionErrorKey
		{
			get { return GetKey(nameof(MobileErrorLoadingSubInspectionErrorKey), "Sub Inspection is syncing. Please wait a moment and try again."); }
		}

		public virtual string MobileErrorCapturingSignatureHeaderKey
		{
			get { return GetKey(nameof(MobileErrorCapturingSignatureHeaderKey), "Error Capturing Signature"); }
		}

		public virtual string MobileErrorCapturingSignatureErrorKey
		{
			get { return GetKey(nameof(MobileErrorCapturingSignatureErrorKey), "There was an issue with the signature. Please try again."); }
		}

		public virtual string MobileOverwriteKey
		{
			get { return GetKey(nameof(MobileOverwriteKey), "Overwrite"); }
		}

		public virtual string MobileOverwriteDescriptionKey
		{
			// {0} names the item being replaced. Signatures have their own fixed wording in the
			// next property.
			get { return GetKey(nameof(MobileOverwriteDescriptionKey), "Overwrite the old {0}?"); }
		}

		public virtual string MobileOverwriteSignatureKey
		{
			get { return GetKey(nameof(MobileOverwriteSignatureKey), "Overwrite the old signature?"); }
		}

		public virtual string MobileNoSignatureHeaderKey
		{
			get { return GetKey(nameof(MobileNoSignatureHeaderKey), "No Signature"); }
		}

		public virtual string MobileNoSignatureErrorKey
		{
			get { return GetKey(nameof(MobileNoSignatureErrorKey), "No signature to view, please create a signature."); }
		}

		public virtual string MobileInvalidValueErrorKey
		{
			get { return GetKey(nameof(MobileInvalidValueErrorKey), "This value is invalid and will cause an error!  Please change before syncing."); }
		}

		public virtual string MobileDataEntryWarningTitleKey
		{
			get { return GetKey(nameof(MobileDataEntryWarningTitleKey), "Data Entry Warning"); }
		}

		public virtual string MobileDataEntryWarningDescriptionKey
		{
			get { return GetKey(nameof(MobileDataEntryWarningDescriptionKey), "Please ensure your new entry is not less than your most recent entry."); }
		}

		public virtual string MobileDataLoadFailedHeaderKey
		{
			get { return GetKey(nameof(MobileDataLoadFailedHeaderKey), "Data Load Failed!"); }
		}

		public virtual string MobileDataLoadFailedErrorKey
		{
			get { return GetKey(nameof(MobileDataLoadFailedErrorKey), "Error occurred while loading data. Data Sorting might be configured improperly."); }
		}

		public virtual string MobileNoOrderSummaryErrorMessageKey
		{
			get { return GetKey(nameof(MobileNoOrderSummaryErrorMessageKey), "There was an error sending your order to back office. An order summary will not be generated. Please try syncing again or contact your office."); }
		}

		public virtual string MobileContinueAnywaysKey
		{
			get { return GetKey(nameof(MobileContinueAnywaysKey), "Continue Anyways"); }
		}

		public virtual string MobileValueExceedsLimitWarningKey
		{
			// {0} is the limit value. The sentence is a question, so it is shown alongside a
			// choice rather than as a plain notice.
			get { return GetKey(nameof(MobileValueExceedsLimitWarningKey), "The value specified exceeds the limit {0}, are you sure you want to enter a value that exceeds the limit?"); }
		}

		public virtual string MobileNoMeterTypesFoundErrorKey
		{
			get { return GetKey(nameof(MobileNoMeterTypesFoundErrorKey), "No meter types found! Cannot add meter."); }
		}

		public virtual string MobileCannotReadMeterErrorKey
		{
			get { return GetKey(nameof(MobileCannotReadMeterErrorKey), "Unable to add reading to the meter"); }
		}

		/// <summary>
		/// <para>When updating fails, this is the general message to display to the end user as to what occurred, separate messages will be displayed to indicate what the reason was for failing to update record. This is generally for either View Fields or Custom Fields. {0} will be replaced with the label of the field being updated</para>
		/// </summary>
		public virtual string MobileErrorUpdatingKey
		{
			// {0} is the label of the field being updated, as the summary says. A title like this
			// is shown with a separate reason message.
			get { return GetKey(nameof(MobileErrorUpdatingKey), "Error Updating {0}"); }
		}

		/// <summary>
		/// <para>This is the general messages that only occurs when the service rep is unable to update a record, meaning new and not created records.  Typically this message will not occur.</para>
		/// </summary>
		public virtual string MobileGeneralUpdateErrorKey
		{
			get { return GetKey(nameof(MobileGeneralUpdateErrorKey), "An error occurred while updating the record. The field will be reset to its previous value. Please try the update again."); }
		}

		/// <summary>
		/// <para>When a field is configured wrong, this message displays to inform the Service Rep that something is wrong with the configuration so they can report to the business unit or office manager.</para>
		/// </summary>
		public virtual string MobileCannotSaveProvidedValueKey
		{
			get { return GetKey(nameof(MobileCannotSaveProvidedValueKey), "Unable to save the value provided, please try again."); }
		}

		/// <summary>
		/// <para>Message is displayed when the service rep is unable to export data either due to device constraints, or other unknown reasons.</para>
		/// </summary>
		public virtual string MobileCannotExportDataKey
		{
			get { return GetKey(nameof(MobileCannotExportDataKey), "Emailing your exported data is not supported on this device."); }
		}

		/// <summary>
		/// <para>When exporting data, message is displayed when the system cannot locate an appropriate storage area to export.</para>
		/// </summary>
		public virtual string MobileExportFailedHeaderKey
		{
			get { return GetKey(nameof(MobileExportFailedHeaderKey), "Export Failed!"); }
		}

		/// <summary>
		/// <para>When exporting data, message is displayed when neither export method (copy or email) are locatable as having failed to export.</para>
		/// </summary>
		public virtual string MobileExportFailedErrorKey
		{
			get { return GetKey(nameof(MobileExportFailedErrorKey), "Your data was not exported"); }
		}

		/// <summary>
		/// <para>When importing data, a message is displayed warning the user that data will be lost if they overwrite their current database with a new one.</para>
		/// </summary>
		public virtual string MobileOverwriteDatabaseWarningKey
		{
			get { return GetKey(nameof(MobileOverwriteDatabaseWarningKey), "There is a database that already exists with that name, do you want to overwrite it?"); }
		}

		public virtual string MobileImportScheduledSuccessKey
		{
			get { return GetKey(nameof(MobileImportScheduledSuccessKey), "The next attempt to login will be against the imported database"); }
		}

		/// <summary>
		/// <para>When importing data, a message is displayed warning the user that the import cannot otherwise move/import the database based on device configuration.</para>
		/// </summary>
		public virtual string MobileImportFailedHeaderKey
		{
			get { return GetKey(nameof(MobileImportFailedHeaderKey), "Import Failed!"); }
		}

		/// <summary>
		/// <para>When importing data, message is displayed when neither import method (paste or email) are locatable as having failed to import.</para>
		/// </summary>
		public virtual string MobileImportFailedErrorKey
		{
			get { return GetKey(nameof(MobileImportFailedErrorKey), "Your data was not imported"); }
		}

		/// <summary>
		/// <para>When a service rep indicates they want to sync a record, if no appointments are found on the device, this message is displayed.</para>
		/// </summary>
		public virtual string MobileUnableToLocateAnyAppointmentsKey
		{
			get { return GetKey(nameof(MobileUnableToLocateAnyAppointmentsKey), "Unable to locate any appointments"); }
		}

		public virtual string MobileFailedToRetrieveLocationsKey
		{
			get { return GetKey(nameof(MobileFailedToRetrieveLocationsKey), "Failed to retrieve locations from server."); }
		}

		/// <summary>
		/// <para>This header key is used when a service rep is attempting to locate an appointment, currently available only during inspection check-in.</para>
		/// </summary>
		public virtual string MobileNoAppointmentHeadingKey
		{
			get { return GetKey(nameof(MobileNoAppointmentHeadingKey), "No Appointment"); }
		}

		/// <summary>
		/// <para>This warning is used when attempting to locate an appointment but the system is not able to locate the appointment based on the criteria provided.</para>
		/// </summary>
		public virtual string MobileNoAppointmentWarningKey
		{
			get { return GetKey(nameof(MobileNoAppointmentWarningKey), "There is no appointment to complete. Please try again."); }
		}

		/// <summary>
		/// <para>A generic title when an error needs to be conveyed to the user.</para>
		/// </summary>
		public virtual string MobileGeneralErrorKey
		{
			get { return GetKey(nameof(MobileGeneralErrorKey), "Error"); }
		}

		/// <summary>
		/// <para>This message is used when a previously provided URL is no longer a valid URL, meaning somehow the URL is no longer valid and needs to be corrected</para>
		/// </summary>
		public virtual string MobileUrlInvalidErrorKey
		{
			get { return GetKey(nameof(MobileUrlInvalidErrorKey), "Please enter a valid URL and try again."); }
		}

		/// <summary>
		/// <para>This message is used when a service rep provides a company name that does not have a fully operating server.</para>
		/// </summary>
		public virtual string MobileSiteDownErrorKey
		{
			get { return GetKey(nameof(MobileSiteDownErrorKey), "The site appears to be down, please try again later."); }
		}

		/// <summary>
		/// <para>This message is useful when there is an issue with the website you were attempting to contact.</para>
		/// </summary>
		public virtual string MobileRequestErrorKey
		{
			get { return GetKey(nameof(MobileRequestErrorKey), "R There was an error making your request"); }
		}

		/// <summary>
		/// <para>A generic error message meant to distinguish something went wrong with the app's end.</para>
		/// </summary>
		public virtual string MobileErrorGatheringCompanyDataKey
		{
			get { return GetKey(nameof(MobileErrorGatheringCompanyDataKey), "There was an error with gathering your company data. Please try again."); }
		}

		/// <summary>
		/// <para>A generic title for when the task failed.</para>
		/// </summary>
		public virtual string MobileFailureKey
		{
			get { return GetKey(nameof(MobileFailureKey), "Failure!"); }
		}

		/// <summary>
		/// <para>A generic title for when a feature is not allowed.</para>
		/// </summary>
		public virtual string MobileNotSupportedKey
		{
			get { return GetKey(nameof(MobileNotSupportedKey), "Not Supported"); }
		}

		/// <summary>
		/// <para>A message displayed when the device fails to find the hostname provided.</para>
		/// </summary>
		public virtual string MobileUnknownHostErrorKey
		{
			get { return GetKey(nameof(MobileUnknownHostErrorKey), "A server with the specified hostname could not be found."); }
		}

		public virtual string MobileDeviceNotSupportedMessageKey
		{
			get { return GetKey(nameof(MobileDeviceNotSupportedMessageKey), "We're sorry, it appears your device does not support this feature."); }
		}

		/// <summary>
		/// These keys lack the "Mobile" prefix that most others carry. Because the key is the
		/// property name, adding the prefix would change the lookup key.
		/// </summary>
		public virtual string UnableToSyncKey
		{
			get { return GetKey(nameof(UnableToSyncKey), "Unable to sync"); }
		}

		public virtual string UnableToSyncRightNowKey
		{
			get { return GetKey(nameof(UnableToSyncRightNowKey), "Unable to perform a sync right now."); }
		}

		public virtual string NoSyncMessageKey
		{
			get { return GetKey(nameof(NoSyncMessageKey), "No Sync Message"); }
		}

		public virtual string MobileNoDataKey
		{
			get { return GetKey(nameof(MobileNoDataKey), "No Data"); }
		}

		public virtual string MobileNoDataMessageKey
		{
			get { return GetKey(nameof(MobileNoDataMessageKey), "The application is not currently storing any data."); }
		}

		public virtual string MobileNoTechsMessageKey
		{
			get { return GetKey(nameof(MobileNoTechsMessageKey), "User not associated with any service techs."); }
		}

		public virtual string MobileWarningKey
		{
			get { return GetKey(nameof(MobileWarningKey), "Warning"); }
		}

		public virtual string MobileSyncErrorKey
		{
			get { return GetKey(nameof(MobileSyncErrorKey), "Sync Error"); }
		}

		/// <summary>
		/// The property name has no "Key" suffix, and that name itself is the lookup key. Renaming
		/// it to match the others would break existing translations.
		/// </summary>
		public virtual string SyncErrors
		{
			get { return GetKey(nameof(SyncErrors), "Sync Errors"); }
		}

		public virtual string MobileSyncErrorListKey
		{
			get { return GetKey(nameof(MobileSyncErrorListKey), "Sync Error List"); }
		}

		public virtual string MobileUseNewSyncHeaderKey
		{
			get { return GetKey(nameof(MobileUseNewSyncHeaderKey), "Use New Sync"); }
		}

		public virtual string MobileErrorAddingNewInventoryKey
		{
			get { return GetKey(nameof(MobileErrorAddingNewInventoryKey), "Error Adding New Inventory Item"); }
		}

		public virtual string MobileErrorPostingNewKey
		{
			// {0} names the kind of record whose posting failed.
			get { return GetKey(nameof(MobileErrorPostingNewKey), "Error Posting New {0}"); }
		}

		/// <summary>
		/// Despite the "Regex" name, the fallback text is specifically about phone numbers.
		/// </summary>
		public virtual string MobileRegexNoMatchFoundKey
		{
			get { return GetKey(nameof(MobileRegexNoMatchFoundKey), "No phone numbers were found in the content."); }
		}

		public virtual string MobileExternalAppNotFoundErrorKey
		{
			get { return GetKey(nameof(MobileExternalAppNotFoundErrorKey), "Requested app is not found on this device"); }
		}

		/// <summary>
		/// When a phone number to select from is displayed. This message goes above the options.
		/// </summary>
		public virtual string MobileRegexParsedSelectionTitleKey
		{
			get { return GetKey(nameof(MobileRegexParsedSelectionTitleKey), "Select a phone number:"); }
		}

		/// <summary>
		/// Error message that's displayed when an app cannot complete a call on the the specified device (ie: Tablet)
		/// </summary>
		public virtual string MobileCallNotSupportedKey
		{
			get { return GetKey(nameof(MobileCallNotSupportedKey), "Making a call is not supported on this device."); }
		}

		/// <summary>
		/// Message key when used in the settings section.
		/// </summary>
		public virtual string InsightsCollectDiagnosticInformationKey
		{
			get { return GetKey(nameof(InsightsCollectDiagnosticInformationKey), "Collect Diagnostic Information"); }
		}

		#region WB Corebase - Punch Clock
		/// <summary>
		/// This message key is used when the RetailAppSettings: AssociateLaborWithPunchClock is on and the user is on the Punch Clock list view.  When selecting the option to delete a punch clock, first the delete timer will appear with this label, and then the confirm delete timer will pop up asking if the tech wishes to update the punch clock and labor as well.
		/// </summary>
		public virtual string MobileDeleteTimerPunchClockKey
		{
			get { return GetKey(nameof(MobileDeleteTimerPunchClockKey), "Delete Timer"); }
		}

		/// <summary>
		/// This message key is used when the RetailAppSettings: OfflineLaborModificationEnabled option is on and the user is on the Punch Clock list view.  When selecting the option to stop a punch clock, first the stop timer will appear with this label, and then the confirm stop timer will pop up asking if the tech wishes to update the punch clock and labor as well.
		/// </summary>
		public virtual string MobileStopTimerPunchClockKey
		{
			get { return GetKey(nameof(MobileStopTimerPunchClockKey), "Stop Timer"); }
		}

		/// <summary>
		/// This message key is used when the RetailAppSettings: OfflineLaborModificationEnabled option is on and the user is on the Punch Clock list view.  When selecting the option to start a punch clock, first the start timer will appear with this label, and then the confirm start timer will pop up asking if the tech wishes to update the punch clock and labor as well.
		/// </summary>
		public virtual string MobileStartTimerPunchClockKey
		{
			get { return GetKey(nameof(MobileStartTimerPunchClockKey), "Start Timer"); }
		}

		/// <summary>
		/// This message key is used when the RetailAppSettings: OfflineLaborModificationEnabled option is on and the user is on the Punch Clock list view and is attempting to save a punch clock that does not have an End Time.  This option is not really relevant when working at a desk, but in the field when clocking a tech out who is at a vehicle, sometimes the tech may receive a call, log a job in our APS Server and close the labor, and press End Timer on the vehicle, while by default the Punch Clock prevents you from starting a clock again until you have pressed End Timer again, this will resolve the punch clock by adding the end time and closing the punch clock.
		/// </summary>
		public virtual string MobileEndTimeRequiredTitlePunchClockKey
		{
			get { return GetKey(nameof(MobileEndTimeRequiredTitlePunchClockKey), "End Time Required!"); }
		}

		/// <summary>
		/// This message key is used when the RetailAppSettings: OfflineLaborModificationEnabled option is on and the user is on the Punch Clock list view and is attempting to save a punch clock that does not have an End Time.  This option is not really relevant when working at a desk, but in the field when clocking a tech out who is at a vehicle, sometimes the tech may receive a call, log a job in our APS Server and close the labor, and press End Timer on the vehicle, while by default the Punch Clock prevents you from starting a clock again until you have pressed End Timer again, this will resolve the punch clock by adding the end time and closing the punch clock.
		/// </summary>
		public virtual string MobileEndTimeRequiredDescriptionPunchClockKey
		{
			get { return GetKey(nameof(MobileEndTimeRequiredDescriptionPunchClockKey), "The Punch Clock must have an End Time"); }
		}

		/// <summary>
		/// This message key is used when the RetailAppSettings: OfflineLaborModificationEnabled option is on and the user is on the Punch Clock list view and they have selected to modify the Start or End punch clock value, the app will validate to ensure the start time and end time values are valid, that the start time is on or before the end time provided.
		/// </summary>
		public virtual string MobileInvalidEndTimeTitlePunchClockKey
		{
			get { return GetKey(nameof(MobileInvalidEndTimeTitlePunchClockKey), "Invalid End Time!"); }
		}

		/// <summary>
		/// This message key is used when the RetailAppSettings: OfflineLaborModificationEnabled option is on and the user is on the Punch Clock list view and they have selected to modify the Start or End punch clock value, the app will validate to ensure the start time and end time values are valid, that the start time is on or before the end time provided.
		/// </summary>
		public virtual string MobileInvalidEndTimeDescriptionPunchClockKey
		{
			get { return GetKey(nameof(MobileInvalidEndTimeDescriptionPunchClockKey), "The end time cannot be earlier than the start time!"); }
		}

		/// <summary>
		/// This message key is used when the RetailAppSettings: OfflineLaborModificationEnabled option is on and the user is on the Punch Clock list view and they have selected to modify the Start or End punch clock value, the app will validate to ensure the start time and end time values are valid, that the start time is on or before the end time provided.
		/// </summary>
		public virtual string MobileInvalidStartTimeDescriptionPunchClockKey
		{
			get { return GetKey(nameof(MobileInvalidStartTimeDescriptionPunchClockKey), "The start time cannot be later than the end time!"); }
		}

		/// <summary>
		/// This message key is used when the RetailAppSettings: OfflineLaborModificationEnabled option is on and the user is on the Punch Clock list view and they have selected to modify the Start or End punch clock value, the app will validate to ensure the start time and end time values are valid, that the start time is on or before the end time provided.
		/// </summary>
		public virtual string MobileInvalidStartTimeTitlePunchClockKey
		{
			get { return GetKey(nameof(MobileInvalidStartTimeTitlePunchClockKey), "Invalid Start Time!"); }
		}

		/// <summary>
		/// This message key is used when the RetailAppSettings: OfflineLaborModificationEnabled option is on and the user is on the Punch Clock list view and is attempting to save a punch clock that does not have a Start Time.  This option is not really relevant when working at a desk, but in the field for most Service Rep's they should always have a start time. 
		/// </summary>
		public virtual string MobileStartTimeRequiredTitlePunchClockKey
		{
			get { return GetKey(nameof(MobileStartTimeRequiredTitlePunchClockKey), "Start Time Required"); }
		}

		/// <summary>
		/// This message key is used when the RetailAppSettings: OfflineLaborModificationEnabled option is on and the user is on the Punch Clock list view and is attempting to save a punch clock that does not have a Start Time.  This option is not really relevant when working at a desk, but in the field for most Service Rep's they should always have a start time. 
		/// </summary>
		public virtual string MobileStartTimeRequiredDescriptionPunchClockKey
		{
			get { return GetKey(nameof(MobileStartTimeRequiredDescriptionPunchClockKey), "The Punch Clock must have a Start Time."); }
		}

		/// <summary>
		/// This message key is used when the RetailAppSettings: AssociateLaborWithPunchClock option is in when the user selects to remove the tech from the punch clock. Since the business unit option associates a punch clock with all of its associated labor then the punch clock must be deleted.
		/// </summary>
		public virtual string MobileRemoveTechFromPunchClockKey
		{
			// Under AssociateLaborWithPunchClock, removing a tech means deleting the punch clock,
			// as the summary explains. This prompt therefore leads into a destructive action.
			get { return GetKey(nameof(MobileRemoveTechFromPunchClockKey), "Remove tech from punch clock?"); }
		}

		/// <summary>
		/// This message key is used when the RetailAppSettings: AssociateLaborWithPunchClock option is in when the user selects to add a new punch clock to the order.
		/// </summary>
		public virtual string MobileNewPunchClockKey
		{
			get { return GetKey(nameof(MobileNewPunchClockKey), "New Punch Clock"); }
		}

		/// <summary>
		/// This message key is used when the RetailAppSettings: AssociateLaborWithPunchClock option is in when the user selects to add a new tech to an already existing punch clock but the punch clock has no labor entry to be associated the technician with.
		/// </summary>
		public virtual string MobilePunchClockNoLaborDescriptionKey
		{
			get { return GetKey(nameof(MobilePunchClockNoLaborDescriptionKey), "There is no Labor Entry for this tech."); }
		}

		/// <summary>
		/// This message key is used when the RetailAppSettings: AssociateLaborWithPunchClock option is in when the user selects to add a new tech to an already existing punch clock but the punch clock has no labor entry to be associated the technician with.
		/// </summary>
		public virtual string MobilePunchClockNoLaborTitleKey
		{
			get { return GetKey(nameof(MobilePunchClockNoLaborTitleKey), "No Labor Entry"); }
		}

		/// <summary>
		/// This short message key is used when the RetailAppSettings: AssociateLaborWithPunchClock option is in and the user selects to modify the Start and End Time of a punch clock to display as the machine status next to the operator details in the Punch Clock List view.
		/// </summary>
		public virtual string MobilePunchClockShortStoppedKey
		{
			get { return GetKey(nameof(MobilePunchClockShortStoppedKey), "Stopped"); }
		}

		/// <summary>
		/// This message key is used when the RetailAppSettings: AssociateLaborWithPunchClock option is in and the user selects to modify the Start and End Time of a punch clock.
		/// </summary>
		public virtual string MobilePunchClockModifyStartAndEndTimeKey
		{
			get { return GetKey(nameof(MobilePunchClockModifyStartAndEndTimeKey), "You can now modify the start and end time."); }
		}

		/// <summary>
		/// This message key is used when the RetailAppSettings: AssociateLaborWithPunchClock option is in and the user selects to view the "Punch Clock" section title from the CollapsableFramB.
		/// </summary>
		public virtual string MobilePunchClockKey
		{
			get { return GetKey(nameof(MobilePunchClockKey), "Punch Clock"); }
		}

		/// <summary>
		/// This message key is used when the RetailAppSettings: AssociateLaborWithPunchClock option is in *PRIOR* to some service machine codes being configured in the data.asw to trigger stop and start events to a punch clock.  Since by default the fields are all checked, then trigger labor report on "Punch Clocks" is shown.
		/// </summary>
		public virtual string MobilePunchClocksKey
		{
			get { return GetKey(nameof(MobilePunchClocksKey), "Punch Clocks"); }
		}

		/// <summary>
		/// This message key is used when the RetailAppSettings: AssociateLaborWithPunchClock option is in and the user makes a machine status change that triggers a punch clock to stop.
		/// </summary>
		public virtual string MobilePunchClockStoppedKey
		{
			get { return GetKey(nameof(MobilePunchClockStoppedKey), "Punch clock has been stopped"); }
		}

		/// <summary>
		/// This message key is used when the RetailAppSettings: AssociateLaborWithPunchClock option is in and the user selects to stop a Punch Clock that has Labor Records associated to it.
		/// </summary>
		public virtual string MobileDeleteLaborRecordsKey
		{
			get { return GetKey(nameof(MobileDeleteLaborRecordsKey), "Do you want to delete the associated labor records?"); }
		}

		/// <summary>
		/// This message key is used when the RetailAppSettings: AssociateLaborWithPunchClock option is in and the user selects to stop a Punch Clock that has no technicians.
		/// </summary>
		public virtual string MobilePunchClockNoTechniciansWarningKey
		{
			get { return GetKey(nameof(MobilePunchClockNoTechniciansWarningKey), "Cannot stop Punch Clock with 0 technicians."); }
		}

		/// <summary>
		/// This message key is used when the RetailAppSettings: AssociateLaborWithPunchClock option is in and the user selects to start a Punch Clock that is already started.
		/// </summary>
		public virtual string MobilePunchClockAlreadyStartedWarningKey
		{
			get { return GetKey(nameof(MobilePunchClockAlreadyStartedWarningKey), "The Timer has already been started."); }
		}

		/// <summary>
		/// This message key is used when the RetailAppSettings: AssociateLaborWithPunchClock option is in and the user selects to start a Punch Clock with technicians that are currently on an existing clock.
		/// </summary>
		public virtual string MobilePunchClockUnableToStopWarningKey
		{
			// {0} is the number of clocks that could not be stopped; 2 gives "Unable to stop 2
			// running punch clock(s)."
			get { return GetKey(nameof(MobilePunchClockUnableToStopWarningKey), "Unable to stop {0} running punch clock(s)."); }
		}

		/// <summary>
		/// This message key is used when the RetailAppSettings: AssociateLaborWithPunchClock option is in and the user selects to start a Punch Clock with technicians that are currently on an existing clock.
		/// </summary>
		public virtual string MobileStopPunchClocksWarningKey
		{
			// Takes two counts, {0} for techs and {1} for clocks, in that order. For example, 3
			// and 2 give "You have selected 3 tech(s) that are already active on 2 existing
			// clock(s)." Swapping the indices in a translation would swap the numbers shown.
			get { return GetKey(nameof(MobileStopPunchClocksWarningKey), "You have selected {0} tech(s) that are already active on {1} existing clock(s).  What would you like to do?"); }
		}

		/// <summary>
		/// This message key is used when the RetailAppSettings: AssociateLaborWithPunchClock option is in and the user selects to start a Punch Clock with technicians that are currently on an existing clock.
		/// </summary>
		public virtual string MobileStopPunchClocksKey
		{
			get { return GetKey(nameof(MobileStopPunchClocksKey), "Stop Existing Clock(s)"); }
		}

		/// <summary>
		/// This message key is used when the RetailAppSettings: AssociateLaborWithPunchClock option is in and the user attempts to View or Close an order.
		/// </summary>
		public virtual string MobilePunchClocksStillRunningWarningKey
		{
			// Shown when a running punch clock blocks hiding or closing an order. The user must
			// stop every running clock before either action can continue.
			get { return GetKey(nameof(MobilePunchClocksStillRunningWarningKey), "Cannot hide or close order due to open punch clock. Please stop any running clocks."); }
		}

		/// <summary>
		/// This message key is used when the RetailAppSettings: StartStopPunchClockOnStatusChange option is set to false, and the user is configuring options on their Options Screen.
		/// </summary>
		public virtual string MobilePunchClockStatusConfigNotInUseKey
		{
			// The fallback names the StartStopPunchClockOnStatusChange option literally.
			// Translations should keep that option name unchanged so it still matches the setting
			// the user sees.
			get { return GetKey(nameof(MobilePunchClockStatusConfigNotInUseKey), "The Punch Clock configurations defined below will not be used currently because the StartStopPunchClockOnStatusChange Option is currently set to false."); }
		}

		/// <summary>
		/// This message key is used when the RetailAppSettings: AssociateLaborWithPunchClock option is in, and when the user is viewing the order details screen.  A new menu option Started Time will be displayed when viewing the order information only if the order has an active or past punch clock associated to it.  This option will allow the tech to see the "Started Time" value, as if it was showing the Configurable Framework Box with the section name "Punch Clock" and the field "Started Time".
		/// </summary>
		public virtual string MobilePunchClockStartedTimeKey
		{
			get { return GetKey(nameof(MobilePunchClockStartedTimeKey), "Started Time"); }
		}

		/// <summary>
		/// This message key is used when the RetailAppSettings: AssociateLaborWithPunchClock option is in, and when the user is viewing the order details screen.  A new menu option Ended Time will be displayed when viewing the order information only if the order has an active or past punch clock associated to it.  This option will allow the tech to see the "Ended Time" value, as if it was showing the Configurable Framework Box with the section name "Punch Clock" and the field "Ended Time".
		/// </summary>
		public virtual string MobilePunchClockEndedTimeKey
		{
			get { return GetKey(nameof(MobilePunchClockEndedTimeKey), "Ended Time"); }
		}

		/// <summary>
		/// This message key is used when the RetailAppSettings: AssociateLaborWithPunchClock option is in, and when the user has selected to Start the punch clock, when the server API has returned the error message that was specific with the OrderClosed exception error code 0x40406.
		/// </summary>
		public virtual string MobileCannotStartPunchClockOrderSegmentMessageKey
		{
			// Start and stop variants differ only in their final verb. Both respond to the same
			// closed-segment server error.
			get { return GetKey(nameof(MobileCannotStartPunchClockOrderSegmentMessageKey), "The segment selected on this punch clock has been closed since the punch clock was originally created. An open segment must be selected before this punch clock can be started."); }
		}

		/// <summary>
		/// This message key is used when the RetailAppSettings: AssociateLaborWithPunchClock option is in, and when the user has selected to Stop the punch clock, when the server API has returned the error message that was specific with the OrderClosed exception error code 0x40406.
		/// </summary>
		public virtual string MobileCannotStopPunchClockOrderSegmentMessageKey
		{
			get { return GetKey(nameof(MobileCannotStopPunchClockOrderSegmentMessageKey), "The segment selected on this punch clock has been closed since the punch clock was originally created. An open segment must be selected before this punch clock can be stopped."); }
		}

		#endregion

		/// <summary>
		/// A menu option that displays to allow the end user to send a pre-defined email address that is configured via setting RetailAppSettings: RetailCustomerSupportEmail.
		/// </summary>
		public virtual string ContactBrimetoEmailKey
		{
			get { return GetKey(nameof(ContactBrimetoEmailKey), "Contact Brimeto By Email"); }
		}

		/// <summary>
		/// A menu option that displays to allow the end user to send a pre-defined phone number that is configured via setting RetailAppSettings: RetailSupportPhone.
		/// </summary>
		public virtual string ContactBrimetoPhoneKey
		{
			get { return GetKey(nameof(ContactBrimetoPhoneKey), "Contact Brimeto By Phone"); }
		}

		/// <summary>
		/// This value is programically set by the application to display next to the name of the labor record that is in an InProgress state, therefore this value is not really shown as the value in the resource file but is only referneced to pull in the string before it is extracted from the file.
		/// </summary>
		public virtual string CurrentlyRunningLabelKey
		{
			// The parentheses are part of the text, so callers appending this after a labor name
			// should not add their own.
			get { return GetKey(nameof(CurrentlyRunningLabelKey), "(Currently Running)"); }
		}

		/// <summary>
		/// This message key is used when the RetailAppSettings: BusinessRoleSecurity option is in *BEFORE* Roles/Rights have been implemented.  It prompts the end user to consider switching from the classic app options / settings configuration, to Roles/Rights configuration.
		/// </summary>
		public virtual string RolesRightsConfigTitleKey
		{
			get { return GetKey(nameof(RolesRightsConfigTitleKey), "Use Roles/Rights Configuration"); }
		}

		/// <summary>
		/// This message key is used when the RetailAppSettings: BusinessRoleSecurity option is in *BEFORE* Roles/Rights have been implemented.  It gives some context as to what Roles/Rights is to those admin users who may not be aware and directs them to consider it.
		/// </summary>
		public virtual string RolesRightsConfigSubtitleKey
		{
			get { return GetKey(nameof(RolesRightsConfigSubtitleKey), "When this is set true, then the app will use Roles / Rights to configure most of the app.If this is set to false, then the mobile app will use Options / Settings to configure most of the app."); }
		}

		/// <summary>
		/// This message key is used when the RetailAppSettings: BusinessRoleSecurity option is on *AFTER* Roles/Rights have been implemented.  It prompts options for the admin user to see previously assigned Roles/Rights configurations to see what will be considered when some features are working.
		/// </summary>
		public virtual string RolesRightsViewTitleKey
		{
			get { return GetKey(nameof(RolesRightsViewTitleKey), "View Current Assigned Roles/Rights"); }
		}

		/// <summary>
		/// This message key is used when the RetailAppSettings: BusinessRoleSecurity option is on *AFTER* Roles/Rights have been implemented.  It provides some context as to what the user(s) would see after viewing roles/rights as to what it is they are seeing, and what the admin users can do for troublshooting reasons.
		/// </summary>
		public virtual string RolesRightsViewSubtitleKey
		{
			get { return GetKey(nameof(RolesRightsViewSubtitleKey), "When using Roles & Rights configuration you can use this viewer to examine which rights have been synced down to the mobile device."); }
		}

		public virtual string PermissionDeniedTitleKey
		{
			get { return GetKey(nameof(PermissionDeniedTitleKey), "Permission Denied"); }
		}

		/// <summary>
		/// This message key is used when the RetailAppSettings: BusinessRoleSecurity option is on *AFTER* Roles/Rights have been implemented.  It is a helpful button to display when a user tries to click around in the app that is disabled / not allowed due to their Roles/Rights configurations.
		/// </summary>
		public virtual string PermissionDeniedBodyKey
		{
			get { return GetKey(nameof(PermissionDeniedBodyKey), "You do not have the correct permission(s) to view this data."); }
		}
		#region Mobile Payment

		/// <summary>
		/// Displays when payment data go form to back office
		/// </summary>
		public virtual string MobilePaymentSummaryRetrievePaymentFailureKey
		{
			get { return GetKey(nameof(MobilePaymentSummaryRetrievePaymentFailure), "There was a problem getting the payment data from back office. Please refresh to continue."); }
		}
		/// <summary>
		/// This to note the customer the total is not accurate e
		/// </summary>
		public virtual string MobilePriceDisclaimerKey
		{
			get { return GetKey(nameof(MobilePriceDisclaimerKey), "Some of the prices above may not be completely accurate. For more accurate pricing please refer to the invoice that you will be provided."); }
		}

		public virtual string MobileTotalTitleKey
		{
			get { return GetKey(nameof(MobileTotalTitleKey), "Total"); }
		}

		public virtual string MobileSubtotalTitleKey
		{
			get { return GetKey(nameof(MobileSubtotalTitleKey), "Subtotal"); }
		}

		public virtual string MobileTaxTitleKey
		{
			get { return GetKey(nameof(MobileTaxTitleKey), "Tax"); }
		}

		public virtual string MobilePreviousPaymentTitleKey
		{
			get { return GetKey(nameof(MobilePreviousPaymentTitleKey), "Previous Payment"); }
		}
		#region Estimate Payment

		/// <summary>
		/// The "Est." variants mirror Subtotal, Tax and Total above. They are kept as separate keys
		/// so estimate wording can be translated independently of final amounts.
		/// </summary>
		public virtual string MobileEstSubtotalTitleKey
		{
			get { return GetKey(nameof(MobileEstSubtotalTitleKey), "Est. Subtotal"); }
		}

		public virtual string MobileEstTaxTitleKey
		{
			get { return GetKey(nameof(MobileEstTaxTitleKey), "Est. Tax"); }
		}

		public virtual string MobileEstDiscountTitleKey
		{
			get { return GetKey(nameof(MobileEstDiscountTitleKey), "Est. Discount"); }
		}

		public virtual string MobileEstTotalTitleKey
		{
			get { return GetKey(nameof(MobileEstTotalTitleKey), "Est. Total"); }
		}
		#endregion
		public virtual string MobileSeePaymentScreenKey
		{
			get { return GetKey(nameof(MobileSeePaymentScreenKey), "See Payment Screen"); }
		}
		#endregion
		#region WB Corebase - APS

		public virtual string MobileSignatureKey
		{
			get { return GetKey(nameof(MobileSignatureKey), "Signature"); }
		}
		public virtual string MobileDeleteSignatureKey
		{
			get { return GetKey(nameof(MobileDeleteSignatureKey), "Delete the signature?"); }
		}

		public virtual string MobileSignaturesSectionTitleKey
		{
			get { return GetKey(nameof(MobileSignaturesSectionTitleKey), "Signatures"); }
		}

		public virtual string MobileRequiredSignaturesSectionTitleKey
		{
			get { return GetKey(nameof(MobileRequiredSignaturesSectionTitleKey), "Required Signatures"); }
		}

		#endregion
		#region Payment Collection

		public virtual string PaymentMethodKey
		{
			get { return GetKey(nameof(PaymentMethodKey), "Payment Method"); }
		}

		public virtual string PaymentReviewMessageKey
		{
			// Three arguments are expected: {0} amount, {1} collector, {2} date. "{0, 0:C}" means
			// alignment 0 (no padding) with the currency format, so 12.5 under en-US becomes
			// "$12.50". "{2, 2:g}" pads to at least two characters and uses the general short
			// date/time pattern. Translations must keep these indices, because string.Format
			// throws FormatException for an index beyond the arguments supplied.
			get { return GetKey(nameof(PaymentReviewMessageKey), "Payment for {0, 0:C} was collected by {1} on {2, 2:g}"); }
		}

		public virtual string PaymentCollectionDataNotFoundErrorKey
		{
			get { return GetKey(nameof(PaymentCollectionDataNotFoundErrorKey), "Payment Collection information is not found."); }
		}

		public virtual string PaymentBalanceErrorMessageKey
		{
			// Same "{0, 0:C}" currency placeholder as the review message: passing 0 under en-US
			// gives "Balance must be greater than $0.00 to collect a payment". The value is
			// formatted with the current culture's currency symbol and decimals.
			get { return GetKey(nameof(PaymentBalanceErrorMessageKey), "Balance must be greater than {0, 0:C} to collect a payment"); }
		}

		public virtual string PaymentPayeeErrorMessageKey
		{
			get { return GetKey(nameof(PaymentPayeeErrorMessageKey), "Required customer information is either not found or in a wrong format."); }
		}

		public virtual string MobileInvalidPaymentDataMessageKey
		{
			get { return GetKey(nameof(MobileInvalidPaymentDataMessageKey), "Payment data needs to be refreshed to collect payment. Do you want to refresh now?"); }
		}

		public virtual string PaymentCollectedKey
		{
			get { return GetKey(nameof(PaymentCollectedKey), "See Collected Payment Info"); }
		}

		public virtual string PaymentFoundMessageKey
		{
			get { return GetKey(nameof(PaymentFoundMessageKey), "Previously collected payment data is found. Would you like to see it?"); }
		}

		public virtual string PaymentSummaryKey
		{
			get { return GetKey(nameof(PaymentSummaryKey), "Payment Summary"); }
		}

		public virtual string PaymentOfflineWarningMessageKey
		{
			get { return GetKey(nameof(PaymentOfflineWarningMessageKey), "The calculated payment total may not be accurate because there is no internet connection on this device currently. Please use the refresh button to recalculate the payment total when internet connection has been restored to the device."); }
		}

		/// <summary>
		/// Title of each Line item that make up the total of payment displayed to collect.
		/// </summary>
		public virtual string TotalPriceKey
		{
			// Total Price and Original Price title the line items that make up the payment total.
			// Discount and Net follow as further columns of the same breakdown.
			get { return GetKey(nameof(TotalPriceKey), "Total Price"); }
		}
		/// <summary>
		/// Title of each Line item that make up the total of payment displayed to collect.
		/// </summary>
		public virtual string OriginalPriceKey
		{
			get { return GetKey(nameof(OriginalPriceKey), "Original Price"); }
		}

		public virtual string MobileDiscountKey
		{
			get { return GetKey(nameof(MobileDiscountKey), "Discount"); }
		}

		public virtual string NetKey
		{
			get { return GetKey(nameof(NetKey), "Net"); }
		}

		public virtual string PayNowKey
		{
			get { return GetKey(nameof(PayNowKey), "Pay Now"); }
		}
		public virtual string PaymentCollectCashConfirmationKey
		{
			// {0} is the amount or payment type the cash confirmation refers to. The shown code
			// only fixes that one argument fills it.
			get { return GetKey(nameof(PaymentCollectCashConfirmationKey), "Are you sure you have the correct amount of {0} collected?"); }
		}

		public virtual string CheckNumberEntryDialogHeaderKey
		{
			// Header, body and field hint for the check-number dialog are three separate keys.
			// This lets each part be translated at its own length.
			get { return GetKey(nameof(CheckNumberEntryDialogHeaderKey), "Check Number..."); }
		}

		public virtual string CheckNumberEntryDialogBodyKey
		{
			get { return GetKey(nameof(CheckNumberEntryDialogBodyKey), "Please enter a valid check number for the payment to be completed."); }
		}

		public virtual string CheckNumberEntryDialogFieldHintKey
		{
			get { return GetKey(nameof(CheckNumberEntryDialogFieldHintKey), "Enter Check Number..."); }
		}

		public virtual string ConfirmationNumberEntryDialogHeaderKey
		{
			// Mirrors the check-number dialog keys for confirmation numbers.
			get { return GetKey(nameof(ConfirmationNumberEntryDialogHeaderKey), "Confirmation Number..."); }
		}

		public virtual string ConfirmationNumberEntryDialogBodyKey
		{
			get { return GetKey(nameof(ConfirmationNumberEntryDialogBodyKey), "Please enter a received confirmation number for the payment to be completed."); }
		}

		public virtual string ConfirmationNumberEntryDialogFieldHintKey
		{
			get { return GetKey(nameof(ConfirmationNumberEntryDialogFieldHintKey), "Enter Confirmation Number..."); }
		}

		public virtual string ConfirmationNumberVerifyMessageKey
		{
			// The embedded "\n" is a C# escape, so the fallback shows as two lines. A translated
			// value needs its own line break to keep that layout.
			get { return GetKey(nameof(ConfirmationNumberVerifyMessageKey), "Payment Confirmation Number cannot be a Credit Card Number.\nAre you sure it is not a Credit Card Number?"); }
		}

		public virtual string ConfirmationNumberReentryMessageKey
		{
			get { return GetKey(nameof(ConfirmationNumberReentryMessageKey), "Please retry to enter a proper confirmation number for the payment."); }
		}
		public virtual string MobilePaymentDescriptionForPayAppTemplateKey
		{
			// A bare template with three positional slots and no words of its own: with "Invoice",
			// "A12" and "B7" it yields "Invoice [Ref: A12, B7]". Translations should keep the
			// brackets and all three indices so the pieces stay distinguishable.
			get { return GetKey(nameof(MobilePaymentDescriptionForPayAppTemplateKey), "{0} [Ref: {1}, {2}]"); }
		}

		public virtual string MobilePaymentErrorDuringPatchingDataKey
		{
			// "\n\n" leaves a blank line between the error and the instruction. The same applies
			// to the already-collected message below.
			get { return GetKey(nameof(MobilePaymentErrorDuringPatchingDataKey), "Error occurred during updating collected payment data.\n\nPlease check with your office manager BEFORE you try again to avoid any duplicated collection."); }
		}

		public virtual string MobilePaymentAlreadyCollectedKey
		{
			get { return GetKey(nameof(MobilePaymentAlreadyCollectedKey), "This payment has been marked as successfully collected.\n\nPlease check with your office manager BEFORE you try again to avoid any duplicated collection."); }
		}

		public virtual string PaymentKey
		{
			get { return GetKey(nameof(PaymentKey), "Payment"); }
		}

		public virtual string FixKey
		{
			get { return GetKey(nameof(FixKey), "Fix"); }
		}

		public virtual string ActiveKey
		{
			get { return GetKey(nameof(ActiveKey), "Active"); }
		}

		public virtual string InactiveKey
		{
			get { return GetKey(nameof(InactiveKey), "Inactive"); }
		}

		public virtual string PublishedKey
		{
			get { return GetKey(nameof(PublishedKey), "Published"); }
		}

		#endregion
		#region CoreBase - Inspection

		public virtual string MainInspectionKey
		{
			get { return GetKey(nameof(MainInspectionKey), "Main Inspection"); }
		}
		
		public virtual string CustomerSurveyKey
		{
			get { return GetKey(nameof(CustomerSurveyKey), "Customer Survey"); }
		}

		public virtual string PreviewInspectionsKey
		{
			get { return GetKey(nameof(PreviewInspectionsKey), "Preview Inspections"); }
		}
		#endregion

		#region Check/EFT Payments

		public virtual string TotalPaidKey
		{
			get { return GetKey(nameof(TotalPaidKey), "Total Paid"); }
		}
		public virtual string DateProcessedKey
		{
			get { return GetKey(nameof(DateProcessedKey), "Date Processed"); }
		}
		public virtual string PayStatusKey
		{
			get { return GetKey(nameof(PayStatusKey), "Pay Status"); }
		}
		public virtual string AccountTypeKey
		{
			get { return GetKey(nameof(AccountTypeKey), "Account Type"); }
		}
		public virtual string CheckNumberKey
		{
			get { return GetKey(nameof(CheckNumberKey), "Check Number"); }
		}
		public virtual string Last4AcctNumberKey
		{
			get { return GetKey(nameof(Last4AcctNumberKey), "Account Number Ending In"); }
		}
		public virtual string ConfirmationNumberKey
		{
			get { return GetKey(nameof(ConfirmationNumberKey), "Confirmation Number"); }
		}
		public virtual string PayeeKey
		{
			get { return GetKey(nameof(PayeeKey), "Payee"); }
		}
		public virtual string AmountPaidKey
		{
			get { return GetKey(nameof(AmountPaidKey), "Amount Paid"); }
		}
		#endregion

		/// <summary>
		/// Single-word label with no placeholders.
		/// </summary>
		public virtual string ThemeKey
		{
			get { return GetKey(nameof(ThemeKey), "Theme"); }
		}
	}
}
