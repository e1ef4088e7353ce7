/*
 * Builds the order summary screen as an ordered list of sections. Those sections cover appointment
 * and order details, segment tasks, repair items, order-line groups, purchase orders and notes,
 * then either payment totals or a price disclaimer, then signatures. LoadDataAction decides which
 * sections to build from view rights and settings, and passes them to Reset in one call. The
 * latest payment is kept on the shared SummaryHelper instance, where both the loader and the
 * payment command read it. The appear and disappear handlers turn signature messages on and off
 * and use two flags to decide when to reload after a capture. Pull-to-refresh sends the ids of
 * cells with missing data, grouped by item type, to the sync controller and then reloads.
 */
using Autofac;
using Common;
using Common.Attributes;
using Common.Database;
using static Common.Database.DM;
using Common.Extensions;
using Common.Helpers;
using Common.Models.Generated;
using Common.Sync;
using Forms.Controls;
using Forms.Helpers;
using Forms.Providers;
using Pelravel.Localization.Interfaces;
using Pelravel.MobileServices;
using Pelravel.MobileServices.Abstractions;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using ViewModels;
using ViewModels.Infos;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Forms.Views;
using PaymentStatus = Common.Models.Generated.PaymentStatus;

namespace Forms.ViewModels
{
    [ViewType(typeof(SummaryPage), null, typeof(HeaderCellWithExtraText))]
    public class SummaryViewModel : MultiEntityListViewModel
    {
        /// <summary>
        /// Created on first access of CollectPaymentCommand and reused after that.
        /// </summary>
        private ICommand _collectPaymentCommand;
        /// <summary>
        /// Set by the "SignatureActive" message handler. It is read and cleared on the next
        /// OnViewAppearing, which then sets up a reload of the list.
        /// </summary>
        private bool _isReturningFromSignature;
        /// <summary>
        /// Set by the "SignatureStarted" handler. While true, OnViewAppearing does not subscribe
        /// again and OnViewDisappearing keeps the signature subscriptions.
        /// </summary>
        private bool _isPerformingSignature;
        public string PaymentButtonText => LLR.Instance.PaymentSummary;
        /// <summary>
        /// True only when the latest payment's status has Processed set. DisplayPaymentPreview sets
        /// it back to false when the user declines to view that payment.
        /// </summary>
        public bool IsPaymentCompleted { get; private set; } = false;        
        /// <summary>
        /// This and the next totals are filled only when ShouldDisplayPaymentSection is true,
        /// copied from the SummaryPricingInfo result.
        /// </summary>
        public double Subtotal { get; private set; }
        public double DiscountTotal { get; private set; }
        public double TaxTotal { get; private set; }
        public double TotalAmt { get; private set; }
        public double PreviousPaymentAmount { get; private set; }
        public string TotalAmountString { get; private set; }

        /// <summary>
        /// The setters are private and raise no notifications, so this must be called after the
        /// totals are assigned. A TotalAmt of zero or less shows the localized payment-screen text
        /// instead of an amount. A total of 12.5 is shown as a currency string in the current
        /// culture, for example "$12.50" under en-US.
        /// </summary>
        public void UpdatePricingInfo()
        {
            if(TotalAmt <= 0)
            {
                TotalAmountString = LLR.Instance.MobileSeePaymentScreen;
            }
            else
            {
                TotalAmountString = string.Format("{0:C}", TotalAmt);
            }
            
            OnPropertyChanged(nameof(Subtotal));
            OnPropertyChanged(nameof(DiscountTotal));
            OnPropertyChanged(nameof(TaxTotal));
            OnPropertyChanged(nameof(TotalAmt));
            OnPropertyChanged(nameof(PreviousPaymentAmount));
            OnPropertyChanged(nameof(IsPaymentCompleted));
            OnPropertyChanged(nameof(TotalAmountString));
        }

