/*
 * Declares factories for editable property cells, one per value kind: bool, check box, date,
 * date-time, decimal, double, float, integer, image, picker, filtered picker, string, slider,
 * display string and time span. Every getter takes a property name, an optional key and an
 * optional custom handler, a ValueHandler or, for pickers, a PickerValueHandler. The getters take
 * no entity argument; the only entity id and type passed in go through
 * InitalizeForPropertySession, and ResetPropertySession takes nothing.
 */
using System;
using System.Windows.Input;
using Forms.ViewModels;
using ViewModels;

namespace Forms.Providers
{
	public interface IPropertyCellProvider
	{
        void InitalizeForPropertySession(int entityId, string entityType);

        void ResetPropertySession();

		/// <summary>
		/// value is bool? here but plain bool in GetCheckBox, so only the check box cannot start as
		/// null.
		/// </summary>
		EntityBoolCellViewModel GetBool(string propertyName, bool? value, bool shouldSaveAsWord = false, string key = null, ValueHandler<bool?> customHandler = null, string title = null);

		/// <summary>
		/// Every parameter is optional, including propertyName, and shouldByPassEntityInfoSet
		/// exists only on this getter; positional calls differ from GetBool, which puts title last.
		/// </summary>
		EntityBoolCellViewModel GetBoolWithSubtitle(string propertyName = null, bool? value = null, bool shouldSaveAsWord = false, string key = null, string subtitle = null, bool shouldByPassEntityInfoSet = false, ValueHandler<bool?> customHandler = null);    

		EntityCheckBoxSettingCellViewModel GetCheckBox(string propertyName, bool value, string source = null, string sourceColor = null, bool shouldCenterText = true, string key = null, ValueHandler<bool> customHandler = null);

		EntityDateCellViewModel GetDate(string propertyName, DateTime? value, string key = null, ValueHandler<DateTime?> customHandler = null);

		EntityDateTimeCellViewModel GetDateTime(string propertyName, DateTime? value, string key = null, ValueHandler<DateTime?> customHandler = null);

		/// <summary>
		/// Unlike GetDateTime, this takes an interval (default 1) and an isClearable flag (default
		/// true) before customHandler.
		/// </summary>
		EntityDateTimeCellViewModel GetDateTimeWithInterval(string propertyName, DateTime? value, string key = null, int interval = 1, bool isClearable = true, ValueHandler<DateTime?> customHandler = null);

		EntityDecimalCellViewModel GetDecimal(string propertyName, decimal? value, string key = null, ValueHandler<decimal?> customHandler = null);

        /// <summary>
        /// allowNegativeValues defaults to true and digitsToDisplayAfterDecimalPoint to 17; the
        /// latter is uint, so a negative count cannot be passed.
        /// </summary>
        EntityDoubleCellViewModel GetDouble(string propertyName, double? value, bool allowNegativeValues = true, uint digitsToDisplayAfterDecimalPoint = 17, string key = null, ValueHandler<double?> customHandler = null);

        /// <summary>
        /// A two-argument call can only bind to the first overload, since this one requires
        /// onlyAllowHigherNewValue in the third place where the other has allowNegativeValues;
        /// naming arguments avoids mixing them up.
        /// </summary>
        EntityDoubleCellViewModel GetDouble(string propertyName, double? value, bool onlyAllowHigherNewValue, bool allowNegativeValues = true, uint digitsToDisplayAfterDecimalPoint = 17, string key = null, ValueHandler<double?> customHandler = null);

		EntityFloatCellViewModel GetFloat(string propertyName, float? value, string key = null, ValueHandler<float?> customHandler = null);

		EntityIntegerCellViewModel GetInteger(string propertyName, int? value, string key = null, ValueHandler<int?> customHandler = null);

        EntityImageCellViewModel GetImage(string propertyName, string source, string text, ICommand command, string key = null, ValueHandler<string> customHandler = null);

        /// <summary>
        /// The longer image overload adds display flags for annotation and revert, each with its
        /// own command, on top of the text and command both overloads take.
        /// </summary>
        EntityImageCellViewModel GetImage(string propertyName, string source, string text, ICommand command, bool displayAnnotation, bool displayRevert, ICommand annotate, ICommand revert, string key = null, ValueHandler<string> customHandler = null);

		/// <summary>
		/// The current selection is an int? rather than an item, and T must be a class implementing
		/// IIdentifiableObject; missingDataCheck is an optional Func&lt;bool&gt;.
		/// </summary>
		EntityPickerViewModel<T> GetPicker<T>(string propertyName, int? value, System.Collections.Generic.IEnumerable<T> items, bool clearable = false, bool enableNavigationToItemDetailFromPicker = false, bool onlyDisplayValue = false, string key = null, PickerValueHandler<T> customHandler = null, Func<bool> missingDataCheck = null) where T : class, Pelravel.Common.Models.IIdentifiableObject;

		/// <summary>
		/// The filtered picker lacks the clearable and detail-navigation flags that GetPicker
		/// offers.
		/// </summary>
		EntityFilteredPickerViewModel<T> GetFilteredPicker<T>(string propertyName, int? value, System.Collections.Generic.IEnumerable<T> items, bool onlyDisplayValue = false, string key = null, PickerValueHandler<T> customHandler = null, Func<bool> missingDataCheck = null) where T : class, Pelravel.Common.Models.IIdentifiableObject;

		EntityRequiredStringCellViewModel GetRequiredString(string propertyName, string value, string key = null, ValueHandler<string> customHandler = null);

		/// <summary>
		/// maxLength defaults to -1; GetRequiredString has no length parameter at all.
		/// </summary>
		EntityStringCellViewModel GetString(string propertyName, string value, int maxLength = -1, string key = null, ValueHandler<string> customHandler = null);

		/// <summary>
		/// value is a plain double but customHandler is ValueHandler&lt;double?&gt;; max defaults
		/// to 10 and min to 0, with max listed before min.
		/// </summary>
		EntitySliderCellViewModel GetSlider(string propertyName, double value, double max = 10, double min = 0, string key = null, ValueHandler<double?> customHandler = null);

		/// <summary>
		/// value defaults to a single space, not to null or an empty string.
		/// </summary>
		EntityStringDisplayCellViewModel GetDisplayString(string propertyName, string value = " ", string key = null, ValueHandler<string> customHandler = null);

		/// <summary>
		/// value arrives as double? yet the handler is ValueHandler&lt;TimeSpan?&gt;, so the input
		/// and handled types differ; interval defaults to 1.
		/// </summary>
		EntityTimeSpanCellViewModel GetTimeSpan(string propertyName, double? value, int interval = 1, string key = null, ValueHandler<TimeSpan?> customHandler = null);
	}
}
