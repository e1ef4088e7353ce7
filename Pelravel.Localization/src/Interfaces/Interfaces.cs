/*
 * Declares the general UI-text contracts, all built on ICommonLocalization's shared button and
 * alert words. Each other interface adds a themed group: double-cell warnings, general checks,
 * media access, OS permission settings, time parts, picker titles, and IViewModelLocalization's
 * keyed GetLabel. GeneralLocalization implements every one, so a single object can be passed as
 * any of them.
 */
using System;

namespace Pelravel.Localization.Interfaces
{
    /// <summary>
    /// The base of every other interface in this file; adding a member here forces every
    /// implementer, including GeneralLocalization, to supply it.
    /// </summary>
    public interface ICommonLocalization
    {
        string Ok { get; }
        string Dismiss { get; }
        string Done { get; }
        string Cancel { get; }
        string Yes { get; }
        string No { get; }
        string Clear { get; }
        string Search { get; }
        string Filter { get; }
        string Warning { get; }
        string Retry { get; }
        string Save { get; }
        string Confirm { get; }
        string Delete { get; }
    }

    /// <summary>
    /// Through IViewModelLocalization, an implementer must also provide GetLabel, not only the four
    /// warning strings.
    /// </summary>
    public interface IDoubleCellLocalization : IViewModelLocalization, ICommonLocalization
    {
        #region Double Cell Data Entry Warnings
        string ValueExceedsLimitWarning { get; }
        string DataEntryWarningTitle { get; }
        string DataEntryWarningDescription { get; }
        string ContinueAnyways { get; }
        #endregion
    }

    public interface IGeneralLocalization : ICommonLocalization
    {
        string Check { get; }

        string NoDateTimeValue { get; }
    }

    /// <summary>
    /// IOSSettingsLocalization inherits this interface, so changes here also change what that
    /// interface demands.
    /// </summary>
    public interface IMediaLocalization : ICommonLocalization
    {
        string NeedCameraHeader { get; }

        string NeedCameraError { get; }

        string AccessDeniedHeader { get; }

        string AccessDeniedError { get; }

        string NeedGalleryAccessHeader { get; }

        string NeedGalleryAccessError { get; }

        string PleaseEnableGalleryAccess { get; }

        string UnableToAccessGalleryOrCamera { get; }

        string Camera { get; }

        string Gallery { get; }

        string Microphone { get; }

        string SelectMedia { get; }
    }

    /// <summary>
    /// Naming ICommonLocalization again adds no members, because IMediaLocalization already
    /// inherits it; implementers of this interface need all the media strings as well.
    /// </summary>
    public interface IOSSettingsLocalization : IMediaLocalization, ICommonLocalization
    {
        string Allow { get; }
        string Deny { get; }
        string Settings { get; }
        string MultiplePermissionTitle { get; }
        string SinglePermissionTitle { get; }
        string SinglePermissionBody { get; }
        string Close { get; }
        string Location { get; }
        string Notifications { get; }
        string BackgroundApps { get; }
    }

    public interface ITimeLocalization : ICommonLocalization
    {
        #region Time Parts short
        string ShortMonths { get; }
        string ShortWeeks { get; }
        string ShortDays { get; }
        string ShortHours { get; }
        string ShortMinutes { get; }
        string ShortSeconds { get; }
        string ShortMonth { get; }
        string ShortWeek { get; }
        string ShortDay { get; }
        string ShortHour { get; }
        string ShortMinute { get; }
        string ShortSecond { get; }
        #endregion

        #region Time Parts
        /// <summary>
        /// Minutes and Hours are also declared in IViewLocalization; a class implementing both, as
        /// GeneralLocalization does, meets them with one property unless it uses explicit
        /// implementation.
        /// </summary>
        string Months { get; }
        string Weeks { get; }
        string Days { get; }
        string Hours { get; }
        string Minutes { get; }
        string Seconds { get; }

        string Month { get; }
        string Week { get; }
        string Day { get;}
        string Hour { get; }
        string Minute { get; }
        string Second { get; }
        #endregion

        #region Days
        string Today { get; }
        string Tomorrow { get; }
        string Yesterday { get; }
        #endregion
    }

    public interface IViewLocalization : ICommonLocalization
    {
        #region Time Picker View Model
        string Minutes { get; }
        string Hours { get; }
        string EnterTime { get; }
        string TimePickerTitle { get; }
        string DatePickerTitle { get; }
        string TimeSpanPickerTitle { get; }
        #endregion
    }

    /// <summary>
    /// The only member in these contracts that takes an argument; all others are parameterless
    /// getters.
    /// </summary>
    public interface IViewModelLocalization : ICommonLocalization
    {
        string GetLabel(string key);
    }
}
