/*
 * Backs a settings cell for choosing and testing the backoffice URL. LoadData builds the picker
 * list once: fixed test sites, production URLs and an "other" entry when additional options are
 * displayed, or production URLs alone otherwise, and then maps the saved URL to a picker index.
 * Picker changes flow through SelectedURL into Url, whose setter writes the formatted value to
 * AppSettings.Url. TestUrlAsync points the shared service singleton at the current URL, calls a
 * health-check endpoint under a time limit, and turns the outcome or any exception into an alert.
 */
using System;
using System.Linq;
using System.Collections;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Common.WebService;
using Common.Extensions;
using Common.Helpers;
using Forms.Helpers;
using ViewModels;
using System.Windows.Input;
using Common.Models;
using Xamarin.Forms;
using System.Collections.Generic;
using Pelravel.Localization.Interfaces;
using System.Net.Http;
using Xamarin.Essentials;
using Pelravel.MobileServices.Abstractions;

namespace Forms.ViewModels
{
    public class UrlCellViewModel : SettingsCellViewModel
    {
        /// <summary>
        /// Milliseconds GetTestResult waits for the health check before it treats the check as
        /// having no response.
        /// </summary>
        const int TestTimeout = 5000;

        ObservableRangeCollection<string> _availableBackofficeSites;
        ICommand _setTestingUrlsCommand;
        ICommand _testUrlCommand;

        int _selectedURL;
        string _url;
        bool _allowProxy;

        IAppSettings AppSettings { get; }
        public UrlCellViewModel(IAppSettings appSettings) : base(appSettings)
        {
            AppSettings = DependencyManager.GetService<IAppSettings>();
            _allowProxy = AppSettings.AllowProxy;
            _url = AppSettings.Url.SmartFormatUrl();
            LocalizationKey = LLR.Instance.MobileUrlHeaderKey;
            SortOrder = 0;

            // An empty stored URL is replaced through the Url setter, so the hint text is also
            // written back, formatted, to AppSettings.Url.
            if (string.IsNullOrEmpty(_url))
            {
                Url = LLR.Instance.MobileUrlHint;
            }
        }

        public override bool ShouldShow()
        {
            return AppSettings.DisplayAdditionalSettingsOptions;
        }

        public ObservableRangeCollection<string> AvailableBackofficeSites => _availableBackofficeSites;

        /// <summary>
        /// Runs only once, since later calls return at the null check, so the list reflects the
        /// additional-options flag as it was at first load. For example, in developer mode with two
        /// production URLs the list has 8 entries, and a saved URL outside it selects index 7, the
        /// "other" entry; outside developer mode an unlisted URL yields -1.
        /// </summary>
        protected void SetAvailableBackofficeSites()
        {
            if (_availableBackofficeSites is not null)
            {
                return;
            }

            _availableBackofficeSites = new ObservableRangeCollection<string>();
            var currentUrl = AppSettings.Url;

            if (AppSettings.DisplayAdditionalSettingsOptions)
            {
                IsURLPickerVisible = true;
                IsURLLabelVisible = false;
                LoadConstantURLs();
                // The visibility properties are plain auto-properties, so the binding is notified
                // by hand after they change.
                OnPropertyChanged(nameof(IsURLPickerVisible));
                OnPropertyChanged(nameof(IsURLLabelVisible));

                if (AppSettings.Url == "other" || !_availableBackofficeSites.Contains(AppSettings.Url))
                {
                    IsCustomURLEntryVisible = true;
                    currentUrl = "other";
                }
            }
            else
            {
                AddProductionUrls(_availableBackofficeSites);

                // A single production URL keeps the read-only label showing instead of a one-item
                // picker.
                if (_availableBackofficeSites.Count > 1)
                {
                    IsURLPickerVisible = true;
                    IsURLLabelVisible = false;
                    OnPropertyChanged(nameof(IsURLPickerVisible));
                    OnPropertyChanged(nameof(IsURLLabelVisible));
                }
            }

            _selectedURL = _availableBackofficeSites.IndexOf(currentUrl);
        }

