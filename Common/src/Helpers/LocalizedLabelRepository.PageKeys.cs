/*
 * Supplies user-facing text for the mobile app's screens as read-only virtual string properties,
 * grouped into regions by page or feature. Most properties pass their own name and an English text
 * to GetKey and return whatever it produces. Nothing is cached here, so every read calls GetKey
 * again. A few properties without the Key suffix instead pass a Key property's result to GetLabel,
 * so they follow that Key property and any override of it. The two label-editor properties return
 * fixed text and never reach GetKey, and texts containing {0} or {1} are composite-format
 * templates that need matching arguments.
 */
using System;
using Pelravel.Localization.Interfaces;

namespace Common.Helpers
{
    public partial class LocalizedLabelRepository : Services.ILLR, IViewModelLocalization, ICommonLocalization, IMediaLocalization, IDoubleCellLocalization, IViewLocalization, IOSSettingsLocalization
    {
        #region labels for Page Specific MobileAddEquipmentPageView

        /// <summary>
        /// In this pattern the first argument repeats the property's name, so renaming it changes
        /// the name GetKey receives, even though callers still compile. Because the property is
        /// virtual, a subclass can replace this one text without affecting its neighbours.
        /// </summary>
        public virtual string MobileCouldNotVerifySerialHeaderKey => GetKey("MobileCouldNotVerifySerialHeaderKey", "No Network Connectivity!");

        /// <summary>
        /// The English text is long and multi-sentence, but GetKey receives it as one string. Any
        /// line breaking is left to whatever displays it.
        /// </summary>
        public virtual string MobileCouldNotVerifySerialErrorKey => GetKey("MobileCouldNotVerifySerialErrorKey", "Could not verify serial number due to no internet connectivity. The possibility of adding a duplicate serial number exists due to the verification not being run if you choose to add equipment offline.");

        public virtual string MobileSerialNumberNotFoundHeaderKey => GetKey("MobileSerialNumberNotFoundHeaderKey", "Serial Number Not Found!");

        public virtual string MobileSerialNumberNotFoundErrorKey => GetKey("MobileSerialNumberNotFoundErrorKey", "The serial number does not exist. Would you like to create it?");

        public virtual string MobileSerialNumberNotCreatedErrorKey => GetKey("MobileSerialNumberNotCreatedErrorKey", "The serial number could not be created.");

        public virtual string MobileSerialNumberExistsInWarehouseKey => GetKey("MobileSerialNumberExistsInWarehouseKey", "Serial Number Exists in Warehouse");

        public virtual string MobileSerialNumberExistsInWarehouseMessageKey => GetKey("MobileSerialNumberExistsInWarehouseMessageKey", "This Serial Number currently exists in a warehouse and can not be applied to a piece of equipment. It will need to be shipped or installed in order for it to be able to be used on a piece of Equipment.");

        public virtual string MobileSerialNumberAlreadyExistsAtSiteKey => GetKey("MobileSerialNumberAlreadyExistsAtSiteKey", "Serial Number Already Exists");

        public virtual string MobileSerialNumberAlreadyExistsAtCurrentSiteMessageKey => GetKey("MobileSerialNumberAlreadyExistsAtCurrentSiteMessageKey", "Serial Number already exists at this Site. Please enter a different Serial Number.");

        /// <summary>
        /// This message and MobileSerialNumberAlreadyExistsAtCurrentSiteMessageKey share the title
        /// from MobileSerialNumberAlreadyExistsAtSiteKey. The two keys stay separate so the
        /// current-site and other-site wording can be translated independently.
        /// </summary>
        public virtual string MobileSerialNumberAlreadyExistsAtDifferentSiteMessageKey => GetKey("MobileSerialNumberAlreadyExistsAtDifferentSiteMessageKey", "Serial Number already exists at a different Site. Please enter a different Serial Number. An Equipment Transfer can be done to transfer the equipment with this Serial Number to this site, if necessary.");

        public virtual string MobileChangeSerialNumberKey => GetKey("MobileChangeSerialNumberKey", "Change Existing Serial Number");

        public virtual string MobileChangeSerialNumberMessageKey => GetKey("MobileChangeSerialNumberMessageKey", "Would you like to change the existing serial number to the value that you entered? If you change the Serial Number, the old Serial Number will no longer be usable in the system.");

        /// <summary>
        /// The count 25 is literal text inside the string. Nothing in this property ties it to any
        /// list size, so a change to how many entries are shown needs this text edited by hand.
        /// </summary>
        public virtual string MobileSerialNumbersAvailableForTransferKey => GetKey("MobileSerialNumbersAvailableForTransferKey", "Serial Numbers Available for Equipment Transfer (Top 25)");