        /// <summary>
        /// Rebuilt on each load from the user-defined SIGNATURE cells. OnViewAppearing checks their
        /// ExecutingSignatureCaputure flags.
        /// </summary>
        List<EntitySignatureCellViewModel> _signatureCells = new List<EntitySignatureCellViewModel>();
        /// <summary>
        /// A decimal copy of the last total computed by CalculateTotalPricing.
        /// </summary>
        private decimal _totalPrice = 0.0m; 

        /// <summary>
        /// DisplayPricingInfo uses the Pricing right scoped to "SUMMARY" when permission options
        /// are on. Otherwise it uses the general pricing right or the Order pricing right. The
        /// payment section needs three things: a non-empty PaymentPartner setting, a value that is
        /// not the text "null" in any casing, and the Order pricing right.
        /// </summary>
        public SummaryViewModel(int orderId)
        {
            bool hasRightToPricing = GetHasRightToPricing<Order>(RightState.Any);
            LocalizationKey = LLR.Instance.OrderSummary;
            Icon = ImagesHelper.Instance.SummaryMenu;
            SearchEnabled = false;
            DisplayPricingInfo =  PermissionManager.Instance.ShouldUseOptions 
                ? PermissionManager.Instance.HasRight(RightAction.Pricing, null,"SUMMARY", RightState.Any)
                : GetHasRightToPricing((string)null,RightState.Any) || hasRightToPricing;
            ShouldDisplayPaymentSection = !string.IsNullOrEmpty((Common.Helpers.SettingsAbstraction.Instance?.PaymentPartner)) 
                                          && Common.Helpers.SettingsAbstraction.Instance?.PaymentPartner.ToLower() != "null" && hasRightToPricing;
            // Pull-to-refresh is enabled only under the new sync.
            RefreshEnabled = AppSettings.UseNewSync;
        }

       
        /// <summary>
        /// The order in which sections are added here is the order they are shown. Some builders
        /// can return null, and those entries are dropped only at the final Reset.
        /// </summary>
        protected override async Task LoadDataAction()
        {
            using (CrossAnalytics.Current.TrackTime("LoadData_SummaryList"))
            {
                await SetupSegmentId();
                List<SectionViewModel<ICellViewModel, SectionInfo<ICellViewModel>>> sections = CreateSectionCollection().ToList();
                // These SummaryPage visibility settings are used later when the signature cells
                // are built.
                var visibilitySettings = await new Order().GetFieldVisibilitySettingsForModel(LLR.Instance.SummaryPage);
                
                // Add Appointment Info
                await AddOrderAndAppointmentInfo(sections);
                
                if(GetHasRightToView<OrderSegmentTask>(RightState.Any))
                {
                    List<OrderSegmentTask> tasks = await CDB.GetOrderSegmentTasks(ViewModelCache.Instance.OrderId);
                    SectionViewModel<ICellViewModel, SectionInfo<ICellViewModel>> taskCellsSection = GetSegmentTaskCells(tasks, true, true);
                    if (taskCellsSection != null)
                    {
                        sections.Add(taskCellsSection);
                    }
                }
                if(GetHasRightToView<RepairItem>(RightState.Any))
                {
                    List<RepairItem> repairItems = await CDB.GetRepairItems(ViewModelCache.Instance.OrderId);
                    // The repair-item section is added without a null check and relies on the
                    // filter at Reset.
                    sections.Add(await GetRepairItemCellsAsync(repairItems));
                }

                Helpers.SummaryHelper sh = Helpers.SummaryHelper.Instance;
                // Takes only the newest payment for the order, by CreatedDateTime. It is stored on
                // the shared SummaryHelper so the payment dialogs opened by DisplayPaymentPreview
                // work on the same record.
                sh.PaymentData = await DM.CDB.FindWithQueryAsync<Payment>($"SELECT * FROM {nameof(Payment)} WHERE {nameof(Payment.OrderId)} = ? ORDER BY {nameof(Payment.CreatedDateTime)} DESC LIMIT 1", ViewModelCache.Instance.OrderId);
                // The query returns only Payment columns, so the related PaymentStatus is loaded
                // separately by its id.
                if (Helpers.SummaryHelper.Instance.PaymentData?.PaymentStatusId != null)
                {
                    var payment = Helpers.SummaryHelper.Instance.PaymentData;
                    payment.PaymentStatus =
                        await DM.CDB.FindWithQueryAsync<PaymentStatus>(
                            $"SELECT * FROM {nameof(PaymentStatus)} WHERE {nameof(PaymentStatus.Id)} = ?", Helpers.SummaryHelper.Instance.PaymentData.PaymentStatusId);            
                }
                // A missing payment, missing status or Processed value other than true all give
                // false.
                IsPaymentCompleted =
                    Helpers.SummaryHelper.Instance.PaymentData?.PaymentStatus?.Processed == true;
                
                // Add Orderline Info (This is same section in OrderLinePage)
                await AddOrderLines(sections);

                if(GetHasRightToView<PurchaseOrder>(RightState.Any)) {
                    sections.Add(await GetPurchaseOrdersSectionAsync());
                }

                if(GetHasRightToView<OrderNote>(RightState.Any)) {
                    sections.Add(await GetOrderNoteSectionAsync());
                }

                // Only one of the two total displays is built. The payment totals are computed
                // from the sections gathered so far, so this step must follow the order lines,
                // purchase orders and notes.
                if (ShouldDisplayPaymentSection)
                {
                    SummaryPricingInfo summaryPricing = await Helpers.SummaryHelper.Instance.GetSummaryPricingForOrderSummary(sections);
                    Subtotal = summaryPricing.SubTotal;
                    DiscountTotal = summaryPricing.DiscountTotal;
                    TaxTotal = summaryPricing.TaxValue;
                    TotalAmt = summaryPricing.CalculatedTotal;
                    PreviousPaymentAmount = summaryPricing.PreviousPayment;
                    UpdatePricingInfo();
                }
                else
                {
                    if (DisplayPricingInfo)
                    {
                        var disclaimer =
                            CellProvider.Instance.GetDisplayString(null,
                                LLR.Instance.MobilePriceDisclaimer, LLR.Instance.NoticeKey, null);
                        disclaimer.TextSize = 16;
                        SectionViewModel<ICellViewModel, SectionInfo<ICellViewModel>> totalSection =
                            CreateSection(LLR.Instance.MobileTotalTitle, new List<ICellViewModel>() {disclaimer});
                        // The sum covers the sections added before this point. The total section
                        // is not counted because it is added only after its subtitle is set.
                        totalSection.Subtitle = CalculateTotalPricing(sections);
                        sections.Add(totalSection);
                    }
                }
                
                // Add Signature Section
                var userDefinedCellViewModels =
                    await ModelEntityExtensions.UserDefinedCellViewModels(ViewModelCache.Instance.CurrentOrder,
                        string.Empty,
                        "SIGNATURE", false, visibilitySettings, null, false, false);
                // Cast throws if any returned cell is not an EntitySignatureCellViewModel.
                _signatureCells = userDefinedCellViewModels.Cast<EntitySignatureCellViewModel>().ToList();
                if (_signatureCells.Any())
                {
                    sections.Add(CreateSection(LLR.Instance.MobileSignaturesSectionTitleKey, _signatureCells));        
                }
                
                // Nulls left by the section builders are removed here, so the list shown never
                // contains empty entries.
                Reset(sections.Where(x => x != null));
            }
        }