        public ICommand SetTestingUrlsCommand =>
            _setTestingUrlsCommand ??= new Command(SetTestingUrlsAction);

        /// <summary>
        /// Sets the additional-options flag and alerts only on the first call; the site list that
        /// was already built is not rebuilt here.
        /// </summary>
        protected void SetTestingUrlsAction()
        {
            if (!AppSettings.DisplayAdditionalSettingsOptions)
            {
                AppSettings.DisplayAdditionalSettingsOptions = true;
                FormsDialoger.Instance.DisplayAlert(
                    LLR.Instance.DeveloperModeUnlocked, LLR.Instance.HiddenOptions, LLR.Instance.Ok);
            }
        }

        void LoadConstantURLs()
        {
            _availableBackofficeSites.AddRange(new string[]
            {
                "https://dev.example",
                "https://qa.example",
                "https://test.example",
                "https://pulse.qa.example",
                "https://demo.example",
            });
            AddProductionUrls(_availableBackofficeSites);
            _availableBackofficeSites.Add("other");
        }

        /// <summary>
        /// Adds zero, one or two entries: each hint is added only if it is non-blank and starts
        /// with http, so a hint that is not a URL is skipped.
        /// </summary>
        void AddProductionUrls(IList urlCollection)
        {
            if (!string.IsNullOrWhiteSpace(LLR.Instance.MobileUrlHint)
                && LLR.Instance.MobileUrlHint.StartsWith("http"))
            {
                urlCollection.Add(LLR.Instance.MobileUrlHint);
            }

            if (!string.IsNullOrWhiteSpace(LLR.Instance.MobileAltUrlHint)
                 && LLR.Instance.MobileAltUrlHint.StartsWith("http"))
            {
                urlCollection.Add(LLR.Instance.MobileAltUrlHint);
            }
        }

        public int SelectedURL
        {
            get => _selectedURL;
            set => SetProperty(ref _selectedURL, value, OnSelectedURLChanged);
        }

        /// <summary>
        /// Does nothing unless the app name contains the checked text or additional options are on.
        /// A negative index is not applied and is replaced with the saved URL's position.
        /// </summary>
        void OnSelectedURLChanged(int newValue)
        {
            if (!AppInfo.Name.Contains("PULSE")
                && !AppSettings.DisplayAdditionalSettingsOptions)
            {
                return;
            }

            if (newValue < 0)
            {
                SelectedURL = AvailableBackofficeSites.IndexOf(AppSettings.Url);
                return;
            }

            SaveSetting();
            Url = AvailableBackofficeSites.ElementAtOrDefault(newValue);

            // Picking "other" clears the field for custom entry; assigning _url directly bypasses
            // the Url setter, so AppSettings.Url is not overwritten with an empty string.
            if (_url == "other")
            {
                _url = string.Empty;
                OnPropertyChanged(nameof(Url));
                IsCustomURLEntryVisible = true;
            }
            else
            {
                IsCustomURLEntryVisible = false;
            }

            OnPropertyChanged(nameof(IsCustomURLEntryVisible));
        }

        public bool IsURLLabelVisible { get; set; } = true;
        public bool IsURLPickerVisible { get; set; }
        public bool IsCustomURLEntryVisible { get; set; }

        public string Url
        {
            get => _url;
            // Every change writes the formatted URL into AppSettings, so the entered text and the
            // stored value may differ.
            set => SetProperty(ref _url, value, newUrl => AppSettings.Url = value.SmartFormatUrl());
        }

        public bool AllowProxy
        {
            get => _allowProxy;
            set => SetProperty(ref _allowProxy, value, shouldAllow => AppSettings.AllowProxy = value);
        }

        public ICommand TestUrlCommand =>
            _testUrlCommand ??= new AsyncRelayCommand(TestUrlAsync);