        public virtual string MobileEquipmentTransferKey => GetKey("MobileEquipmentTransferKey", "Transfer Equipment");
        /// <summary>
        /// Two composite-format placeholders: {0} is worded as the site where the serial number now
        /// is, and {1} as the destination. With "North Plant" and "South Yard" the text reads
        /// "...Customer Site: North Plant. Would you like to transfer this equipment to: South
        /// Yard?". Under string.Format, a translation that uses {2} or drops an index changes how
        /// many arguments are needed.
        /// </summary>
        public virtual string MobileEquipmentTransferMessageKey => GetKey("MobileEquipmentTransferMessageKey", "This Serial Number is located at the following Customer Site: {0}. Would you like to transfer this equipment to: {1}?");

        public virtual string MobileEquipmentTransferFailedMessageKey => GetKey("MobileEquipmentTransferFailedMessageKey", "The Equipment Transfer failed due to an error.");

        public virtual string MobileEquipmentTransferSuccessKey => GetKey("MobileEquipmentTransferSuccessKey", "Equipment Transfer Success");
        public virtual string MobileEquipmentTransferSuccessMessageKey => GetKey("MobileEquipmentTransferSuccessMessageKey", "The Equipment Transfer was completed successfully");

        /// <summary>
        /// The text itself tells the user to run a data sync. Any change to how refresh failures
        /// are handled after a transfer may need this wording kept in step.
        /// </summary>
        public virtual string MobileErrorRefreshingEquipmentAfterTransferKey => GetKey("MobileErrorRefreshingEquipmentAfterTransferKey", "There was an error refreshing Equipment and/or Serial Number data from the Server after the transfer. You will need to perform a data sync to get the updated data.");

        public virtual string MobileEquipmentTransferNoInternetKey => GetKey("MobileEquipmentTransferNoInternetKey", "The Equipment Transfer could not be completed due to there being no internet connection on this device.");

        public virtual string MobileSerialNumberSearchNoInternetKey => GetKey("MobileSerialNumberSearchNoInternetKey", "Could not perform Serial Number search because the device does not currently have an internet connection.");

        public virtual string MobileEquipmentSearchKey => GetKey("MobileEquipmentSearchKey", "Equipment Search");

        /// <summary>
        /// This ends with "Please Wait...", as do MobileAddingNewEquipmentKey and
        /// MobileTransferringEquipmentKey. Each is a separate key, so each busy message can be
        /// reworded or translated on its own.
        /// </summary>
        public virtual string MobileEquipmentSearchActivityKey => GetKey("MobileEquipmentSearchActivityKey", "Searching for Equipment. Please Wait...");
        public virtual string MobileAddingNewEquipmentKey => GetKey("MobileAddingNewEquipmentKey", "Adding New Equipment. Please Wait...");

        public virtual string MobileTransferringEquipmentKey => GetKey("MobileTransferringEquipmentKey", "Transferring Equipment. Please Wait...");

        /// <summary>
        /// The text starts with a space and a dash, so it reads as a suffix. Joined after a serial
        /// such as "SN-100", it gives "SN-100 - Could not transfer equipment"; trimming the leading
        /// space would run the two together.
        /// </summary>
        public virtual string MobileCouldNotTransferEquipmentKey => GetKey("MobileCouldNotTransferEquipmentKey", " - Could not transfer equipment");

        public virtual string MobileConfirmAddEquipmentKey => GetKey("MobileConfirmAddEquipmentKey", "Add Equipment?");

        /// <summary>
        /// {0} is worded as the inventory item and {1} as the serial number, in that order. With
        /// "Pump A" and "12345" it reads "Add a new Equipment record for Inventory Item Pump A with
        /// Serial Number: 12345".
        /// </summary>
        public virtual string MobileConfirmAddEquipmentMessageKey => GetKey("MobileConfirmAddEquipmentMessageKey", "Add a new Equipment record for Inventory Item {0} with Serial Number: {1}");

        public virtual string MobileEnterSerialNumberKey => GetKey("MobileEnterSerialNumberKey", "Enter Serial Number");

        public virtual string MobileEnterSerialNumberMessageKey => GetKey("MobileEnterSerialNumberMessageKey", "You must select a serial number to be able to search for equipment to transfer.");

        /// <summary>
        /// Unlike MobileCouldNotTransferEquipmentKey, this text begins with the dash and no space.
        /// Any gap before it must come from the text it is joined to.
        /// </summary>
        public virtual string MobileCouldNotCreateSerialNumberKey => GetKey("MobileCouldNotCreateSerialNumberKey", "- Could not create serial number");

        public virtual string MobileCouldNotUpdateSerialNumberHeaderKey => GetKey("MobileCouldNotUpdateSerialNumberHeaderKey", "Error updating serial number!");

        /// <summary>
        /// This is paired by name with MobileCouldNotUpdateSerialNumberHeaderKey, but the two are
        /// independent strings. Changing one leaves the other as it is.
        /// </summary>
        public virtual string MobileCouldNotUpdateSerialNumberErrorKey => GetKey("MobileCouldNotUpdateSerialNumberErrorKey", "Could not find inventory item for equipment record");