        public bool ShouldDisplayPaymentSection { get; }

        public ICommand CollectPaymentCommand =>
            _collectPaymentCommand ?? (_collectPaymentCommand =
                new AsyncRelayCommand(DisplayPaymentPreview));

        /// <summary>
        /// When a processed payment exists, the user is asked whether to view it. Yes opens the
        /// last-payment dialog. No clears the flag and the shared payment data, then opens the
        /// summary preview built from the current Contents as if no payment had been found. When no
        /// processed payment exists, the preview opens directly.
        /// </summary>
        private async Task DisplayPaymentPreview(CancellationToken token)
        {
            if (IsPaymentCompleted)
            {
                if (await FormsDialoger.Instance.DisplayAlert(LLR.Instance.Payment,
                    LLR.Instance.PaymentFoundMessage, LLR.Instance.Yes, LLR.Instance.No))
                {
                    // Show Dialog Here
                    await SummaryHelper.Instance.DisplayLastPaymentDialog();
                }
                else
                {
                    // They don't want status of payment, lets go to payment preview as if we didn't get status
                    IsPaymentCompleted = false;
                    SummaryHelper.Instance.PaymentData = null;
                    await SummaryHelper.Instance.DisplaySummaryPreview(Contents, null);
                }
            }
            else
            {
                await SummaryHelper.Instance.DisplaySummaryPreview(Contents, null);
            }            
        }

        
        /// <summary>
        /// Each priced entity cell's OrderLinePrice is rounded to two decimals before summing, and
        /// the sum is formatted as currency. For example, 4.126 and 1.111 become 4.13 and 1.11,
        /// giving a subtitle of 5.24 in currency form.
        /// </summary>
        private void AddPricingInfoToSection(SectionViewModel<ICellViewModel, SectionInfo<ICellViewModel>> section)
        {
            if(DisplayPricingInfo)
            {
                section.Subtitle = string.Format("{0:C}", section.Items.SelectWhere(x => x as EntityCellViewModel, x => x != null && x.OrderLinePrice != null).Sum(x => Math.Round(x.OrderLinePrice, 2)));
            }
        }

