/*
 * A property cell view model for a string that can be scanned with a regular expression, with a
 * command that acts on what it finds. ParseContentsCommand runs ParseRegex, which gets every match
 * in the current value from GetMatches. With no match it shows a warning alert. With one match it
 * passes that match to ContactHelper.Instance.OpenDialer. With several it shows a single-select
 * picker (a modal page on iOS, a dialog on other platforms) and passes the chosen item's title on
 * the same way.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Input;
using Common.Extensions;
using Common.Helpers;
using Pelravel.Common.Visual;
using Forms.Helpers;
using Forms.Views;
using Pelravel.CustomForms.Dialogs;
using Pelravel.MobileServices.Abstractions;
using Xamarin.Forms;
using LLR = Common.Helpers.LLR;
using ViewModels.Infos;

namespace Forms.ViewModels
{
    public class EntityParsableStringCellViewModel
        : global::ViewModels.PropertyCellViewModel<string, IPropertyCellInfo<string>, global::ViewModels.IValueHandler<string>>
    {
        string _regexString;
        ICommand _parseContentsCommand;

        /// <summary>
        /// The regex goes into RegexString, and ShowParseButton and GetMatches both read it from
        /// there.
        /// </summary>
        public EntityParsableStringCellViewModel(
            string value,
            global::ViewModels.IValueHandler<string> valueHandler,
            IPropertyCellInfo<string> info,
            string regex,
            int maxLength = -1)
            : base(value, valueHandler, info)
        {
            this.RegexString = regex;
        }

        public string RegexString
        {
            get { return _regexString; }
            set { SetProperty(ref _regexString, value); }
        }

        /// <summary>
        /// True only when a non-empty pattern is set. It is computed on each read rather than
        /// stored.
        /// </summary>
        public bool ShowParseButton
        {
            get { return !string.IsNullOrEmpty(RegexString); }
        }

        protected override string GetValue()
        {
            return _value != null ? _value.ToString() : string.Empty;
        }

        protected override void SetValue(string value)
        {
            // An empty string is stored as null and GetValue turns null back into an empty string,
            // so callers cannot tell the two apart.
            _value = value == string.Empty ? null : value;
        }

        protected override bool PerformValidation(string oldValue, string newValue)
        {
            // Rejects null, empty and whitespace-only input, so "  " fails validation while " a"
            // passes.
            return !string.IsNullOrWhiteSpace(newValue);
        }

        async Task ParseRegex()
        {
            // The matches are put into a list so the count checks and the indexed loop below do
            // not run the regex again.
            var matches = GetMatches().ToList();

            if (matches.Count == 0)
            {
                await FormsDialoger.Instance.DisplayAlert(
                    LLR.Instance.Warning,
                    LLR.Instance.MobileRegexNoMatchFound,
                    LLR.Instance.Ok);
            }
            else if (matches.Count == 1)
            {
                ContactHelper.Instance.OpenDialer(matches.SingleOrDefault());
            }
            else // more than one match is found
            {
                List<DisplayItem> matchPickerSource = new List<DisplayItem>();
                for (int i = 0; i < matches.Count; i++)
                {
                    // Each match becomes an item keyed by its position. Its text is later read
                    // back through the item's Title.
                    matchPickerSource.Add(new DisplayItem(i, i, matches[i], null, false));
                }

                if (Device.RuntimePlatform == Device.iOS)
                {
                    SearchablePickerListViewAwaitablePage phonePickerPage = new SearchablePickerListViewAwaitablePage(
                        LLR.Instance.MobileRegexParsedSelectionTitle,
                        false,
                        true,
                        true)
                    {
                        DisplayItemSource = matchPickerSource
                    };

                    await FormsNavigator.Instance.PushModalAsync(phonePickerPage);

                    // Waits until the modal page is closed. SelectedItems may then be null or
                    // empty, which the null-conditional call and the null check handle.
                    await phonePickerPage.PageClosedTask;

                    var selectedMatch = phonePickerPage.SelectedItems?.FirstOrDefault();

                    if (selectedMatch != null)
                    {
                        ContactHelper.Instance.OpenDialer(selectedMatch.Title);
                    }
                }
                else
                {
                    PelravelSearchListDialog matchPicker = new PelravelSearchListDialog
                    {
                        Title = LLR.Instance.MobileRegexParsedSelectionTitle,
                        IsSingleSelect = true,
                        Localization = LLR.Instance,
                        DisplayItemSource = matchPickerSource,
                        IsSearchEnabled = false,
                        IsCancelable = true,
                        IsCancelableOnOutsideTouch = false,
                        BackgroundColor = (Color)MobileApp.CurrentApp.Resources["DefaultBackgroundColor"],
                    };

                    await matchPicker.Show((IList<DisplayItem> items) =>
                    {
                        // The callback can receive null, for example when the dialog is cancelled,
                        // and then dials nothing.
                        if (items == null)
                        {
                            return;
                        }

                        var selectedMatch = items.FirstOrDefault();

                        if (selectedMatch != null)
                        {
                            ContactHelper.Instance.OpenDialer(selectedMatch.Title);
                        }
                    }, false).ConfigureAwait(continueOnCapturedContext: false);
                }
            }
        }

        public IEnumerable<string> GetMatches()
        {
            if (Value != null && !string.IsNullOrEmpty(this.RegexString))
            {
                // Matches are found left to right and do not overlap. For example, the pattern \d+
                // over "a1b22" yields "1" and then "22". A malformed pattern makes the Regex
                // constructor throw.
                return new Regex(this.RegexString)?.Matches(Value)?.Cast<Match>().Select(m => m.Value) ?? Enumerable.Empty<string>();
            }
            else
            {
                return Enumerable.Empty<string>();
            }
        }

        public ICommand ParseContentsCommand
        {
            // The command is created on first access and cached. Its synchronous action hands
            // ParseRegex to AsyncHelper.RunAsync instead of awaiting it.
            get =>
                _parseContentsCommand ?? (_parseContentsCommand = new Command(() => AsyncHelper.RunAsync(ParseRegex)));
        }
    }
}