        /// <summary>
        /// The English text ends in a newline escape and has no placeholder. Text appended after
        /// it, such as the serial number, starts on its own line: "...serial number: \n" + "12345"
        /// shows 12345 below the question.
        /// </summary>
        public virtual string MobileConfirmToInstallSerialNumberKey => GetKey("MobileConfirmToInstallSerialNumberKey", "Are you sure you want to install the following serial number: \n");

        /// <summary>
        /// The text ends with a colon and no trailing space. Anything appended directly after it
        /// has to supply its own separator.
        /// </summary>
        public virtual string MobileOrderCouldNotBeCreatedErrorKey => GetKey("MobileOrderCouldNotBeCreatedErrorKey", "Order could not be created:");
        #endregion

        #region labels for Page Specific MobileEditMeterValuesPage

        public virtual string MobileMeterTypeKey => GetKey("MobileMeterTypeKey", "Meter Type");
        public virtual string MobileIsLocationMeterKey => GetKey("MobileIsLocationMeterKey", "Is this a location meter?");
        /// <summary>
        /// MobileLocationMeterKey and MobileStandardMeterKey are separate keys. A screen can name
        /// either meter kind without reusing the question text from MobileIsLocationMeterKey.
        /// </summary>
        public virtual string MobileLocationMeterKey => GetKey("MobileLocationMeterKey", "Location Meter");
        public virtual string MobileStandardMeterKey => GetKey("MobileStandardMeterKey", "Standard Meter");
        public virtual string MobileLatitudeKey => GetKey("MobileLatitudeKey", "Lat");
        public virtual string MobileLongitudeKey => GetKey("MobileLongitudeKey", "Long");

        #endregion

        #region labels for TechnicianLaborLines page and subpages

        /// <summary>
        /// This short title and the longer EquipmentAlreadyARepairItemKey message further down are
        /// separate keys with different texts. Editing either one leaves the other unchanged.
        /// </summary>
        public virtual string AlreadyARepairItemKey => GetKey("AlreadyARepairItemKey", "Already A Repair Item");
        public virtual string ContractLaborCoverageKey => GetKey("ContractLaborCoverageKey", "Contract Labor Coverage");
        public virtual string WarrantyLaborCoverageKey => GetKey("WarrantyLaborCoverageKey", "Warranty Labor Coverage");
        public virtual string ContractPartsCoverageKey => GetKey("ContractPartsCoverageKey", "Contract Parts Coverage");
        public virtual string WarrantyPartsCoverageKey => GetKey("WarrantyPartsCoverageKey", "Warranty Parts Coverage");
        #endregion

        #region labels for Page vm module MobileTechnicianEquipmentPageViewModel

        public virtual string SerialNumberAbbreviatedKey => GetKey("SerialNumberAbbreviatedKey", "SN");

        public virtual string SizeKey => GetKey("SizeKey", "Size");

        public virtual string LengthKey => GetKey("LengthKey", "Length");

        public virtual string BulkInspectKey => GetKey("BulkInspectKey", "Bulk Inspect");

        /// <summary>
        /// One placeholder sits inside the question. With "Pump A" it reads "Clone Pump A?", and a
        /// translation must keep exactly one {0} or the argument count changes.
        /// </summary>
        public virtual string CloneItemKey => GetKey("CloneItemKey", "Clone {0}?");

        public virtual string NotYetProvidedKey => GetKey("NotYetProvidedKey", "Not Yet Provided");

        public virtual string RecentlyAddedKey => GetKey("RecentlyAddedKey", "Recently Added");

        public virtual string UndoStatusTitleKey => GetKey("UndoStatusTitleKey", "Undo Status Change");

        /// <summary>
        /// The body states that reverting also deletes inspections. The text has no placeholders
        /// and is read as a whole.
        /// </summary>
        public virtual string UndoStatusBodyKey => GetKey("UndoStatusBodyKey", "Are you sure you want to revert the status change of this Equipment? Doing so will also delete any Inspections created by the status change.");

        /// <summary>
        /// {0} sits mid-sentence between "that" and "visual inspection", so whatever fills it has
        /// to read grammatically there. Translations that reorder the sentence must still keep a
        /// single {0}.
        /// </summary>
        public virtual string BulkInspectQuantityStatusTitleKey => GetKey("BulkInspectQuantityStatusTitleKey", "Enter the quantity that {0} visual inspection:");

        /// <summary>
        /// The trailing colon and space let a status value be appended directly. Appending "Active"
        /// gives "Last Equipment Status: Active".
        /// </summary>
        public virtual string LastEquipmentReadingStatusKey => GetKey("LastEquipmentReadingStatusKey", "Last Equipment Status: ");

        public virtual string CannotUndoStatusTitleKey => GetKey("CannotUndoStatusTitleKey", "Undo unsuccessful.");

        /// <summary>
        /// CannotUndoStatusTitleKey and this body are separate from UndoRequiredTitleKey and
        /// UndoRequiredBodyKey. The refusal after sync and the demand to undo first can be worded
        /// independently.
        /// </summary>
        public virtual string CannotUndoStatusBodyKey => GetKey("CannotUndoStatusBodyKey", "Cannot undo status because the status has already been synced.");