        /// <summary>
        /// Uses the same per-cell rounding as AddPricingInfoToSection, but across every non-null
        /// section. It returns an empty string and leaves _totalPrice unchanged when pricing is
        /// hidden.
        /// </summary>
        private string CalculateTotalPricing(IEnumerable<SectionViewModel<ICellViewModel, SectionInfo<ICellViewModel>>> sections)
        {
            string totalString = String.Empty;
            if (DisplayPricingInfo)
            {
                double total = sections.Where(x => x != null).SelectMany(x => x.Items.SelectWhere(y => y as EntityCellViewModel, y => y != null && y.OrderLinePrice != null)).Sum(x => Math.Round(x.OrderLinePrice, 2));
                _totalPrice = Convert.ToDecimal(total);
                totalString = string.Format("{0:C}", total);
            }

            return totalString;
        }

        /// <summary>
        /// The base handling runs first, then this page is popped with animation.
        /// </summary>
        public override async Task OnBackPressed()
        {
            await base.OnBackPressed();
            await FormsNavigator.Instance.PopAsync(true);
        }

        /// <summary>
        /// There are three cases. After a picker closes, only the picker flag is cleared, with no
        /// reload and no base call. After returning from a signature, both flags are cleared and a
        /// reload handler is attached. Otherwise the page subscribes to signature messages when no
        /// signature is in progress, and either sets up a reload after a capture or runs the base
        /// appearing logic.
        /// </summary>
        public override async Task OnViewAppearing()
        {
            if (MobileApp.CurrentApp.IsPickerScreenShowing)
            {
                MobileApp.CurrentApp.IsPickerScreenShowing = false;
            }else if(_isReturningFromSignature)
            {
                _isReturningFromSignature = false;
                _isPerformingSignature = false;
                // Toggles the page's delete-message subscription with a handler that calls
                // LoadData, so the sections are rebuilt to include the new signature.
                await this.ToggleDeleteMessage(this, MessagingCenterHelper.GetDeleteMessageForPage<SummaryViewModel>(this, ""),
        idh => LoadData().ConfigureAwait(false));
            }
            else
            {
                if (!_isPerformingSignature)
                {
                    // The handlers only set flags. The actual work happens on the next
                    // OnViewAppearing.
                    await this.ToggleActionMessage(this, "SignatureActive",
                        (EntitySignatureCellViewModel t) => { _isReturningFromSignature = true; });
                    await this.ToggleActionMessage(this, "SignatureStarted",
                        (EntitySignatureCellViewModel t) => { _isPerformingSignature = true; });
                }

                // Cleared here so that a later disappearance turns the signature messages off
                // again unless a new signature starts.
                _isPerformingSignature = false;
                // The capture flags are reset after the reload handler is attached, so the same
                // capture does not cause a second reload on the next appearance.
                if (_signatureCells.Any(x => x.ExecutingSignatureCaputure))
                {
                    await this.ToggleDeleteMessage(this, MessagingCenterHelper.GetDeleteMessageForPage<SummaryViewModel>(this, ""),
                        idh => LoadData().ConfigureAwait(false));
                    foreach (var item in _signatureCells)
                    {
                        item.ExecutingSignatureCaputure = false;
                    }
                }
                else
                {
                    await base.OnViewAppearing();
                }
            }
        }

