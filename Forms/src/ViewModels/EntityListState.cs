using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Common.Helpers;
using ViewModels;
using Xamarin.Forms;

namespace Forms.ViewModels
{
    /// <summary>
    /// What ListViewModel and GroupedListViewModel share as list pages (IEntityListViewModel): the
    /// flags the page binds, its commands, and the messages a page toggles on and off.
    /// </summary>
    internal class EntityListState
    {
        private readonly Action<string> _changed;
        private readonly HashSet<string> _subscribed = new HashSet<string>();

        private bool _displayOrderHeader = true;
        private string _checkDownTimeText = LLR.Instance.MaintenanceAlert;
        private Color _selectedColor;
        private bool _displayPricingInfo;
        private bool _isValidPage = true;
        private bool _isRefreshing;
        private bool _showCancel;
        private bool _addEnabled;
        private bool _refreshEnabled;
        private bool _deleteEnabled;
        private string _goOnlineButtonText = LLR.Instance.MobileGoOnline;
        private bool _searchEnabled = true;
        private bool _barCodeScanEnabled;

        public Func<CancellationToken, Task> CancelActionWithToken;

        public IAsyncCommand AddCommand, DeleteCommand, RefreshCommand, DoneCommand, GoOnlineCommand,
            CheckDownTimeCommand, OpenOrderInfoCommand, SearchCommand, ScanCommand;

        public EntityListState(Action<string> changed)
        {
            _changed = changed;
        }

        public bool DisplayOrderHeader { get => _displayOrderHeader; set => Set(ref _displayOrderHeader, value, nameof(DisplayOrderHeader)); }
        public string CheckDownTimeText { get => _checkDownTimeText; set => Set(ref _checkDownTimeText, value, nameof(CheckDownTimeText)); }
        public Color SelectedColor { get => _selectedColor; set => Set(ref _selectedColor, value, nameof(SelectedColor)); }
        public bool DisplayPricingInfo { get => _displayPricingInfo; set => Set(ref _displayPricingInfo, value, nameof(DisplayPricingInfo)); }
        public bool IsValidPage { get => _isValidPage; set => Set(ref _isValidPage, value, nameof(IsValidPage)); }
        public bool IsRefreshing { get => _isRefreshing; set => Set(ref _isRefreshing, value, nameof(IsRefreshing)); }
        public bool ShowCancel { get => _showCancel; set => Set(ref _showCancel, value, nameof(ShowCancel)); }
        public bool AddEnabled { get => _addEnabled; set => Set(ref _addEnabled, value, nameof(AddEnabled)); }
        public bool RefreshEnabled { get => _refreshEnabled; set => Set(ref _refreshEnabled, value, nameof(RefreshEnabled)); }
        public bool DeleteEnabled { get => _deleteEnabled; set => Set(ref _deleteEnabled, value, nameof(DeleteEnabled)); }
        public string GoOnlineButtonText { get => _goOnlineButtonText; set => Set(ref _goOnlineButtonText, value, nameof(GoOnlineButtonText)); }
        public bool SearchEnabled { get => _searchEnabled; set => Set(ref _searchEnabled, value, nameof(SearchEnabled)); }
        public bool BarCodeScanEnabled { get => _barCodeScanEnabled; set => Set(ref _barCodeScanEnabled, value, nameof(BarCodeScanEnabled)); }

        private void Set<TValue>(ref TValue field, TValue value, string name)
        {
            if (EqualityComparer<TValue>.Default.Equals(field, value))
            {
                return;
            }

            field = value;
            _changed(name);
        }

        public IAsyncCommand Command(ref IAsyncCommand command, Func<CancellationToken, Task> execute)
            => command ?? (command = new AsyncRelayCommand(execute));

        public Task Cancel(CancellationToken token) => CancelActionWithToken?.Invoke(token) ?? Task.CompletedTask;

        /// <summary>
        /// A pull-to-refresh reloads from the live source; the spinner stops however it ends.
        /// </summary>
        public async Task Refresh(Func<Task> reload)
        {
            IsRefreshing = true;

            try
            {
                await reload();
            }
            finally
            {
                IsRefreshing = false;
            }
        }

        /// <summary>
        /// An offline login tries to go online; when it does, the list reloads.
        /// </summary>
        public async Task GoOnline(Func<Task> reload)
        {
            if (await MobileApp.CurrentApp.GoOnline())
            {
                await reload();
            }
        }

        /// <summary>
        /// Opens the current order's info page, for list tabs shown without the order info tab.
        /// </summary>
        public static Task OpenOrderInfo()
            => FormsNavigator.Instance.PushPageAsync(ViewFactory.CreatePage(new OrderViewModel(ViewModelCache.Instance.OrderId, true)));

        /// <summary>
        /// Subscribes the page to a message with the action given, or unsubscribes it without one.
        /// </summary>
        public Task Subscribe<TSender, TPage>(TPage page, string message, Action<TSender> action) where TSender : class where TPage : class
        {
            if (_subscribed.Remove(message))
            {
                MessagingCenter.Unsubscribe<TSender>(page, message);
            }

            return Toggle(page, message, action);
        }

        /// <summary>
        /// Subscribes the page to a message when it is not subscribed, else unsubscribes it, so a
        /// page turns a message on when it appears and off when it disappears. The page's action
        /// runs on the main thread, which its list belongs to: a sync tells of its end from its own.
        /// </summary>
        public Task Toggle<TSender, TPage>(TPage page, string message, Action<TSender> action) where TSender : class where TPage : class
        {
            if (_subscribed.Remove(message))
            {
                MessagingCenter.Unsubscribe<TSender>(page, message);
            }
            else if (action != null)
            {
                _subscribed.Add(message);
                MessagingCenter.Subscribe<TSender>(page, message, sender =>
                {
                    if (Device.IsInvokeRequired)
                        Device.BeginInvokeOnMainThread(() => action(sender));
                    else
                        action(sender);
                });
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Reads the sort setting as "Field" or "Field|D" / "Field|DESC"; once a setting is present
        /// desc is reset to false, so "CreatedDateTime" alone sorts ascending whatever the caller
        /// passed in. With no setting, the caller's desc and defaultField are kept.
        /// </summary>
        public static string GetOrderLineSortField(string defaultField, ref bool desc)
        {
            if (!string.IsNullOrWhiteSpace(SettingsAbstraction.Instance.MobileOrderLineSortingField))
            {
                desc = false;
                var sortDetails = SettingsAbstraction.Instance.MobileOrderLineSortingField.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                if (sortDetails.Length > 1)
                    desc = sortDetails[1].Equals("D", StringComparison.InvariantCultureIgnoreCase) ||
                           sortDetails[1].Equals("DESC", StringComparison.InvariantCultureIgnoreCase);
                // RemoveEmptyEntries drops empty pieces, so "|D" yields "D" as the field name with
                // no direction.
                return sortDetails[0];
            }

            return defaultField;
        }
    }
}