        public virtual string QuantityAbbreviationKey => GetKey("QuantityAbbreviationKey", "Qty");

        public virtual string TakeDefaultKey => GetKey("TakeDefaultKey", "Take Default");

        public virtual string UndoRequiredTitleKey => GetKey("UndoRequiredTitleKey", "Must Undo Current Status");

        public virtual string UndoRequiredBodyKey => GetKey("UndoRequiredBodyKey", "You cannot complete this action until you undo the current status change.");

        public virtual string CreateKey => GetKey("CreateKey", "Create");

        public virtual string SaveEquipmentKey => GetKey("SaveEquipmentKey", "Save Equipment");
        /// <summary>
        /// Passes the value SaveEquipmentKey returns, not a literal name, into GetLabel. Because
        /// SaveEquipmentKey is virtual, an override of it also changes what this property passes.
        /// </summary>
        public virtual string SaveEquipment => GetLabel(SaveEquipmentKey);

        public virtual string LowQuantityKey => GetKey("LowQuantityKey", "Low Quantity!");

        /// <summary>
        /// {0} is worded as the number of serial numbers to remove and {1} as the target quantity.
        /// With 2 and 5 it reads "You need to remove at least 2 serial number(s) first before
        /// lowering down the quantity to 5.", and swapping the arguments would misstate both
        /// numbers.
        /// </summary>
        public virtual string SerialNumberRemovalNeededForQuantityKey => GetKey("SerialNumberRemovalNeededForQuantityKey", "You need to remove at least {0} serial number(s) first before lowering down the quantity to {1}.");
        #endregion

        #region Modal Labels for MobileTechnicianEquipmentPageViewModel

        /// <summary>
        /// These modal button texts are single words with their own keys. A dialog can reuse
        /// MobileOkKey or MobileCancelKey instead of defining its own button text.
        /// </summary>
        public virtual string MobileOkKey => GetKey("MobileOkKey", "Ok");
        public virtual string MobileRetryKey => GetKey("MobileRetryKey", "Retry");

        public virtual string MobileYesKey => GetKey("MobileYesKey", "Yes");

        public virtual string MobileNoKey => GetKey("MobileNoKey", "No");

        public virtual string MobileDismissKey => GetKey("MobileDismissKey", "Dismiss");

        public virtual string MobileFilterKey => GetKey("MobileFilterKey", "Filter");

        public virtual string MobileCancelKey => GetKey("MobileCancelKey", "Cancel");

        public virtual string MobileDoneKey => GetKey("MobileDoneKey", "Done");

        public virtual string MobileSaveKey => GetKey("MobileSaveKey", "Save");

        /// <summary>
        /// MobileClearKey and MobileClearLogsKey further down both have the English text "Clear"
        /// but are separate keys. A translation can give the log button different wording from the
        /// general Clear button.
        /// </summary>
        public virtual string MobileClearKey => GetKey("MobileClearKey", "Clear");
        #endregion

        #region labels for Page Specific EditImageViewModel

        /// <summary>
        /// Blank lines surround {0} through the doubled newline escapes, so the item stands on its
        /// own between the two sentence halves. With "Photo 1" and "Signature" it shows the
        /// question, then Photo 1 on its own line, then "into a Signature?".
        /// </summary>
        public virtual string AreYouSureYouWantToMakeKey => GetKey("AreYouSureYouWantToMakeKey", "Are you sure that you want to make:\n\n{0}\n\ninto a {1}?");

        public virtual string PleaseConfirmKey => GetKey("PleaseConfirmKey", "Please Confirm...");

        public virtual string ConfirmationKey => GetKey("ConfirmationKey", "Confirm");

        /// <summary>
        /// This text has no placeholders. The image it refers to is named only by the dialog it
        /// appears in.
        /// </summary>
        public virtual string AreYouSureAboutRevertKey => GetKey("AreYouSureAboutRevertKey", "Are you sure you want to revert to the original unmodified image?");

        public virtual string DidNotSucceedKey => GetKey("DidNotSucceedKey", "Operation Didn't Succeed");

        public virtual string EquipmentAlreadyARepairItemKey => GetKey("EquipmentAlreadyARepairItemKey", "This piece of Equipment has already been saved as a Repair Item, possibly by associating it with Labor Lines.");

        public virtual string LaborTypeKey => GetKey("LaborTypeKey", "Labor Type");

        #endregion

        #region Mobile Transition Labels
        /// <summary>
        /// The close and complete prompts for an order segment are separate keys. Their wording can
        /// diverge even though the sentences differ by one verb.
        /// </summary>
        public virtual string MobileOrderSegmentStatusClosePromptKey => GetKey("MobileOrderSegmentStatusClosePromptKey", "Are you sure you want to close this order segment?");
        public virtual string MobileOrderSegmentStatusCompletePromptKey => GetKey("MobileOrderSegmentStatusCompletePromptKey", "Are you sure you want to complete this order segment?");