        /// <summary>
        /// While a picker is showing, nothing is unsubscribed and the base logic is skipped. While
        /// a signature is in progress, the subscriptions are kept so their flags can still be set
        /// when the signature screen returns.
        /// </summary>
        public override Task OnViewDisappearing()
        {
            if (MobileApp.CurrentApp.IsPickerScreenShowing)
            {
                return Task.CompletedTask;
            }
            else
            {
                if (!_isPerformingSignature)
                {
                    // Passing a null handler toggles the signature subscriptions off while the
                    // page is hidden.
                    this.ToggleActionMessage(this, "SignatureActive", null).ConfigureAwait(false);
                    this.ToggleActionMessage(this, "SignatureStarted", null).ConfigureAwait(false);
                }
                return base.OnViewDisappearing();
            }
        }

        /// <summary>
        /// Each access returns a new command bound to PullToRefresh.
        /// </summary>
        public override IAsyncCommand RefreshCommand => new AsyncRelayCommand(PullToRefresh);

        /// <summary>
        /// Only runs the targeted sync when SyncHelper allows the refresh to start. Only cells
        /// flagged IsDataMissing are sent, and with none flagged the refresh is finished directly.
        /// The refresh state is reset and the list reloaded in every case.
        /// </summary>
        private async Task PullToRefresh(CancellationToken token = default(CancellationToken))
        {
            if(await SyncHelper.InitiatePullToRefresh(this))
            {
                List<EntityCellViewModel> cells = new List<EntityCellViewModel>();

                foreach(var section in Source)
                {
                    cells.AddRange(section.SelectWhere(x => x as EntityCellViewModel, x => x?.IsDataMissing ?? false));
                }
                if(cells.Any())
                {
                    // The order of arguments matters: equipment ids come first, with repair items
                    // included only when MobileIsGalvera is set; otherwise repair items go to the
                    // second list.
                    await SyncDataController.Instance.SummaryPullToRefresh(cells.WhereSelect(x => (SettingsAbstraction.Instance.MobileIsGalvera && x.ItemTypeString == "repair item") || x.ItemTypeString == "equipment", x => x.EntityId).ToList(),
                                                                           cells.WhereSelect(x => !SettingsAbstraction.Instance.MobileIsGalvera && x.ItemTypeString == "repair item", x => x.EntityId).ToList(),
                                                                           cells.WhereSelect(x => SyncHelper.OrderLineItemTypes.Contains(x.ItemTypeString), x => x.EntityId).ToList(),
                                                                           cells.WhereSelect(x => x.ItemTypeString == "labor actual time entry", x => x.EntityId).ToList(),
                                                                           cells.WhereSelect(x => x.ItemTypeString == "purchase order", x => x.EntityId).ToList());
                }
                else
                {
                    SyncDataController.Instance.FinishPullToRefresh();
                }
            }
            SyncHelper.ResetPullToRefresh(this);
            await LoadData(); //because it's list
        }