        /// <summary>
        /// The IsLoading check stops a second tap from starting another test while one runs.
        /// Exceptions are held until IsLoading is cleared and are then shown by HandleException. A
        /// null response from a timeout, or any message other than Success, gives the failure
        /// alert; a null Message throws and ends in the NullReferenceException branch.
        /// </summary>
        public async Task TestUrlAsync(CancellationToken token = default)
        {
            if (IsLoading)
            {
                return;
            }

            IsLoading = true;
            Exception exception = null;
            bool showMessage = false;

            try
            {
                if (!ConnectivityHelper.Instance.CanSendAPIRequests)
                {
                    IsLoading = false;
                    return;
                }

                var response = await GetTestResult(Url);

                if (response is not null && response.Message.Equals("Success"))
                {
                    await FormsDialoger.Instance.DisplayAlert(
                        LLR.Instance.MobileSuccess, LLR.Instance.MobileConnectionTestSuccess, LLR.Instance.Ok);
                }
                else
                {
                    await FormsDialoger.Instance.DisplayAlert(
                        LLR.Instance.MobileFailure, LLR.Instance.MobileUrlInvalidError, LLR.Instance.Ok);
                }
            }
            catch (HttpRequestException hre)
            {
                // A 401 with exactly this message is reported as a successful connection test once
                // loading ends.
                if (hre.Message == "401 (Unauthorized)")
                {
                    showMessage = true;
                }
                else
                {
                    exception = hre;
                }
            }
            catch (Exception e)
            {
                exception = e;
            }

            IsLoading = false;
            await HandleException(exception);

            if (showMessage)
            {
                await FormsDialoger.Instance.DisplayAlert(
                    LLR.Instance.MobileSuccess, LLR.Instance.MobileConnectionTestSuccess, LLR.Instance.Ok);
            }
        }

        /// <summary>
        /// Points the shared service singleton at the URL and leaves it there after returning.
        /// Whichever of the query and the 5000 ms delay finishes first decides the result: if the
        /// delay wins, null is returned and the query is not awaited.
        /// </summary>
        static async Task<OpenDataResponse<object>> GetTestResult(string url)
        {
            RENTADEXService.Instance.BaseAddressString = url.SmartFormatUrl();
            RENTADEXService.Instance.MobileVersion = LoginHelper.AppVersionString;
            OpenDataResponse<object> response = null;
            RENTADEXService.Instance.CreateClient(true);
            var query = RENTADEXService.Instance.RENTADEXGet<object>(new RENTADEXRequest("HealthCheck/Mobile"), false);

            if (query == await Task.WhenAny(query, Task.Delay(TestTimeout)))
            {
                response = await query;
            }
            return response;
        }

        /// <summary>
        /// Picks the alert by checking exception types in order, so a FormatException matches
        /// before the JSON and message checks; null means there is nothing to report.
        /// </summary>
        async Task HandleException(Exception e)
        {
            if (e is null)
            {
                return;
            }

            if (e is FormatException)
            {
                await FormsDialoger.Instance.DisplayAlert(
                    LLR.Instance.MobileUrlInvalidError, e.Message, LLR.Instance.Ok);
            }
            else if (e is JsonReaderException || e.InnerException is JsonReaderException)
            {
                await FormsDialoger.Instance.DisplayAlert(
                    LLR.Instance.MobileRequestError, LLR.Instance.MobileSiteDownError, LLR.Instance.Ok);
            }
            else if (e is NullReferenceException)
            {
                await FormsDialoger.Instance.DisplayAlert(
                    LLR.Instance.MobileFailure, LLR.Instance.MobileUrlInvalidError, LLR.Instance.Ok);
            }
            else if (e.Message.Contains("Java"))
            {
                await FormsDialoger.Instance.DisplayAlert(
                    LLR.Instance.MobileRequestError, LLR.Instance.MobileUnknownHostError, LLR.Instance.Ok);
            }
            else
            {
                await FormsDialoger.Instance.DisplayAlert(
                    LLR.Instance.MobileRequestError, e.Message, LLR.Instance.Ok);
            }
        }

        /// <summary>
        /// Only builds the picker list, and it completes synchronously.
        /// </summary>
        public override Task LoadData()
        {
            SetAvailableBackofficeSites();
            return Task.CompletedTask;
        }
    }
}