        /// <summary>
        /// The leading space makes this a suffix for a number. "3" followed by it gives "3 hrs",
        /// and the same holds for MobileMinutesAbbreviationKey, giving "45 mins".
        /// </summary>
        public virtual string MobileHoursAbbreviationKey => GetKey("MobileHoursAbbreviationKey", " hrs");

        public virtual string MobileMinutesAbbreviationKey => GetKey("MobileMinutesAbbreviationKey", " mins");

        /// <summary>
        /// HoursKey has no leading space and is capitalised. MobileHoursLowercaseKey below starts
        /// with a space for appending after a number, and MobileHoursKey is a plain "Hours".
        /// </summary>
        public virtual string HoursKey => GetKey("HoursKey", "Hour(s)");

        /// <summary>
        /// With a leading space, "2" followed by this reads "2 hour(s)". The "(s)" covers singular
        /// and plural in one string, so nothing here picks a plural form by count.
        /// </summary>
        public virtual string MobileHoursLowercaseKey => GetKey("MobileHoursLowercaseKey", " hour(s)");

        public virtual string MobileMinutesKey => GetKey("MobileMinutesKey", "Minutes");

        public virtual string MobileHoursKey => GetKey("MobileHoursKey", "Hours");

        public virtual string DaysKey => GetKey("DaysKey", "Days");

        public virtual string MobileSecondsKey => GetKey("MobileSecondsKey", "Seconds");

        /// <summary>
        /// MobileMilesKey and MobileKilometersKey use the same "(s)" form as the hours text. Both
        /// unit words come from fixed texts rather than a count-aware choice.
        /// </summary>
        public virtual string MobileMilesKey => GetKey("MobileMilesKey", "Mile(s)");

        public virtual string MobileKilometersKey => GetKey("MobileKilometersKey", "Kilometer(s)");

        /// <summary>
        /// This is a whole phrase with no placeholder, used in place of a number-and-unit text.
        /// </summary>
        public virtual string MobileUnknownDistanceKey => GetKey("MobileUnknownDistanceKey", "Unknown distance");
        #endregion

        #region MobileLabelEditor
        /// <summary>
        /// Returns a fixed literal without calling GetKey. This text stays the same whatever GetKey
        /// would provide, and a subclass override is the only way to change it.
        /// </summary>
        public virtual string LabelEditorSearchText => "Search for text to change.";

        /// <summary>
        /// Also a fixed literal that bypasses GetKey. It ends with a colon and no trailing space,
        /// so any value shown after it needs its own separator.
        /// </summary>
        public virtual string LabelEditorCurrentCultureCode => "Current Culture Code:";
        #endregion

        #region Machine Settings Page
        public virtual string MobileUseNewSyncKey => GetKey("MobileUseNewSyncKey", "This setting will allow you to use an experimental new sync method.");
        /// <summary>
        /// MobileUseNewSyncKey and this description are separate keys. The shorter setting text and
        /// its explanation can be edited independently.
        /// </summary>
        public virtual string MobileUseNewSyncDescriptionKey => GetKey("MobileUseNewSyncDescriptionKey", "This setting will allow you to use a new sync method that supports improved background sync and pull to refresh capabilities.");
        #endregion

        #region MobileLoginPageViewModel
        public virtual string LoginAgainKey => GetKey("LoginAgainKey", "Log in again");

        /// <summary>
        /// The different-user and different-company messages warn about data loss with the same
        /// wording apart from one phrase. They are separate keys so each can be changed alone.
        /// </summary>
        public virtual string MobileLoginDifferentUserMessageKey => GetKey("MobileLoginDifferentUserMessageKey", "You are attempting to login with a different user. If you proceed any previous data will be lost. Do you want to continue?");

        public virtual string MobileLoginDifferentCompanyMessageKey => GetKey("MobileLoginDifferentCompanyMessageKey", "You are attempting to login within a different company. If you proceed any previous data will be lost. Do you want to continue?");

        public virtual string SessionExpiredKey => GetKey("SessionExpiredKey", "Your current session has expired. You need to re-enter your login credentials.");

        /// <summary>
        /// This and MobileLoginFailedTryAgainMessageKey give different advice for a failed login.
        /// Choosing which to show is left to the code that reads them.
        /// </summary>
        public virtual string MobileLoginFailedMessageKey => GetKey("MobileLoginFailedMessageKey", "A problem was encountered when attempting to login. If the problem persists, please delete the local data and login again.");

        public virtual string MobileLoginFailedTryAgainMessageKey => GetKey("MobileLoginFailedTryAgainMessageKey", "A problem was encountered while attempting to login. Please try and login again. If the problem persists please contact support.");

        public virtual string MobileDataAccessFailedTryAgainMessageKey => GetKey("MobileDataAccessFailedTryAgainMessageKey", "A problem was encountered while attempting to load application data. Please close the application and try logging in again. If the problem persists, please contact support.");