        /// <summary>
        /// The cached appointment and order are refreshed first so the cells show current values. A
        /// single AppointmentInfo section is always added, even when no cell passes the rights and
        /// visibility checks. Sort orders 10, 20 and 30 place the appointment name, appointment
        /// description and order description in that order.
        /// </summary>
        private async Task AddOrderAndAppointmentInfo<T>(T collection) where T : IList
        {
            SectionViewModel<ICellViewModel, SectionInfo<ICellViewModel>> cellSection;

            List<IPropertyCellViewModel> cells = new List<IPropertyCellViewModel>();

            await ViewModelCache.Instance.UpdateAppointment(ViewModelCache.Instance.CurrentAppointment?.Id);
            await ViewModelCache.Instance.UpdateOrder(ViewModelCache.Instance.CurrentOrder?.Id);

            if(GetHasRightToView<Appointment>(RightState.Any)) {
                CellProvider.Instance.InitalizeForPropertySession(ViewModelCache.Instance.CurrentAppointment.Id, "Appointment");

                // For an appointment with an id of zero or more, this uses IsCreatedOnMobile,
                // treating null as true. A missing or negative id gives true. For example, id 12
                // with IsCreatedOnMobile false gives false, and id -5 gives true.
                bool isCurrentWithMobileGuid = ((ViewModelCache.Instance.CurrentAppointment?.Id ?? -1) >= 0) ? ViewModelCache.Instance.CurrentAppointment?.IsCreatedOnMobile ?? true : true;
                bool hasRightToEdit = PermissionManager.Instance.HasRight<Appointment>(RightAction.Edit, RightState.Any) || (PermissionManager.Instance.HasRight<Appointment>(RightAction.Edit, RightState.Any) && isCurrentWithMobileGuid);
                
                var appointments = await ViewModelCache.Instance.CurrentAppointment?.GetFieldVisibilitySettingsForModel(string.Empty);              

                FieldVisibilitySettings appointmentSettings = appointments?.FirstOrDefault(x => x.EntityType == "Appointment" && x.FieldName == "AppointmentName");
                // The appointment name is hidden on Eldetia regardless of its visibility
                // settings.
                if(appointmentSettings.GetShowOnMobile(true) && !SettingsAbstraction.Instance.MobileIsEldetia)
                {
                    cells.Add(CellBuilder.Build(appointmentSettings, () => CellProvider.Instance.GetString("AppointmentName", ViewModelCache.Instance.CurrentAppointment?.AppointmentName, 50), 10, isEditableConditional: null, isEditableByDefault: true, isRequired: true, 50, true, hasRightToEdit));
                }
                FieldVisibilitySettings descriptionSettings = appointments?.FirstOrDefault(x => x.EntityType == "Appointment" && x.FieldName == "Description");
                if (descriptionSettings.GetShowOnMobile(true) && !SettingsAbstraction.Instance.MobileIsEldetia)
                {
                    // The appointment description is editable only when the appointment counts as
                    // created on mobile and the IsVista setting is on. Its length limit is 250.
                    cells.Add(CellBuilder.Build(descriptionSettings, () => CellProvider.Instance.GetString("Description", ViewModelCache.Instance.CurrentAppointment?.Description, 250),
                        20, isEditableConditional: isCurrentWithMobileGuid && SettingsAbstraction.Instance.IsVista, isEditableByDefault: false, isRequired: false, 50, true, hasRightToEdit));
                }
            }

            if(GetHasRightToView<Order>(RightState.Any)) {
                CellProvider.Instance.InitalizeForPropertySession(ViewModelCache.Instance.CurrentOrder.Id, "Order");

                // For the order, only a negative id counts as created on mobile.
                bool isCurrentWithMobileGuid = (ViewModelCache.Instance.CurrentOrder?.Id ?? -1) < 0;
                bool hasRightToEdit = PermissionManager.Instance.HasRight<Order>(RightAction.Edit, RightState.Any) || (PermissionManager.Instance.HasRight<Order>(RightAction.Edit, RightState.Any) && isCurrentWithMobileGuid);

                var orders = await ViewModelCache.Instance.CurrentOrder?.GetFieldVisibilitySettingsForModel(string.Empty, false, new List<string> {"Customer"});                

                FieldVisibilitySettings descriptionSettings = orders?.FirstOrDefault(x => x.EntityType == "Order" && x.FieldName == "Description");
                // Passes false here, where the appointment fields pass true.
                if (descriptionSettings.GetShowOnMobile(false))
                {
                    // The order description gets a 1000-character limit and the label "Order
                    // Description".
                    cells.Add(CellBuilder.Build(descriptionSettings, () => CellProvider.Instance.GetString("Description", ViewModelCache.Instance.CurrentOrder?.Description, 1000, "Order Description"),
                        30, null, true, false, 50, true, hasRightToEdit));
                }
            }
            cellSection = CreateSection(LLR.Instance.AppointmentInfo, cells.OrderBy(vm => vm.SortOrder));
            collection.Add(cellSection);
        }

