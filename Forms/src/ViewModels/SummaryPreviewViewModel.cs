/*
 * Shows an order's totals and takes payment for what remains. The constructor shows the pricing
 * passed in. The first OnViewAppearing and RecalculateCommand ask SummaryHelper to calculate the
 * order total and then poll for the resulting Payment: on success the shown pricing is replaced
 * through GetSummaryPricing, and on failure the error message and flag are set. ShowPricing stores
 * a pricing, raises change notices for the amount properties and rebuilds the HTML preview. PayNow
 * requests the amount still due from the payment app through CrossPayment, writes the result onto
 * SummaryHelper's PaymentData and calls CompletePayment.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;

using Common;
using Common.Attributes;
using Common.Database;
using Common.Helpers;
using Common.Models.Generated;

using Forms.Helpers;
using Forms.Views;

using Pelravel.MobileServices;
using Pelravel.MobileServices.Abstractions;

using ViewModels;
using ViewModels.Infos;

using Xamarin.Forms;

namespace Forms.ViewModels
{
    /// <summary>
    /// The payment preview of an order: the totals worked out on the device at first, then the
    /// back office's once it has priced the order (asked when the page appears and on recalculate,
    /// polled until it answers). Pay now collects what is still due through the payment app and
    /// completes the payment.
    /// </summary>
    [ViewType(typeof(SummaryPreviewPage))]
    public class SummaryPreviewViewModel : PageViewModel<PageInfo>
    {
        /// <summary>
        /// With 10 attempts 2 seconds apart, polling waits about 20 seconds, plus the time each
        /// ping takes, before giving up.
        /// </summary>
        private const int PingAttempts = 10;
        private static readonly TimeSpan PingInterval = TimeSpan.FromSeconds(2);

        private readonly int _orderId;
        /// <summary>
        /// The pricing passed in at construction is kept unchanged and is handed to
        /// GetSummaryPricing together with each Payment the back office returns.
        /// </summary>
        private readonly SummaryPricingInfo _calculatedPricing;
        private SummaryPricingInfo _pricing;
        private bool _displayErrorMessage;
        private string _backOfficeSyncErrorMessage;
        private WebViewSource _previewSource;
        /// <summary>
        /// Only the first appearance triggers a calculation; later appearances keep the last result
        /// shown.
        /// </summary>
        private bool _hasRequested;
        private ICommand _recalculateCommand;
        private ICommand _payNowCommand;

        public SummaryPreviewViewModel(int orderId, SummaryPricingInfo pricing) : base(DependencyManager.GetInfo(x => x.CreatePage()))
        {
            _orderId = orderId;
            _calculatedPricing = pricing;
            ShowPricing(pricing);
        }

        /// <summary>
        /// Each amount reads 0 while no pricing is set.
        /// </summary>
        public double CalculatedTotal => _pricing?.CalculatedTotal ?? 0;

        public double CurrentSubtotal => _pricing?.SubTotal ?? 0;

        public double DiscountTotal => _pricing?.DiscountTotal ?? 0;

        public double TaxValue => _pricing?.TaxValue ?? 0;

        public double PreviousPaymentValue => _pricing?.PreviousPayment ?? 0;

        public bool DisplayErrorMessage
        {
            get => _displayErrorMessage;
            set
            {
                SetProperty(ref _displayErrorMessage, value);
                // The visibility property is derived from this flag, so its change is raised here
                // as well.
                OnPropertyChanged(nameof(SummaryPreviewPageElementVisibility));
            }
        }

        public bool SummaryPreviewPageElementVisibility => !DisplayErrorMessage;

        public string BackOfficeSyncErrorMessage
        {
            get => _backOfficeSyncErrorMessage;
            set => SetProperty(ref _backOfficeSyncErrorMessage, value);
        }

        public WebViewSource PreviewSource
        {
            get => _previewSource;
            set => SetProperty(ref _previewSource, value);
        }

        public ICommand RecalculateCommand => _recalculateCommand ?? (_recalculateCommand = new AsyncRelayCommand(token => Recalculate()));

        public ICommand PayNowCommand => _payNowCommand ?? (_payNowCommand = new AsyncRelayCommand(PayNow));

        public override async Task OnViewAppearing()
        {
            await base.OnViewAppearing();
            if (!_hasRequested)
            {
                // The flag is set before the await, so an appearance during the calculation does
                // not start another.
                _hasRequested = true;
                await Recalculate();
            }
        }

        protected override Task ExecuteCancelCommand(CancellationToken token = default) => FormsNavigator.Instance.PopModalAsync();

        private async Task Recalculate()
        {
            // While a calculation is in progress this returns at once, so repeated taps do not
            // start overlapping polls.
            if (IsLoading)
            {
                return;
            }

            IsLoading = true;
            try
            {
                Payment payment = null;
                // When the request is not accepted the loop is skipped and payment stays null.
                // Otherwise each attempt waits first and then pings, stopping at the first
                // non-null payment or after PingAttempts tries.
                if (await SummaryHelper.Instance.RequestOrderTotalCalculation(_orderId))
                {
                    for (var attempt = 0; attempt < PingAttempts && payment == null; attempt++)
                    {
                        await Task.Delay(PingInterval);
                        payment = await SummaryHelper.Instance.PingForOrderTotal(ViewModelCache.Instance.OrderId);
                    }
                }

                // A refused request or ten empty pings keep the previous pricing, set the failure
                // text, and hide the summary elements through SummaryPreviewPageElementVisibility.
                if (payment == null)
                {
                    BackOfficeSyncErrorMessage = LLR.Instance.MobilePaymentSummaryRetrievePaymentFailure;
                    DisplayErrorMessage = true;
                    return;
                }

                DisplayErrorMessage = false;
                ShowPricing(await SummaryHelper.Instance.GetSummaryPricing(payment, _calculatedPricing));
            }
            finally
            {
                // Clearing IsLoading in finally also covers the early return and exceptions, so
                // the next recalculate can run.
                IsLoading = false;
            }
        }

        private void ShowPricing(SummaryPricingInfo pricing)
        {
            // The field is set before the notices, so bound views read the new values.
            _pricing = pricing;
            OnPropertyChanged(nameof(CalculatedTotal));
            OnPropertyChanged(nameof(CurrentSubtotal));
            OnPropertyChanged(nameof(DiscountTotal));
            OnPropertyChanged(nameof(TaxValue));
            OnPropertyChanged(nameof(PreviousPaymentValue));
            // The total and previous payment are formatted with the current culture's currency
            // format.
            PreviewSource = new HtmlWebViewSource
            {
                Html = "<html><body><table>" +
                       $"<tr><td>{LLR.Instance.MobileTotalTitle}</td><td>{CalculatedTotal:C}</td></tr>" +
                       $"<tr><td>{LLR.Instance.MobilePreviousPaymentTitle}</td><td>{PreviousPaymentValue:C}</td></tr>" +
                       "</table></body></html>"
            };
        }

        private async Task PayNow(CancellationToken token = default)
        {
            var payment = SummaryHelper.Instance.PaymentData;
            // Paying needs a Payment held by SummaryHelper and no pending retrieval error.
            if (payment == null || DisplayErrorMessage)
            {
                await FormsDialoger.Instance.DisplayAlert(LLR.Instance.Payment, LLR.Instance.MobilePaymentSummaryRetrievePaymentFailure, LLR.Instance.Ok);
                return;
            }

            // For example, a total of 150 with 100 paid before leaves 50 due; 0 or less means
            // nothing is left to collect.
            var due = CalculatedTotal - PreviousPaymentValue;
            if (due <= 0)
            {
                await FormsDialoger.Instance.DisplayAlert(LLR.Instance.Payment, LLR.Instance.MobilePaymentAlreadyCollected, LLR.Instance.Ok);
                return;
            }

            // The order is read only for its number in the description; a missing order leaves
            // that place empty.
            var order = await DM.CDB.GetByIdAsync<Order>(_orderId);
            var response = await CrossPayment.Current.RequestPayment(new PaymentRequest
            {
                Total = (decimal)due,
                // The payment app answers on the app's address for payment replies.
                CallbackUrl = $"{AbstractPaymentService.CurrentAppProtocol}://{AbstractPaymentService.ResponseHost}",
                Description = string.Format(LLR.Instance.MobilePaymentDescriptionForPayAppTemplate, LLR.Instance.PaymentSummary, order?.OrderNumber, payment.Id)
            });

            // A null response, a missing amount or a non-positive amount ends here without
            // changing the payment.
            if (response?.AmountPaid == null || response.AmountPaid <= 0)
            {
                return;
            }

            // The paid total includes earlier payments, so 50 paid now on top of 100 before
            // records 150.
            payment.TotalPaidAmount = (double)response.AmountPaid.Value + PreviousPaymentValue;
            payment.PaymentDateTime = DateTime.UtcNow;
            payment.CollectedUserId = MobileApp.CurrentApp.CurrentUserId;
            payment.PaymentAgency = SettingsAbstraction.Instance.PaymentPartner;
            // CompletePayment runs only after the fields above are set on the PaymentData object.
            await SummaryHelper.Instance.CompletePayment();
        }
    }
}