        public virtual string MobileLoginFailedNoVistaSMCoMessageKey => GetKey("MobileLoginFailedNoVistaSMCoMessageKey", "This tech is not associated with a Vista SM Company. Cannot login to mobile with this technician.");

        #endregion

        #region MobileLoginPage
        public virtual string AboutKey => GetKey("AboutKey", "About");
        /// <summary>
        /// Unlike most names in this region, "AboutServicePro" has no Key suffix, yet it still
        /// calls GetKey with its own name, as the Key properties do.
        /// </summary>
        public virtual string AboutServicePro => GetKey("AboutServicePro", "About Service Pro");
        public virtual string MobileUrlHeaderKey => GetKey("MobileUrlHeaderKey", "URL");
        public virtual string MobileUrlHintKey => GetKey("MobileUrlHintKey", "https://mobile.example");
        public virtual string MobileAltUrlHintKey => GetKey("MobileAltUrlHintKey", string.Empty);
        public virtual string MobileHelpKey => GetKey("MobileHelpKey", "Log in to access Service Pro");
        public virtual string MobileEmailHintKey => GetKey("MobileEmailHintKey", "Email");
        /// <summary>
        /// MobileLoginButtonKey, LoginKey under the contact page, and LoginAgainKey all carry the
        /// same "Log in" wording or close to it. They remain distinct keys, so changing one leaves
        /// the others as they are.
        /// </summary>
        public virtual string MobileLoginButtonKey => GetKey("MobileLoginButtonKey", "Log in");
        public virtual string LoggingInKey => GetKey("LoggingInKey", "Logging in...");
        public virtual string RememberEmailKey => GetKey("RememberEmailKey", "Remember me?");

        #endregion

        #region MobileSettings
        public virtual string AppVersionKey => GetKey("AppVersionKey", "App Version");

        public virtual string SyncIntervalKey => GetKey("SyncIntervalKey", "Sync Interval");

        public virtual string TestConnectionKey => GetKey("TestConnectionKey", "Test Connection");

        public virtual string SendLogsKey => GetKey("SendLogsKey", "Send Logs");
        public virtual string MobileClearLogsKey => GetKey("MobileClearLogsKey", "Clear");
        /// <summary>
        /// A general confirmation title. MobileConfirmClearLogKey below supplies the specific
        /// question about clearing the sync error log.
        /// </summary>
        public virtual string AreYouSureKey => GetKey("AreYouSureKey", "Are You Sure?");

        public virtual string MobileConfirmClearLogKey => GetKey("MobileConfirmClearLogKey", "Are you sure you want to clear the sync error log?");
        public virtual string MobileGenerateLogsKey => GetKey("MobileGenerateLogsKey", "Generate Logs");

        /// <summary>
        /// The Error and Header names here are each attached to the text shown. Whatever reads them
        /// decides which one becomes the title.
        /// </summary>
        public virtual string MobileNoLogsFoundErrorKey => GetKey("MobileNoLogsFoundErrorKey", "No Logs Found");

        public virtual string MobileNoLogsFoundHeaderKey => GetKey("MobileNoLogsFoundHeaderKey", "No recent logs were found.");
        #endregion

        #region Settings
        public virtual string SelectYourTechnicianKey => GetKey("SelectYourTechnicianKey", "Select Your Technician");

        public virtual string MobileShortExtensionKey => GetKey("MobileShortExtensionKey", "Ext.");

        public virtual string PhoneKey => GetKey("PhoneKey", "Phone");
        public virtual string WebsiteKey => GetKey("WebsiteKey", "Website");
        public virtual string LoggingOutKey => GetKey("LoggingOutKey", "Logging out");

        /// <summary>
        /// The token-expired text tells the user to log in again. It is separate from
        /// SessionExpiredKey in the login region, which asks for credentials to be re-entered.
        /// </summary>
        public virtual string MobileTokenExpiredKey => GetKey("MobileTokenExpiredKey", "Your token has expired.  Please log in again.");

        public virtual string LogOutKey => GetKey("LogOutKey", "Log Out");

        public virtual string MobileConfirmLogoutKey => GetKey("MobileConfirmLogoutKey", "Confirm Logout");

        public virtual string ReturnToLoginKey => GetKey("ReturnToLoginKey", "Return To Login");
        public virtual string MobileNoInternetKey => GetKey("MobileNoInternetKey", "No internet connection is currently available.");
        #endregion

