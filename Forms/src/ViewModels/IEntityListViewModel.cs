/*
 * Describes a list page view model whose add, refresh, delete, search and bar-code scan toggles
 * each pair with an IAsyncCommand, alongside refreshing, cancel, validity and pricing display
 * flags. The done, go-online, down-time and order-info commands have no matching flag. It extends
 * IEntityPageViewModel, so it also carries the order header flag and down-time text.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using ViewModels;
using Xamarin.Forms;

namespace Forms.ViewModels
{
    public interface IEntityListViewModel : IEntityPageViewModel
    {
        Color SelectedColor { get; set; }
        bool DisplayPricingInfo { get; set; }
        bool IsValidPage { get; set; }
        bool IsRefreshing { get; set; }
        bool ShowCancel { get; set; }

        /// <summary>
        /// Write-only: the list receives a cancel callback that gets a CancellationToken and
        /// returns a Task, but callers cannot read it back.
        /// </summary>
        Func<CancellationToken, Task> CancelActionWithToken { set; }

        bool AddEnabled { get; set; }
        bool RefreshEnabled { get; set; }
        bool DeleteEnabled { get; set; }

        IAsyncCommand AddCommand { get; }
        IAsyncCommand DeleteCommand { get; }
        IAsyncCommand RefreshCommand { get; }
        IAsyncCommand DoneCommand { get; }
        IAsyncCommand GoOnlineCommand { get; }
        IAsyncCommand CheckDownTimeCommand { get; }
        IAsyncCommand OpenOrderInfoCommand { get; }

        string GoOnlineButtonText { get; set; }

        bool SearchEnabled { get; set; }
        string SearchText { get; set; }
        IAsyncCommand SearchCommand { get; }

        bool BarCodeScanEnabled { get; set; }
        IAsyncCommand ScanCommand { get; }

        /// <summary>
        /// The rows the list shows and the one tapped.
        /// </summary>
        System.Collections.IEnumerable Contents { get; }
        ICellViewModel SelectedItem { get; set; }
    }
}
