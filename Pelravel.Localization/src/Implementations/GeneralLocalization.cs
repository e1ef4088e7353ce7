/*
 * Supplies one object that satisfies all seven UI-text interfaces, so Localizer.General can be
 * handed to code that expects any of them. Members named alike in several interfaces, such as Ok,
 * Minutes or Hours, are met by a single public property, so one value serves every interface that
 * declares it. Reading any member here throws NotImplementedException, and so does calling
 * GetLabel.
 */
using Pelravel.Localization.Interfaces;
using System;

namespace Pelravel.Localization.Implementations
{
    /// <summary>
    /// ICommonLocalization is listed explicitly, though each of the other six interfaces already
    /// inherits it; the class must carry the union of all their members, and dropping any property
    /// breaks the build rather than just one interface.
    /// </summary>
    public class GeneralLocalization : ICommonLocalization, IGeneralLocalization, IDoubleCellLocalization, 
                                       ITimeLocalization, IViewLocalization, IMediaLocalization, IOSSettingsLocalization
    {
        #region Alerts
        /// <summary>
        /// Ok through Delete implement ICommonLocalization; since every other interface listed on
        /// the class inherits it, these fourteen members answer for all of them at once.
        /// </summary>
        public string Ok => throw new NotImplementedException();

        public string Dismiss => throw new NotImplementedException();

        public string Done => throw new NotImplementedException();

        public string Cancel => throw new NotImplementedException();

        public string Yes => throw new NotImplementedException();

        public string No => throw new NotImplementedException();

        public string Search => throw new NotImplementedException();

        public string Clear => throw new NotImplementedException();

        public string Filter => throw new NotImplementedException();

        public string Warning => throw new NotImplementedException();

        public string Retry => throw new NotImplementedException();

        public string Save => throw new NotImplementedException();

        public string Confirm => throw new NotImplementedException();

        public string Delete => throw new NotImplementedException();
        /// <summary>
        /// Check and NoDateTimeValue are what IGeneralLocalization adds on top of the common
        /// strings.
        /// </summary>
        public string Check => throw new NotImplementedException();

        public string NoDateTimeValue => throw new NotImplementedException();

        /// <summary>
        /// These four belong to IDoubleCellLocalization, which also pulls in IViewModelLocalization
        /// and therefore requires GetLabel below.
        /// </summary>
        public string ValueExceedsLimitWarning => throw new NotImplementedException();

        public string DataEntryWarningTitle => throw new NotImplementedException();

        public string DataEntryWarningDescription => throw new NotImplementedException();

        public string ContinueAnyways => throw new NotImplementedException();

        /// <summary>
        /// GetLabel is the only keyed member in the class, demanded by IViewModelLocalization;
        /// every other string is a fixed property with no argument.
        /// </summary>
        public string GetLabel(string key)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// NeedCameraHeader through SelectMedia implement IMediaLocalization, which
        /// IOSSettingsLocalization also inherits, so removing one of them breaks both contracts.
        /// </summary>
        public string NeedCameraHeader => throw new NotImplementedException();

        public string NeedCameraError => throw new NotImplementedException();

        public string AccessDeniedHeader => throw new NotImplementedException();

        public string AccessDeniedError => throw new NotImplementedException();

        public string NeedGalleryAccessHeader => throw new NotImplementedException();

        public string NeedGalleryAccessError => throw new NotImplementedException();

        public string PleaseEnableGalleryAccess => throw new NotImplementedException();

        public string UnableToAccessGalleryOrCamera => throw new NotImplementedException();

        public string Camera => throw new NotImplementedException();

        public string Gallery => throw new NotImplementedException();

        public string Microphone => throw new NotImplementedException();

        public string SelectMedia => throw new NotImplementedException();

        /// <summary>
        /// Minutes and Hours are declared by both IViewLocalization and ITimeLocalization; this one
        /// pair of properties satisfies both, so the view and time-part interfaces share a single
        /// value.
        /// </summary>
        public string Minutes => throw new NotImplementedException();

        public string Hours => throw new NotImplementedException();

        /// <summary>
        /// EnterTime here serves IViewLocalization only; LaborLocalization has its own EnterTime
        /// for IActualTimeLocalization, reached through Localizer.Labor instead of
        /// Localizer.General.
        /// </summary>
        public string EnterTime => throw new NotImplementedException();

        public string TimePickerTitle => throw new NotImplementedException();

        public string DatePickerTitle => throw new NotImplementedException();

        public string TimeSpanPickerTitle => throw new NotImplementedException();

        /// <summary>
        /// The short and full time-part names down to Yesterday implement ITimeLocalization, except
        /// Minutes and Hours, which are met above.
        /// </summary>
        public string ShortMonths => throw new NotImplementedException();

        public string ShortWeeks => throw new NotImplementedException();

        public string ShortDays => throw new NotImplementedException();

        public string ShortHours => throw new NotImplementedException();

        public string ShortMinutes => throw new NotImplementedException();

        public string ShortSeconds => throw new NotImplementedException();

        public string ShortMonth => throw new NotImplementedException();

        public string ShortWeek => throw new NotImplementedException();

        public string ShortDay => throw new NotImplementedException();

        public string ShortHour => throw new NotImplementedException();

        public string ShortMinute => throw new NotImplementedException();

        public string ShortSecond => throw new NotImplementedException();

        public string Months => throw new NotImplementedException();

        public string Weeks => throw new NotImplementedException();

        public string Days => throw new NotImplementedException();

        public string Seconds => throw new NotImplementedException();

        public string Month => throw new NotImplementedException();

        public string Week => throw new NotImplementedException();

        public string Day => throw new NotImplementedException();

        public string Hour => throw new NotImplementedException();

        public string Minute => throw new NotImplementedException();

        public string Second => throw new NotImplementedException();

        public string Today => throw new NotImplementedException();

        public string Tomorrow => throw new NotImplementedException();

        public string Yesterday => throw new NotImplementedException();

        /// <summary>
        /// Allow through BackgroundApps are the members IOSSettingsLocalization adds beyond the
        /// media strings it inherits.
        /// </summary>
        public string Allow => throw new NotImplementedException();

        public string Deny => throw new NotImplementedException();

        public string Settings => throw new NotImplementedException();

        public string MultiplePermissionTitle => throw new NotImplementedException();

        public string SinglePermissionTitle => throw new NotImplementedException();

        public string SinglePermissionBody => throw new NotImplementedException();

        public string Close => throw new NotImplementedException();

        public string Location => throw new NotImplementedException();

        public string Notifications => throw new NotImplementedException();

        public string BackgroundApps => throw new NotImplementedException();
        #endregion
    }
}