        #region NewAuthProcessSettings
        public virtual string UseNewAuthenticationProcessKey => GetKey("UseNewAuthenticationProcessKey", "Use new authentication process");
        public virtual string UseNewAuthenticationProcessDetailsKey => GetKey("UseNewAuthenticationProcessDetailsKey", "Enables authentication via Auth0. Updates require app restart.");
        public virtual string SelectCompanyKey => GetKey("SelectCompanyKey", "Select Company");
        public virtual string SwitchCompanyKey => GetKey("SwitchCompanyKey", "Switch Company");
        /// <summary>
        /// The warning states that local data and unsynced work are discarded. Any change to the
        /// effect of switching companies may need this text kept in step.
        /// </summary>
        public virtual string SwitchCompanyWarningKey => GetKey("SwitchCompanyWarningKey", "Switching companies will delete all of your local data. Any unsynced work will be discarded. Do you want to continue?");
        /// <summary>
        /// One placeholder follows the colon. With "yesterday" it reads "Last Logged In:
        /// yesterday", and under string.Format a call with no argument would throw a
        /// FormatException.
        /// </summary>
        public virtual string LastLoggedInKey => GetKey("LastLoggedInKey", "Last Logged In: {0}");
        public virtual string UnableToFindCompaniesInternetErrorKey => GetKey("UnableToFindCompaniesInternetErrorKey", "Unable to look up available companies due to lack of internet connection.");
        public virtual string NoCompaniesAssociatedToUserKey => GetKey("NoCompaniesAssociatedToUserKey", "No associated companies were found for this user.");
        /// <summary>
        /// NoCompaniesAssociatedToUserKey and this text differ only by "other". They can be told
        /// apart when a list is empty from the start or empty once the current company is left out.
        /// </summary>
        public virtual string NoOtherCompaniesAssociatedToUserKey => GetKey("NoOtherCompaniesAssociatedToUserKey", "No other associated companies were found for this user.");
        public virtual string UserCancelledAuthProcessErrorKey => GetKey("UserCancelledAuthProcessErrorKey", "Unable to process authentication request due to user cancellation.");
        #endregion

        #region Contact Page

        public virtual string LoginKey => GetKey("LoginKey", "Log in");
        public virtual string MobileContactCallKey => GetKey("MobileContactCallKey", "Call");
        public virtual string MobileContactCopyKey => GetKey("MobileContactCopyKey", "Copy");

        public virtual string NameOnOrderKey => GetKey("NameOnOrderKey", "Name On Order");

        /// <summary>
        /// Calls GetLabel with whatever NameOnOrderKey returns, so an override of NameOnOrderKey
        /// also changes this label.
        /// </summary>
        public virtual string NameOnOrder => GetLabel(NameOnOrderKey);

        public virtual string PhoneOnOrderKey => GetKey("PhoneOnOrderKey", "Phone On Order");

        /// <summary>
        /// Follows the same pattern as NameOnOrder: the value from PhoneOnOrderKey is passed to
        /// GetLabel.
        /// </summary>
        public virtual string PhoneOnOrder => GetLabel(PhoneOnOrderKey);
        #endregion

        #region Sync
        public virtual string MobileCannotAccessServerKey => GetKey("MobileCannotAccessServerKey", "Unable To Contact Server");
        /// <summary>
        /// MobileCannotAccessServerKey, MobileAttemptLoginKey and MobileLoggingInOfflineKey read as
        /// title-style phrases. This text is a full sentence ending in a period.
        /// </summary>
        public virtual string MobileCannotSyncKey => GetKey("MobileCannotSyncKey", "Cannot sync at this time.");
        public virtual string MobileAttemptLoginKey => GetKey("MobileAttemptLoginKey", "Attempting To Access Server");
        public virtual string MobileOnlineFunctionalityUnavailableKey => GetKey("MobileOnlineFunctionalityUnavailableKey", "Online Functionality Is Unavailable At This Time");
        public virtual string MobileGoOnlineKey => GetKey("MobileGoOnlineKey", "Go Online");
        public virtual string MobileLoggingInOfflineKey => GetKey("MobileLoggingInOfflineKey", "Switching To Offline Mode");
        public virtual string MobileUnableToCompleteSyncKey => GetKey("MobileUnableToCompleteSyncKey", "Unable to complete the sync, please review the sync error.");
        public virtual string MobileSyncEncounteredErrorKey => GetKey("MobileSyncEncounteredErrorKey", "The sync encountered an error, please review the sync error.");

        public virtual string MobileInternetConnectionWarningKey => GetKey("MobileInternetConnectionWarningKey", "Internet connection warning!");

        public virtual string MobileSyncFailedInvalidTokenKey => GetKey("MobileSyncFailedInvalidTokenKey", "The sync failed due to an invalid token");

        /// <summary>
        /// MobileSyncFailedLoginAgainKey and MobileSyncFailedTryAgainKey share the "Sync failed:"
        /// prefix but are whole strings. A translation of the prefix has to be repeated in each.
        /// </summary>
        public virtual string MobileSyncFailedLoginAgainKey => GetKey("MobileSyncFailedLoginAgainKey", "Sync failed: log in again.");

        public virtual string MobileSyncFailedTryAgainKey => GetKey("MobileSyncFailedTryAgainKey", "Sync failed: try again.");

        public virtual string MobileSyncingCompletedBodyKey => GetKey("MobileSyncingCompletedBodyKey", "The current sync has completed!");

        public virtual string MobileSyncReminderTitleKey => GetKey("MobileSyncReminderTitleKey", "Time to sync!");