        /// <summary>
        /// When permission options are on, all order-line sections need the OrderLine View right
        /// scoped to "SUMMARY". The order lines are loaded once and shared by every section
        /// builder, and each section is found by its localized name in the SummaryPage settings.
        /// </summary>
        private async Task AddOrderLines<T>(T collection ) where T : IList
        {
            if (PermissionManager.Instance.ShouldUseOptions
                && !PermissionManager.Instance.HasRight<OrderLine>(RightAction.View, "SUMMARY", RightState.Any))
            {
                return;
            }
            List<OrderLine> ols = await CDB.GetAllOrderLines(ViewModelCache.Instance.OrderId, GetPageTarget());
            var visibilitySettings = await new OrderLine().GetFieldVisibilitySettingsForModel(LLR.Instance.SummaryPage);            
            var inspectionCells = await GetInspectionCells(ols, visibilitySettings.FirstOrDefault(x => x.FieldName == LLR.Instance.InspectionSection), true);
            if (inspectionCells != null)
            {
                AddPricingInfoToSection(inspectionCells);
                collection.Add(inspectionCells);
            }

            FieldVisibilitySettings LaborSettings = visibilitySettings.FirstOrDefault(x => x.FieldName == LLR.Instance.LaborSection);
            // The labor section has no null check after it is built. Whether it is added depends
            // only on CanDisplayActualTimes.
            if (CanDisplayActualTimes(LaborSettings))
            {
                var showOnMobileWarning = LaborSettings.GetShouldDisplayShowOnMobileWarning(AppSettings.DisplayAdditionalSettingsOptions);
                // Users with the SERVICE_TECH view right get no filter. Everyone else gets a SQL
                // fragment that limits actual times to the current technician's id.
                var onlyCurrentTech = PermissionManager.Instance.HasRight<ActualTime>(RightAction.View, "SERVICE_TECH", RightState.Any) ? null : $" AND {nameof(ActualTime.ServiceTechId)} = {MobileApp.CurrentApp.CurrentTechId}";
                SectionViewModel<ICellViewModel, SectionInfo<ICellViewModel>> laborItemCells =
                    await GetActualTimeCells(ols, await CDB.GetActualTimesOnOrder(ViewModelCache.Instance.OrderId, onlyCurrentTech, true),showOnMobileWarning, true);
                AddPricingInfoToSection(laborItemCells);
                collection.Add(laborItemCells);
            }

            SectionViewModel<ICellViewModel, SectionInfo<ICellViewModel>> partCells = await GetPartCells(ols, visibilitySettings.FirstOrDefault(x => x.FieldName == LLR.Instance.InventorySection), true);
            if (partCells != null)
            {
                AddPricingInfoToSection(partCells);
                collection.Add(partCells);
            }
                        
            // Task sections from order lines are separate from the segment-task section built in
            // LoadDataAction.
            SectionViewModel<ICellViewModel, SectionInfo<ICellViewModel>> taskCells = await GetTaskCellsAsync(ols, visibilitySettings.FirstOrDefault(x => x.FieldName == LLR.Instance.TaskSection), true);
            if (taskCells != null)
            {
                AddPricingInfoToSection(taskCells);
                collection.Add(taskCells);
            }

            SectionViewModel<ICellViewModel, SectionInfo<ICellViewModel>> resourceCells = await GetResourceCells(ols, visibilitySettings.FirstOrDefault(x => x.FieldName == LLR.Instance.ResourceSection), true);
            if (resourceCells != null)
            {
                // Resources get no price subtitle, unlike the other order-line sections.
                collection.Add(resourceCells);
            }
        }
    }
}
