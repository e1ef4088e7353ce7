/*
 * Works out and shows the pricing and payment state of an order, and runs the mobile payment flow
 * around it. RequestOrderTotalCalculation syncs the order, asks the server to compute its total
 * and records the returned task guid in a CurrentlyExecuting row. PingForOrderTotal later polls
 * with that guid, downloads the finished payment, stores it locally and keeps it in the shared
 * PaymentData. CompletePayment turns PaymentData into LocalChange records and triggers a sync. The
 * pricing methods sum rounded line prices from section cell view models and apply the order's tax
 * percent, merging in a stored payment when one exists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Common.Extensions;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;
using Common.Sync;
using Common.Services;
using Common.WebService;
using Common.Database;
using Pelravel.MobileServices.Abstractions;
using Forms.ViewModels;
using Forms.Views;
using ViewModels;
using ViewModels.Infos;
using System.Threading.Tasks;
using Xamarin.Essentials;
using PaymentStatus = Common.Models.Generated.PaymentStatus;

namespace Forms.Helpers
{
    public class SummaryHelper
    {
        /// <summary>
        /// Created lazily on first access, so every caller shares one instance and therefore one
        /// PaymentData.
        /// </summary>
        private static SummaryHelper _instance;
        public static SummaryHelper Instance => _instance ?? (_instance = new SummaryHelper());
        /// <summary>
        /// The payment being worked on. PingForOrderTotal sets it, and the dialog, validity,
        /// pricing and completion methods all read it.
        /// </summary>
        public Payment PaymentData { get; internal set; }

        /// <summary>
        /// Filled with the order id and sent through RENTADEXGet. The same formatted string is also
        /// saved as the ExecutingEndpoint of the pending calculation.
        /// </summary>
        protected readonly string CalculateTotal = "Order/CalculateTotal?id={0}";
        protected readonly string GetPayment = "Payment/{0}";
        /// <summary>
        /// The id is spliced in with string.Format rather than bound as a parameter, which is
        /// possible only because the callers pass an int. One row per order is expected; the first
        /// match is used.
        /// </summary>
        protected readonly string FindExecutionQuery = "SELECT * FROM CurrentlyExecuting WHERE EntityType = 'Order' AND EntityId = {0}";
        protected readonly string UpdateExecutionQuery = "UPDATE CurrentlyExecuting SET ExecutingGuid = ?, LastCheckedEndpoint = ? WHERE Id = ?";
        protected readonly string GetTaxCodeQuery = "SELECT TaxPercent FROM OrderTaxCode WHERE OrderId = ?";
        protected readonly string GetPaymentsForOrderQuery = "SELECT * FROM Payment WHERE OrderId = ?";
        /// <summary>
        /// Treats a payment as completed when TotalAmount equals TotalPaidAmount. The aliases map
        /// the columns onto PaymentUser's property names.
        /// </summary>
        protected readonly string GetCompletedPaymentQuery = "SELECT Id AS PaymentId, PaymentDateTime AS PaymentCollectionDate, TotalPaidAmount AS PaymentTotalPaidAmount, CollectedUserId AS UserId FROM Payment WHERE OrderId = {0} AND TotalAmount = TotalPaidAmount";
        protected readonly string GetCompletedPaymentUserQuery = "SELECT FirstName, LastName FROM User WHERE Id = {0}";
        /// <summary>
        /// Soft-deleted statuses are left out.
        /// </summary>
        protected readonly string GetPaymentStatusesQuery = "SELECT * FROM PaymentStatus WHERE IsDeleted = 0";

        /// <summary>
        /// With no completed payment for the order it shows an error alert. Otherwise it loads the
        /// collecting user and shows the paid amount, the user's name and the collection time.
        /// </summary>
        public async Task DisplaySummaryDialog(int? orderId = default)
        {
            PaymentUser currentPayment = await GetCurrentPayment(orderId ?? ViewModelCache.Instance.OrderId);
            if (currentPayment == null)
            {
                await FormsDialoger.Instance.DisplayAlert(LLR.Instance.MobileGeneralError, LLR.Instance.PaymentCollectionDataNotFoundError, LLR.Instance.Ok);
            }
            else
            {
                // If no user row is found, both names are null and the concatenation below gives a
                // single space.
                var user = await Common.Database.DM.CDB.FindWithQueryAsync<Common.Models.Generated.User>(string.Format(GetCompletedPaymentUserQuery, currentPayment.UserId));
                string infoContent = string.Format(LLR.Instance.PaymentReviewMessage, currentPayment.PaymentTotalPaidAmount, user?.FirstName + " " + user?.LastName, currentPayment.PaymentCollectionDate.ToLocalTime());
                await FormsDialoger.Instance.DisplayAlert(LLR.Instance.Warning, infoContent, LLR.Instance.Ok);
            }
        }

        /// <summary>
        /// Requires PaymentData to be set with a ProcessedDateTime value. It loads the status and
        /// method by id, attaches them to PaymentData, then shows them in a modal.
        /// </summary>
        public async Task DisplayLastPaymentDialog()
        {
            List<string> dialogContents = new List<string>();
            var paymentStatus = await Common.Database.DM.CDB.GetByIdAsync<PaymentStatus>(PaymentData.PaymentStatusId);
            PaymentData.PaymentStatus = paymentStatus;
            var paymentMethod = await Common.Database.DM.CDB.GetByIdAsync<PaymentMethod>(PaymentData.PaymentMethodId);
            PaymentData.PaymentMethod = paymentMethod;
            string title = LLR.Instance.Payment + ": " + PaymentData.PaymentStatus.Value;
            dialogContents.Add(LLR.Instance.PaymentMethod + ": " + PaymentData.PaymentMethod.Value);
            // The C format renders the amount as currency in the current culture.
            dialogContents.Add($"{LLR.Instance.TotalPaid}: {PaymentData.TotalPaidAmount:C}");
            dialogContents.Add($"{LLR.Instance.DateProcessed}: {PaymentData.ProcessedDateTime.Value.ToLocalTime()}");
            var paymentInfoModal = new PaymentInfoModal(title, dialogContents, false);
            await FormsNavigator.Instance.PushModalAsync(paymentInfoModal);
        }

        /// <summary>
        /// Pricing comes from GetSummaryPricing, so a stored payment, if any, is merged with the
        /// calculated totals before the preview page is pushed.
        /// </summary>
        public async Task DisplaySummaryPreview(ICollection<SectionViewModel<ICellViewModel, SectionInfo<ICellViewModel>>> sections, int? orderId = default)
        {
            var previewVM = new SummaryPreviewViewModel(orderId ?? ViewModelCache.Instance.OrderId, await GetSummaryPricing(sections));
            await FormsNavigator.Instance.PushModalAsync(ViewFactory.CreatePage(previewVM));
        }

        /// <summary>
        /// Runs on the shared async connection.
        /// </summary>
        public Task<List<PaymentStatus>> GetPaymentStatuses()
        {
            return Common.Database.DM.CDB.QueryAsync<PaymentStatus>(GetPaymentStatusesQuery);
        }

        /// <summary>
        /// Same query, for callers that already hold a synchronous connection.
        /// </summary>
        public List<PaymentStatus> GetPaymentStatuses(SQLite.SQLiteConnection conn)
        {
            return conn.Query<PaymentStatus>(GetPaymentStatusesQuery);
        }

        public Task<PaymentUser> GetCurrentPayment(int orderId)
        {
            return Common.Database.DM.CDB.FindWithQueryAsync<PaymentUser>(string.Format(GetCompletedPaymentQuery, orderId));
        }

        public async Task<double> GetTaxPercent(int? orderId)
        {
            var taxCodes = await Common.Database.DM.CDB.QueryAsync<OrderTaxCode>(GetTaxCodeQuery, orderId ?? ViewModelCache.Instance.OrderId);
            return GetTaxPercentActual(taxCodes);
        }

        public double GetTaxPercent(int? orderId, SQLite.SQLiteConnection conn)
        {
            var taxCodes = conn.Query<OrderTaxCode>(GetTaxCodeQuery, orderId ?? ViewModelCache.Instance.OrderId);
            return GetTaxPercentActual(taxCodes);
        }

        /// <summary>
        /// Adds up every tax code on the order and turns the percent into a fraction. For example,
        /// codes of 5 and 3.5 give 8.5 / 100 = 0.085. No codes gives 0. Each row needs a TaxPercent
        /// value.
        /// </summary>
        private double GetTaxPercentActual(List<OrderTaxCode> taxCodes)
        {
            return taxCodes.Sum(x => x.TaxPercent.Value) / 100;
        }

        public async Task<Payment> GetPaymentFromDB(int? orderId)
        {
            var payments = await Common.Database.DM.CDB.QueryAsync<Payment>(GetPaymentsForOrderQuery, orderId ?? ViewModelCache.Instance.OrderId);
            return GetPaymentFromDBActual(payments);
        }

        public Payment GetPaymentFromDB(int? orderId, SQLite.SQLiteConnection conn)
        {
            var payments = conn.Query<Payment>(GetPaymentsForOrderQuery, orderId ?? ViewModelCache.Instance.OrderId);
            return GetPaymentFromDBActual(payments);
        }

        /// <summary>
        /// Picks by priority. First comes a payment with a real PaymentDateTime that is fully paid.
        /// Next comes any payment created by the logged-in user. Otherwise it returns null, which
        /// also covers an empty list.
        /// </summary>
        private Payment GetPaymentFromDBActual(List<Payment> payments)
        {
            if (payments.Any())
            {
                var existingPayment = payments.FirstOrDefault(x => x.PaymentDateTime > DateTime.MinValue && (x.TotalAmount == x.TotalPaidAmount));
                if (existingPayment != null)
                {
                    return existingPayment;
                }

                var unsyncedPayment = payments.FirstOrDefault(x => x.CreatedUserId == ((ServiceProHttpClient)RENTADEXService.Instance).LoggedInUserId);
                if (unsyncedPayment != null)
                {
                    return unsyncedPayment;
                }
            }

            return null;
        }

        /// <summary>
        /// A null id returns null without a request. The failure flag from HasRequestFailed is
        /// discarded, so the result is whatever the out parameter holds.
        /// </summary>
        private async Task<Payment> GetPaymentFromServer(int? paymentId)
        {
            Payment paymentFromServer = null;
            if (paymentId.HasValue)
            {
                var paymentResponse = await ((ServiceProHttpClient)RENTADEXService.Instance).RENTADEXGet<Payment>(string.Format(GetPayment, paymentId));
                _ = paymentResponse.HasRequestFailed(out paymentFromServer);
            }
            return paymentFromServer;
        }

        /// <summary>
        /// Valid means PaymentData was received within the window, which defaults to 15 minutes
        /// when no setting exists. Received at 10:00 UTC with a window of 15, it stays valid until
        /// 10:15.
        /// </summary>
        public bool IsCurrentPaymentDataValid()
        {
            int mobileSearchWindow = SettingsAbstraction.Instance?.MobilePaymentValidTimeLimit ?? 15;
            if (PaymentData == null || PaymentData.MobileReceivedDateTime == null || PaymentData.MobileReceivedDateTime.Value.AddMinutes(mobileSearchWindow) < DateTime.UtcNow)
            {
                // Looks up the status flagged as Processed, so a payment already processed can be
                // told apart from one that merely expired.
                PaymentStatus processedStatus = DM.CDB.FindWithQueryAsync<PaymentStatus>("SELECT * FROM PaymentStatus WHERE Processed = 1").Result;
                // For an expired payment that is not processed, the correlation id and received
                // time are cleared and the row update is started without awaiting it. The method
                // returns false in every branch of this block.
                if (PaymentData != null && PaymentData.PaymentStatusId != processedStatus.Id)
                {
                    PaymentData.GroupCorrelationId = null;
                    PaymentData.MobileReceivedDateTime = null;
                    _ = DM.CDB.UpdateAsync(PaymentData);
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Only items that cast to EntityCellViewModel and have an OrderLinePrice count, and null
        /// sections are skipped. Each price is rounded to cents before it is summed. Tax is applied
        /// to the sum and is not rounded. For example, lines of 10.004 and 5.006 give 10.00 + 5.01
        /// = 15.01, and a tax of 0.08 gives 1.2008 for a total of 16.2108.
        /// </summary>
        public async Task<SummaryPricingInfo> GetSummaryPricingCalculated(ICollection<SectionViewModel<ICellViewModel, SectionInfo<ICellViewModel>>> sections)
        {
            double subTotal = 0;
            double discountTotal = 0;
            double currentLinePrice = 0;
            foreach (var cellVM in sections.WhereNonNull().SelectMany(x => x.Items.SelectWhere(y => y as EntityCellViewModel, y => y != null && y.OrderLinePrice != null)))
            {
                // Math.Round rounds midpoints to even by default.
                currentLinePrice = Math.Round(cellVM.OrderLinePrice, 2);
                subTotal += currentLinePrice;
                if (cellVM.OriginalLinePrice != null && cellVM.LineDiscountPercent != null)
                {
                    // The discount adds OriginalLinePrice times LineDiscountPercent, and only
                    // lines that carry both values contribute.
                    discountTotal += cellVM.OriginalLinePrice.Value * cellVM.LineDiscountPercent.Value;
                }
            }
            // Null falls back to the cached order id inside GetTaxPercent.
            double taxPercent = await GetTaxPercent(null);
            double taxTotal = subTotal * taxPercent;
            double calculatedTotal = subTotal + taxTotal;
            // The last argument is 0 because no previously paid amount applies to a purely
            // calculated summary.
            return new SummaryPricingInfo(subTotal, taxPercent, taxTotal, calculatedTotal, discountTotal, 0);
        }

        /// <summary>
        /// Discount and tax come from the payment. The total prefers the calculated summary and
        /// falls back to the payment's TotalAmount, then to 0. For example, a total of 110, tax of
        /// 10, discount of 5 and 20 previously paid give a remaining balance of 110 − 10 + 5 + 20 =
        /// 125.
        /// </summary>
        public async Task<SummaryPricingInfo> GetSummaryPricing(Payment payment, SummaryPricingInfo calculatedSummaryPricingInfo = null)
        {
            var discountTotal = payment?.DiscountAmount ?? 0;
            var taxTotal = payment?.TaxAmount ?? 0;
            var calculatedTotal = calculatedSummaryPricingInfo?.CalculatedTotal ?? payment?.TotalAmount ?? 0;
            // A lifted comparison, so a null payment yields false.
            var isPayment = payment?.PaymentDateTime > DateTime.MinValue;
            var previouslyPaidAmount = payment?.PreviousPaidAmount ?? 0;
            var remainingBalance = calculatedTotal - taxTotal + discountTotal + previouslyPaidAmount;
            var paymentId = payment?.Id;
            // The tax percent is re-read for the cached order, not the payment's order.
            return new SummaryPricingInfo(paymentId, isPayment, remainingBalance, await GetTaxPercent(null), taxTotal, calculatedTotal, discountTotal, previouslyPaidAmount);
        }

        /// <summary>
        /// Uses PaymentData first and the database second. With neither, the plain calculated
        /// summary is returned.
        /// </summary>
        public async Task<SummaryPricingInfo> GetSummaryPricing(ICollection<SectionViewModel<ICellViewModel, SectionInfo<ICellViewModel>>> sections)
        {
            Payment currentPayment = PaymentData ?? await GetPaymentFromDB(default);
            SummaryPricingInfo calculatedInfo = await GetSummaryPricingCalculated(sections);
            return currentPayment != null ? await GetSummaryPricing(currentPayment, calculatedInfo) : calculatedInfo;
        }

        /// <summary>
        /// Unlike GetSummaryPricingCalculated, no discount is collected here, so discountTotal
        /// stays 0. Amounts already paid are taken off the total.
        /// </summary>
        public async Task<SummaryPricingInfo> GetSummaryPricingForOrderSummary(ICollection<SectionViewModel<ICellViewModel, SectionInfo<ICellViewModel>>> sections)
        {
            double subTotal = 0;
            double taxPercent;
            double taxTotal;
            double calculatedTotal;
            double discountTotal = 0;
            double previouslyPaid = 0;
            double currentLinePrice = 0;
            Payment currentPayment = PaymentData ?? await GetPaymentFromDB(default);

            foreach (var cellVM in sections.WhereNonNull().SelectMany(x => x.Items.SelectWhere(y => y as EntityCellViewModel, y => y != null && y.OrderLinePrice != null)))
            {
                currentLinePrice = Math.Round(cellVM.OrderLinePrice, 2);
                subTotal += currentLinePrice;
            }

            taxPercent = await GetTaxPercent(null);
            taxTotal = subTotal * taxPercent;
            calculatedTotal = subTotal + taxTotal;

            if (currentPayment != null)
            {
                previouslyPaid = currentPayment.PreviousPaidAmount ?? 0;
                // If TotalPaidAmount is null, only previouslyPaid is subtracted. For example,
                // subtotal 100 at 0.1 tax gives 110; with 20
                // paid before and 30 now, the total becomes 60.
                calculatedTotal -= previouslyPaid + (currentPayment.TotalPaidAmount ?? 0);

                // When nothing was paid before, the current TotalPaidAmount is reported as
                // previously paid. This happens after the subtraction above, so paying 30 with no
                // earlier payment lowers the total by 30 and reports 30.
                if (previouslyPaid == 0 && currentPayment.TotalPaidAmount > 0)
                {
                    previouslyPaid = currentPayment.TotalPaidAmount.Value;
                }
            }

            return new SummaryPricingInfo(subTotal, taxPercent, taxTotal, calculatedTotal, Math.Abs(discountTotal), previouslyPaid);
        }

        /// <summary>
        /// Returns true only when the server accepted the calculation and the pending task was
        /// recorded. The caller then polls with PingForOrderTotal.
        /// </summary>
        public async Task<bool> RequestOrderTotalCalculation(int? orderId = default)
        {
            orderId = orderId ?? ViewModelCache.Instance.OrderId;
            if (DependencyManager.GetService<IAppSettings>().UseNewSync)
            {
                // A sync that is already running blocks the request. The user is warned and the
                // method returns false without contacting the server.
                if (SyncDataController.Instance.SyncRunning)
                {
                    await FormsDialoger.Instance.DisplayAlert(LLR.Instance.MobileSyncRunningPaymentTitle, LLR.Instance.MobileSyncRunningPaymentMessage, LLR.Instance.Ok);
                    return false;
                }

                // The sync can return a different order id. The cache is moved to it so that later
                // lookups by cached id find the right order.
                orderId = await SyncDataController.Instance.RunPaymentDataSync(MobileApp.CurrentApp.CurrentTechId, orderId ?? ViewModelCache.Instance.OrderId);
                if (orderId != ViewModelCache.Instance.OrderId)
                {
                    await ViewModelCache.Instance.UpdateOrder(orderId);
                }
            }
            else
            {
                // A fresh correlation id is placed on the static client, and background attachment
                // sending is switched off before the pricing chain runs.
                Guid guid = Guid.NewGuid();
                ServiceProHttpClient.GroupCorrelationId = guid.ToString();
                AttachmentNewEntitySendingComponent.ContinueBackgroundSync = false;
                PricingRequestOrderSyncChain pricingRequestOrderSyncChain = new PricingRequestOrderSyncChain(orderId ?? ViewModelCache.Instance.OrderId, SyncChainIdentifier.PricingRequestOrder);
                // A non-positive id marks an order that is not on the server yet. It is synced
                // first and its new id replaces the local one. A null id compares false here.
                if (orderId <= 0)
                {
                    await pricingRequestOrderSyncChain.SyncNewOrder();
                    orderId = pricingRequestOrderSyncChain.OrderId;
                    await ViewModelCache.Instance.UpdateOrder(orderId);
                }

                pricingRequestOrderSyncChain.AddSyncComponents();
                await pricingRequestOrderSyncChain.Execute();
                pricingRequestOrderSyncChain = null;
            }

            string calculateTotalEndpointToPing = string.Format(CalculateTotal, orderId);
            var responseFromMobileApi = await ((ServiceProHttpClient)RENTADEXService.Instance).RENTADEXGet<string>(calculateTotalEndpointToPing);

            // Success needs both a request that did not fail and a body that parses as a guid.
            // Anything else returns false and records nothing.
            if (!responseFromMobileApi.HasRequestFailed(out string taskIdText) && Guid.TryParse(taskIdText, out Guid taskId))
            {
                // Only one pending calculation is kept per order. A new task guid replaces the old
                // one and refreshes LastCheckedEndpoint.
                var existingExecution = await DM.CDB.FindWithQueryAsync<CurrentlyExecuting>(string.Format(FindExecutionQuery, orderId));

                if (existingExecution == null)
                {
                    _ = await DM.CDB.InsertAsync(new CurrentlyExecuting() { EntityId = orderId.Value, EntityType = "Order", ExecutingGuid = taskId, ExecutingEndpoint = calculateTotalEndpointToPing, LastCheckedEndpoint = DateTime.UtcNow });
                }
                else
                {
                    _ = await DM.CDB.ExecuteAsync(UpdateExecutionQuery, taskId, DateTime.UtcNow, existingExecution.Id);
                }
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns null, leaving the pending row and PaymentData as they are, when nothing is
        /// pending, the ping fails or the server reports payment id 0. A non-zero id means the
        /// calculation has finished.
        /// </summary>
        public async Task<Payment> PingForOrderTotal(int orderId)
        {
            var existingExecution = await DM.CDB.FindWithQueryAsync<CurrentlyExecuting>(string.Format(FindExecutionQuery, orderId));

            if (existingExecution != null)
            {
                var pingResponse = await RENTADEXService.Instance.CheckIfProcessIsStillExecutingOnServer(existingExecution.ExecutingGuid, "Ping?guid=");
                if (!pingResponse.HasRequestFailed(out int paymentIdFromResponse) && paymentIdFromResponse != 0)
                {
                    Payment paymentFromServer = await GetPaymentFromServer(paymentIdFromResponse);
                    if (paymentFromServer != null)
                    {
                        // The device position is stamped as the pre-payment location. Latitude and
                        // longitude stay null when no position is available.
                        var position = await LocationHelper.Instance.GetPosition(GeolocationAccuracy.Best);
                        paymentFromServer.StartLatitude = position?.Latitude;
                        paymentFromServer.StartLongitude = position?.Longitude;
                        paymentFromServer.PrePaymentLocationCollected = DateTime.UtcNow;
                        paymentFromServer.GroupCorrelationId = ServiceProHttpClient.GroupCorrelationId;
                        // This time starts the validity window that IsCurrentPaymentDataValid
                        // checks.
                        paymentFromServer.MobileReceivedDateTime = DateTime.UtcNow;
                        // The pending row is removed and the payment stored in one transaction, so
                        // they change together.
                        await DM.CDB.RunInTransactionAsync((conn) =>
                        {
                            conn.Delete(existingExecution);
                            conn.InsertOrReplace(paymentFromServer);
                        });
                    }

                    // Set even when the server fetch returned null, which clears PaymentData.
                    PaymentData = paymentFromServer;
                    return paymentFromServer;
                }
            }
            return null;
        }

        /// <summary>
        /// PaymentData must be set. Each non-null or non-empty field becomes a LocalChange with a
        /// null old value, and dates use GetRENTADEXUpdateFormatString.
        /// </summary>
        public async Task CompletePayment(Page page = null, bool backToOrderSummary = true)
        {
            List<LocalChange> localChanges = new List<LocalChange>();

            if (PaymentData.PaymentMethodId != null)
            {
                localChanges.Add(new LocalChange(PaymentData, "PaymentMethodId", null, PaymentData.PaymentMethodId.ToString()));
            }

            if (PaymentData.PaymentStatusId != null)
            {
                localChanges.Add(new LocalChange(PaymentData, "PaymentStatusId", null, PaymentData.PaymentStatusId.ToString()));
            }

            if (PaymentData.CollectedUserId != null)
            {
                localChanges.Add(new LocalChange(PaymentData, "CollectedUserId", null, PaymentData.CollectedUserId.ToString()));
            }

            if (!string.IsNullOrEmpty(PaymentData.PaymentAgency))
            {
                localChanges.Add(new LocalChange(PaymentData, "PaymentAgency", null, PaymentData.PaymentAgency));
            }

            if (PaymentData.TotalPaidAmount != null)
            {
                localChanges.Add(new LocalChange(PaymentData, "TotalPaidAmount", null, PaymentData.TotalPaidAmount.ToString()));
            }

            if (!string.IsNullOrEmpty(PaymentData.ReferenceNumber))
            {
                localChanges.Add(new LocalChange(PaymentData, "ReferenceNumber", null, PaymentData.ReferenceNumber));
            }

            if (!string.IsNullOrEmpty(PaymentData.ExternalReferenceNumber))
            {
                localChanges.Add(new LocalChange(PaymentData, "ExternalReferenceNumber", null, PaymentData.ExternalReferenceNumber));
            }

            if (!string.IsNullOrEmpty(PaymentData.PlannedExternalPaymentNumber))
            {
                localChanges.Add(new LocalChange(PaymentData, "PlannedExternalPaymentNumber", null, PaymentData.PlannedExternalPaymentNumber));
            }

            if (!string.IsNullOrEmpty(PaymentData.PaidExternalPaymentNumber))
            {
                localChanges.Add(new LocalChange(PaymentData, "PaidExternalPaymentNumber", null, PaymentData.PaidExternalPaymentNumber));
            }

            if (PaymentData.ProcessedDateTime != null)
            {
                localChanges.Add(new LocalChange(PaymentData, "ProcessedDateTime", null, PaymentData.ProcessedDateTime.Value.GetRENTADEXUpdateFormatString()));
            }

            if (PaymentData.CancelledDateTime != null)
            {
                localChanges.Add(new LocalChange(PaymentData, "CancelledDateTime", null, PaymentData.CancelledDateTime.Value.GetRENTADEXUpdateFormatString()));
            }

            if (PaymentData.RejectedDateTime != null)
            {
                localChanges.Add(new LocalChange(PaymentData, "RejectedDateTime", null, PaymentData.RejectedDateTime.Value.GetRENTADEXUpdateFormatString()));
            }

            // The location-history ids are checked only after this call, so any ids it assigns to
            // PaymentData are included in the changes.
            await LocationHelper.Instance.LogPaymentCollected(PaymentData, ViewModelCache.Instance.AppointmentId);

            if (PaymentData.PrePaymentTechLocationHistoryId != null)
            {
                localChanges.Add(new LocalChange(PaymentData, "PrePaymentTechLocationHistoryId", null, PaymentData.PrePaymentTechLocationHistoryId.ToString()));
            }

            if (PaymentData.PostPaymentTechLocationHistoryId != null)
            {
                localChanges.Add(new LocalChange(PaymentData, "PostPaymentTechLocationHistoryId", null, PaymentData.PostPaymentTechLocationHistoryId.ToString()));
            }
            // The payment row and its change records are written in one transaction.
            await DM.CDB.RunInTransactionAsync((conn) =>
            {
                conn.Update(PaymentData);
                conn.InsertAll(localChanges, true);
            });

            // Carries the payment's correlation id onto the client that is used for the sync
            // below.
            ServiceProHttpClient.GroupCorrelationId = PaymentData.GroupCorrelationId;

            if (DependencyManager.GetService<IAppSettings>().UseNewSync)
            {
                await SyncDataController.Instance.RefreshPaymentData();
            }
            else
            {
                SyncChainExecutor syncChainExecutor = new SyncChainExecutor();
                await syncChainExecutor.UserRequestedSync(new[] { SyncChainIdentifier.Payment });
            }

            // The top modal is popped before the optional page is pushed, so the new page replaces
            // it rather than stacking on it.
            if (backToOrderSummary)
            {
                await FormsNavigator.Instance.PopModalAsync();
            }

            if (page != null)
            {
                await FormsNavigator.Instance.PushModalAsync(page);
            }
        }
    }
}