        public virtual string MobileSyncReminderBodyKey => GetKey("MobileSyncReminderBodyKey", "It's been a while since you last synced, be sure to sync often to keep your data up to date.");

        public virtual string MobileAutoSyncSkippedTitleKey => GetKey("MobileAutoSyncSkippedTitleKey", "Sync Skipped");

        public virtual string MobileAutoSyncMasterDataSkippedTitleKey => GetKey("MobileAutoSyncMasterDataSkippedTitleKey", "Master Data Sync Skipped");

        public virtual string MobileAutoSyncSkippedBodyKey => GetKey("MobileAutoSyncSkippedBodyKey", "The auto sync was skipped because there was no internet connection available.");
        public virtual string MobileImportantUpdateKey => GetKey("MobileImportantUpdateKey", "You have an important update, and need to perform a sync.");
        /// <summary>
        /// The English text is deliberately all capitals. It is stored and returned as written,
        /// with no case change applied here.
        /// </summary>
        public virtual string UnableToSyncInspectionKey => GetKey("UnableToSyncInspectionKey", "UNABLE TO SYNC THIS INSPECTION, PLEASE FIX THE DATA!");
        #region Sync
        /// <summary>
        /// Reads GenericSyncErrorTitleKey, which is declared on the next line. Property order does
        /// not matter in C#, because the key is fetched only when this property is read.
        /// </summary>
        public virtual string GenericSyncErrorTitle => GetLabel(GenericSyncErrorTitleKey);
        public virtual string GenericSyncErrorTitleKey => GetKey("GenericSyncErrorTitleKey", "Sync Issue");
        /// <summary>
        /// Passes the value from GenericSyncErrorBodyKey to GetLabel, so overriding that Key
        /// property also changes this body text.
        /// </summary>
        public virtual string GenericSyncErrorBody => GetLabel(GenericSyncErrorBodyKey);
        public virtual string GenericSyncErrorBodyKey => GetKey("GenericSyncErrorBodyKey", "The Sync encountered an issue. If it persists, please contact support.");
        #endregion

		#region Page specific errors

		/// <summary>
		/// The title text is the same as MobileSyncRunningPaymentTitleKey's, but the keys are
		/// separate. The Pull To Refresh title and the payment-sync title can be translated
		/// differently.
		/// </summary>
		public virtual string MobileSyncRunningPtrTitleKey => GetKey("MobileSyncRunningPtrTitleKey", "Sync Already Running");

		public virtual string MobileSyncRunningPtrMessageKey => GetKey("MobileSyncRunningPtrMessageKey", "Pull To Refresh cannot be completed at this time because another sync process is already running. Please try again later.");

		public virtual string MobileSyncRunningPaymentTitleKey => GetKey("MobileSyncRunningPaymentTitleKey", "Sync Already Running");

		/// <summary>
		/// The payment message tells the user to refresh, while the Pull To Refresh message tells
		/// them to try again later. Each message keeps the advice for its own case.
		/// </summary>
		public virtual string MobileSyncRunningPaymentMessageKey => GetKey("MobileSyncRunningPaymentMessageKey", "Payment Data Sync cannot be completed at this time because another sync process is already running. Please refresh to attempt this sync again later.");
		#endregion
		#endregion

		#region Page Specific Machine Settings

		/// <summary>
		/// MobileCannotDeleteKey is title-cased while MobileCannotDeleteThisKey is sentence-cased
		/// with "this". They are separate texts and are not derived from one another.
		/// </summary>
		public virtual string MobileCannotDeleteKey => GetKey("MobileCannotDeleteKey", "Cannot Delete");

        public virtual string MobileCannotDeleteThisKey => GetKey("MobileCannotDeleteThisKey", "Cannot delete this");

        public virtual string MobileDeleteThisKey => GetKey("MobileDeleteThisKey", "Delete this");

        public virtual string MobileDeleteKey => GetKey("MobileDeleteKey", "Delete");

        public virtual string MobileDeleteConfirmKey => GetKey("MobileDeleteConfirmKey", "Confirm Delete");

        public virtual string MobileDeleteFailureKey => GetKey("MobileDeleteFailureKey", "Delete Failed");

        public virtual string MobileDeleteSuccessKey => GetKey("MobileDeleteSuccessKey", "Delete Successful");

        /// <summary>
        /// The question has no placeholder and refers to all application data.
        /// MobileDeleteLocalDataKey supplies the shorter action name.
        /// </summary>
        public virtual string MobileConfirmDataDeleteKey => GetKey("MobileConfirmDataDeleteKey", "Are you sure you want to delete all application data?");

        public virtual string MobileDeleteLocalDataKey => GetKey("MobileDeleteLocalDataKey", "Delete Local Data");

        /// <summary>
        /// A general success title that is not tied to deleting. Any screen in this region can
        /// reuse it.
        /// </summary>
        public virtual string MobileSuccessKey => GetKey("MobileSuccessKey", "Success!");
        #endregion
    }
}
