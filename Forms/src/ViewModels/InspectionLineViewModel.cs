/*
 * Backs the page for one order line that carries an inspection. It loads the line, its segment,
 * the order and the inspection and result from the local database, and builds the line's field
 * cells. It exposes commands to open, complete or fix that inspection. The order line and the
 * inspection and result ids are shared state: LoadData fills them, the open and complete commands
 * replace the result id with the one the inspection result view model reports, and the fix command
 * reads it. Repair-item picker changes reprice the loaded line, and pull to refresh syncs and then
 * reruns LoadData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Pelravel.MobileServices;
using Pelravel.MobileServices.Abstractions;
using SQLite;
using Forms.FieldProviders;
using Forms.Helpers;
using Forms.ViewModels;
using Common;
using Common.Attributes;
using Common.Database;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;
using Common.Sync;
using Common.Extensions;
using Xamarin.Forms;
using ViewModels;

namespace Forms.ViewModels
{
    [ViewType(typeof(Views.InspectionLinePage))]
    public class InspectionLineViewModel : ListViewModel<ICellViewModel>
    {
        /// <summary>
        /// Extra type name passed to the field-visibility query in LoadData, so settings for the
        /// "Inspection" type are fetched along with the order line's own.
        /// </summary>
        private List<string> otherTypes = new List<string> { "Inspection" };
        /// <summary>
        /// Localized button labels read once per instance; LoadData switches InspectionText between
        /// the begin, continue and view labels.
        /// </summary>
        private string CompleteInspection = LLR.Instance.MobileCompleteInspection;
        private string BeginInspection = LLR.Instance.MobileBeginInspection;
        private string ContinueInspection = LLR.Instance.MobileContinueInspection;
        private string ViewInspection = LLR.Instance.MobileViewInspection;

        #region Private fields

        /// <summary>
        /// Local order line id; it is translated with TranslateId before being handed to
        /// InspectionResultViewModel.
        /// </summary>
        private readonly int _orderLineId;
        /// <summary>
        /// Null means "take it from the order line" in LoadData; constructor values win over the
        /// line's own ids.
        /// </summary>
        private int? _inspectionId;
        /// <summary>
        /// Replaced by the id reported by InspectionResultViewModel after each open or complete, so
        /// later opens and the fix lookup use that result.
        /// </summary>
        private int? _inspectionResultId;
        /// <summary>
        /// Null when the visibility settings leave no UnitPrice decimal cell; the repair-item
        /// handler then skips the cell update.
        /// </summary>
        private EntityDecimalCellViewModel _unitPriceCell;
        private Order _order;
        private OrderSegment _orderSegment;
        private OrderLine _orderLine;
        private InspectionResult _inspectionResult;
        private EntityDecimalCellViewModel _unitCostCell;

        /// <summary>
        /// True once the result has a completion time, or after an InspectionCompleted event fires
        /// from an opened or completed inspection.
        /// </summary>
        private bool _isLocked;
        private bool _isCustomerSurvey;
        /// <summary>
        /// When false, IsCompleteVisible stays false whatever the lock state.
        /// </summary>
        private readonly bool _allowDisplayComplete;
        private readonly bool _isChecklist;

        private bool _isCompleteVisible;
        private string _completeText;
        private ICommand _completeCommand;

        private bool _fixVisible;
        private ICommand _fixCommand;
        /// <summary>
        /// Guards CompleteInspectionAsync against a second tap while the first run is still
        /// awaiting dialogs or loading.
        /// </summary>
        private bool _isCompletingInspection;

        private string _inspectionText;
        private ICommand _inspectionCommand;
        /// <summary>
        /// Guards OpenInspectionAsync the same way; it is cleared on every return path of that
        /// method.
        /// </summary>
        private bool _isOpeningInspection;

        #endregion

        #region Properties

        public bool IsLocked
        {
            get => _isLocked;
            set => SetProperty(ref _isLocked, value);
        }

        public bool IsCustomerSurvey
        {
            get => _isCustomerSurvey;
            set => SetProperty(ref _isCustomerSurvey, value);
        }

        /// <summary>
        /// False only when both flags are set: a completed customer survey cannot be opened, but an
        /// unfinished survey or a completed ordinary inspection can.
        /// </summary>
        public bool IsInspectionViewable => !IsLocked || !IsCustomerSurvey;

        #endregion

        #region Constructors

        /// <summary>
        /// Search is turned off, and refresh is offered only under the new sync. The inspection
        /// label starts as the begin label until LoadData picks the right one.
        /// </summary>
        public InspectionLineViewModel(int orderLineId, int? inspectionId, int? inspectionResultId, bool allowDisplayComplete = true, bool isChecklist = false) : base(DependencyManager.GetInfo<global::ViewModels.Infos.CollectionPageInfo<ICellViewModel>>(x => x.CreateCollectionPage<ICellViewModel>()))
        {
            _orderLineId = orderLineId;
            _inspectionId = inspectionId;
            _inspectionResultId = inspectionResultId;
            SearchEnabled = false;
            _inspectionText = BeginInspection;
            _completeText = CompleteInspection;
            _allowDisplayComplete = allowDisplayComplete;
            _isChecklist = isChecklist;
            RefreshEnabled = AppSettings.UseNewSync;
        }

        /// <summary>
        /// Seeds the lock, survey and checklist flags from the list cell so the page shows
        /// something sensible before LoadData, which overwrites IsLocked and IsCustomerSurvey from
        /// the database.
        /// </summary>
        public InspectionLineViewModel(int orderLineId, InspectionLineCellViewModel inspectionLineVM, bool allowDisplayComplete = true) : this(orderLineId, inspectionLineVM.InspectionId, inspectionLineVM.InspectionResultId, allowDisplayComplete, false)
        {
            _isLocked = inspectionLineVM.IsComplete;
            _isCustomerSurvey = inspectionLineVM.IsCustomerSurvey;
            _isChecklist = inspectionLineVM.IsChecklist;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Loads the inspection line, its inspection and its result: a completed result locks the
        /// line (view only), a started one is continued, and a result whose upload was refused
        /// offers the fix. The line's fields are editable while the segment takes changes and the
        /// line is not locked.
        /// </summary>
        public override async Task LoadData()
        {
            // The order line is the only required entity: without it an alert is shown and the
            // cell list is left as it was.
            _orderLine = await DM.CDB.GetByIdAsync<OrderLine>(_orderLineId);
            if (_orderLine == null)
            {
                await DisplayLoadError(nameof(OrderLine));
                return;
            }

            // The segment is optional. Its status is attached to it before the segment is asked,
            // further down, whether lines may be edited.
            _orderSegment = await DM.CDB.GetByIdAsync<OrderSegment>(_orderLine.OrderSegmentId);
            if (_orderSegment != null)
            {
                _orderSegment.OrderSegmentStatus = await DM.CDB.GetByIdAsync<OrderSegmentStatus>(_orderSegment.OrderSegmentStatusId);
            }
            // The order comes from the cached order id, not from the line's segment.
            _order = await DM.CDB.GetByIdAsync<Order>(ViewModelCache.Instance.OrderId);

            _inspectionId = _inspectionId ?? _orderLine.InspectionId;
            _inspectionResultId = _inspectionResultId ?? _orderLine.InspectionResultId;
            _inspectionResult = _inspectionResultId.HasValue ? await DM.CDB.GetByIdAsync<InspectionResult>(_inspectionResultId) : null;
            var inspection = await DM.CDB.GetByIdAsync<Inspection>(_inspectionId);

            // Locked means the result has a completion time; no result at all means unlocked.
            IsLocked = _inspectionResult?.CompletedDateTime != null;
            IsCustomerSurvey = inspection?.IsCustomerSurvey ?? false;
            SetTitle(inspection?.InspectionName ?? _orderLine.ItemNumber);
            // Example: completed result gives the view label, an unfinished existing result gives
            // continue, and no result gives begin.
            InspectionText = IsLocked ? ViewInspection : _inspectionResult != null ? ContinueInspection : BeginInspection;
            IsCompleteVisible = _allowDisplayComplete && !IsLocked;
            // Fix is offered only when a result id exists and at least one refused-upload row
            // references it.
            FixVisible = _inspectionResultId.HasValue &&
                await DM.CDB.Table<InvalidInspectionPostAttempt>().Where(x => x.ResultId == _inspectionResultId).CountAsync() > 0;

            var visibilitySettings = await _orderLine.GetFieldVisibilitySettingsForModel(otherTypesForFVSQuery: otherTypes);
            // Cells are editable only when a segment was found, it allows editing lines, and the
            // line is not locked; a missing segment makes them read-only.
            var cells = (await _orderLine.InspectionLineCellViewModels(ViewModelCache.Instance.OrderId, visibilitySettings, (_orderSegment?.CanEditAndAddOrderLines() ?? false) && !IsLocked))
                .Cast<ICellViewModel>().ToList();
            _unitPriceCell = cells.OfType<EntityDecimalCellViewModel>().FirstOrDefault(x => x.PropertyName == nameof(OrderLine.UnitPrice));
            _unitCostCell = cells.OfType<EntityDecimalCellViewModel>().FirstOrDefault(x => x.PropertyName == nameof(OrderLine.UnitCost));
            // Removing before adding keeps each picker at one subscription even if the same cell
            // instance comes back on a later reload.
            foreach (var riPicker in cells.OfType<RepairItemPickerCellViewModel<Equipment>>())
            {
                riPicker.SelectedIndexChanged -= RiPicker_OnSelectedIndexChange;
                riPicker.SelectedIndexChanged += RiPicker_OnSelectedIndexChange;
            }

            // Reset swaps the whole list source for the freshly built cells.
            Reset(cells);
        }

        /// <summary>
        /// Reports a NullReferenceException naming the missing entity to analytics, unless the name
        /// is null, then shows the generic load-failure alert.
        /// </summary>
        private Task DisplayLoadError(string variableName)
        {
            if (variableName != null)
            {
                CrossAnalytics.Current.Report(new NullReferenceException($"Could not load inspection line data - {variableName} was null."));
            }

            return FormsDialoger.Instance.DisplayAlert(LLR.Instance.MobileDataLoadFailedHeader, LLR.Instance.MobileDataLoadFailedError, LLR.Instance.Ok);
        }
        #endregion

        #region Complete Properties

        public bool IsCompleteVisible
        {
            get => _isCompleteVisible;
            set => SetProperty(ref _isCompleteVisible, value);
        }

        public string CompleteText
        {
            get => _completeText;
            set => SetProperty(ref _completeText, value);
        }

        /// <summary>
        /// Created on first access and cached, so the view binds to one command instance.
        /// </summary>
        public ICommand CompleteCommand => _completeCommand ?? (_completeCommand = new AsyncRelayCommand(CompleteInspectionAsync));

        #endregion

        #region Fix Properties
        public bool FixVisible
        {
            get => _fixVisible;
            set => SetProperty(ref _fixVisible, value);
        }

        public ICommand FixCommand => _fixCommand ?? (_fixCommand = new AsyncRelayCommand(ExecuteFixCommandAsync));
        #endregion

        #region Complete Methods

        /// <summary>
        /// Builds an InspectionResultViewModel without showing it, so it can check for unanswered
        /// questions. It then either sends the user to the first unanswered question or, after
        /// confirmation, completes the inspection or shows a read-only review first.
        /// </summary>
        private async Task CompleteInspectionAsync(CancellationToken token = default(CancellationToken))
        {
            if (_isCompletingInspection)
            {
                return;
            }
            _isCompletingInspection = true;
            IModelFactory factory = DependencyManager.GetService<IModelFactory>();
            try
            {
                // Local ids are translated before use; a missing result id becomes 0, which the
                // check below treats as "no result".
                int orderLineId = await ((MobileSQLiteAsyncConnection)DM.CDB).TranslateId("OrderLine", _orderLineId);
                int inspectionResultId = _inspectionResultId.HasValue ? await ((MobileSQLiteAsyncConnection)DM.CDB).TranslateId("InspectionResult", _inspectionResultId.Value) : 0;
                int inspectionId = _inspectionId.GetValueOrDefault();

                if (IsLocked && inspectionResultId == 0) // Checking for inspectionResultId being zero, which implies that this line does not have an associated InspectionResult
                {
                    await FormsDialoger.Instance.DisplayAlert(LLR.Instance.MobileNoInspectionResult, LLR.Instance.MobileNoInspectionResultDetail, LLR.Instance.Ok);
                    _isCompletingInspection = false;
                    return;
                }

                // The last argument opens the result read-only when this line is locked.
                var inspectViewModel = new InspectionResultViewModel(orderLineId, inspectionId, inspectionResultId, IsLocked);
                inspectViewModel.CanDisplayCompleteButton = true;
                InspectionResultViewModel.InspectionCompletedEventHandler ev = null;

                // The handler unsubscribes itself first so it runs once, then locks this line and
                // closes the result view model.
                ev = async (sender, e) =>
                {
                    inspectViewModel.InspectionCompleted -= ev;

                    IsLocked = true;

                    await inspectViewModel.CloseInspectionResultViewModel();
                };

                inspectViewModel.InspectionCompleted += ev;

                // Initialize must finish before CurrentInspectionResult is read below.
                await inspectViewModel.Initialize();

                _inspectionResultId = inspectViewModel.CurrentInspectionResult.Id;

                // Example: two unanswered questions titled A and B show "A,\nB" in the alert;
                // choosing go-to opens the page holding A.
                List<InspectionQuestionResultViewModel> unfinishedQuestions = await inspectViewModel.GetUnfinishedQuestions(factory);
                if (unfinishedQuestions.Count > 0)
                {
                    string s = string.Join(",\n", unfinishedQuestions.Select(q => q.Title));

                    if (await FormsDialoger.Instance.DisplayAlert(LLR.Instance.MobileCannotCompleteInspectionUnansweredQuestions, s, LLR.Instance.GoTo, LLR.Instance.Cancel))
                    {
                        InspectionQuestionResultViewModel firstQuestion = unfinishedQuestions.First();
                        // The question may belong to a different result view model than the one
                        // built here, so the one containing it is looked up and moved to that
                        // question's page before it is pushed.
                        InspectionResultViewModel irvm = await inspectViewModel.FindInspectionResultWithQuestion(firstQuestion, factory);
                        InspectionPageResultViewModel prvm = irvm.GetPageForQuestion(firstQuestion);
                        int pageIndex = irvm.PageResultViewModels.IndexOf(prvm);
                        irvm.CurrentPageIndex = pageIndex;
                        irvm.CurrentPage = prvm;
                        Page p = ViewFactory.CreatePage(irvm);
                        await FormsNavigator.Instance.PushPageAsync(p, false);
                    }
                }
                else if (await FormsDialoger.Instance.DisplayAlert(LLR.Instance.MobileCompleteQuestionMark, LLR.Instance.MobileConfirmInspectionComplete, LLR.Instance.Yes, LLR.Instance.Cancel))
                {
                    if (SettingsAbstraction.Instance.ShowReadOnlyInspectionReviewOnCompletion)
                    {
                        Page p = ViewFactory.CreatePage(new InspectionResultReviewViewModel(await inspectViewModel.GetAllQuestionsAndAnswers(), inspectViewModel));
                        await FormsNavigator.Instance.PushPageAsync(p, false);
                    }
                    else
                    {
                        await inspectViewModel.CompleteInspection();
                    }
                }
            }
            catch
            {
                await FormsDialoger.Instance.DisplayAlert(LLR.Instance.MobileFailure, LLR.Instance.MobileCannotCompleteInspectionError, LLR.Instance.Ok);
            }
            _isCompletingInspection = false;
        }

        /// <summary>
        /// The first dialog button returns true and means delete; the second, repair, returns
        /// false. The flagged data is loaded the same way for both paths.
        /// </summary>
        private async Task ExecuteFixCommandAsync(CancellationToken token = default(CancellationToken))
        {
            var shouldRemoveData = await FormsDialoger.Instance.DisplayAlert(LLR.Instance.Warning, "To fix the invalid data, choose to either repair it or have it deleted. If you choose to repair, you can add a replacement image. A sync will occur automatically after the data is fixed.", "Delete Data", "Repair Data");

            // The shared question-type list is filled once, before any question result view model
            // is built here.
            if (InspectionResultViewModel.QuestionTypes == null)
            {
                InspectionResultViewModel.QuestionTypes = await DM.CDB.Table<QuestionType>().ToListAsync();
            }

            var flaggedInvalidQuestionResults = new List<InvalidInspectionPostAttempt>();
            var invalidInspectionQuestionResults = new List<InspectionQuestionResult>();
            var inspectionQuestions = new List<InspectionQuestion>();
            var attachments = new List<Attachment>();
            // locate which inspection question results were flagged for invalid data
            flaggedInvalidQuestionResults = await DM.CDB.QueryAsync<InvalidInspectionPostAttempt>($"SELECT * FROM {nameof(InvalidInspectionPostAttempt)} WHERE {nameof(InvalidInspectionPostAttempt.ResultId)} = ?", _inspectionResultId);

            // Chain of lookups: flagged attempts give question result ids, those give question ids
            // and attachment ids, each joined with commas into an IN list.
            invalidInspectionQuestionResults = await DM.CDB.QueryAsync<InspectionQuestionResult>($"SELECT * FROM InspectionQuestionResult WHERE Id IN ({string.Join(",", flaggedInvalidQuestionResults.Select(x => x.QuestionResultId))})");

            inspectionQuestions = await DM.CDB.QueryAsync<InspectionQuestion>($"SELECT DISTINCT * FROM InspectionQuestion WHERE Id IN ({string.Join(",", invalidInspectionQuestionResults.Select(x => x.InspectionQuestionId))})");

            // Only question results that hold an attachment id add to the attachment list.
            attachments = await DM.CDB.QueryAsync<Attachment>($"SELECT * FROM Attachment WHERE Id IN ({string.Join(",", invalidInspectionQuestionResults.WhereSelect(x => x.AttachmentId.HasValue, x => x.AttachmentId.Value))})");


            // Repair path: one question result view model per flagged result, paired with its
            // question and attachment, shown in a list page.
            if (!shouldRemoveData)
            {
                var questionResultViewModels = new List<InspectionQuestionResultViewModel>();
                // The attachment variable is reset on each iteration, so a result without an
                // AttachmentId is built with no attachment.
                Attachment attachment = null;
                InspectionQuestionResultViewModel questionResultViewModel = null;
                foreach (var iiqr in invalidInspectionQuestionResults)
                {
                    var iq = inspectionQuestions.FirstOrDefault(x => iiqr.InspectionQuestionId == x.Id);
                    attachment = null;
                    if (iiqr.AttachmentId.HasValue)
                    {
                        attachment = attachments.FirstOrDefault(x => iiqr.AttachmentId == x.Id);
                    }

                    questionResultViewModel = InspectionSectionResultViewModel.GetQuestionResultViewModel(iq, iiqr, null, null, null, attachment, true, AppSettings);
                    questionResultViewModels.Add(questionResultViewModel);
                }

                var page = ViewFactory.CreatePage(new InvalidInspectionQuestionListViewModel(questionResultViewModels));
                // The back button is hidden on the repair list page.
                NavigationPage.SetHasBackButton(page, false);
                await FormsNavigator.Instance.PushPageAsync(page, false);
            }
            else
            {
                // clear the attachments of the flagged InspectionQuestionResults, then delete the auto-generated attachments no question result still holds
                await DM.CDB.RunInTransactionAsync(conn =>
                {
                    foreach (var qr in invalidInspectionQuestionResults)
                    {
                        qr.AttachmentId = null;
                        qr.Value = null;
                        conn.Update(qr);
                    }
                });

                // Removing the refused-upload rows means the next LoadData finds none, so Fix is
                // hidden.
                await ((MobileSQLiteAsyncConnection)DM.CDB).DeleteAllAsync(flaggedInvalidQuestionResults);

                await DM.CDB.ExecuteAsync("DELETE FROM Attachment WHERE FileName LIKE '%AUTO_GENERATED%' AND Id NOT IN (SELECT AttachmentId FROM InspectionQuestionResult WHERE AttachmentId IS NOT NULL)");

                // Reloads whichever page is on top of the stack so it reflects the cleared data.
                await ((FormsNavigator.Instance.NavigationStack.LastOrDefault() as Page).BindingContext as IAsyncPageViewModel).Reload(false);

                // The alert is not awaited, so the sync below starts while it is on screen.
                FormsDialoger.Instance.DisplayAlert(LLR.Instance.SyncingStarted + " " + DateTime.Now.ToString("h:mm tt"), "A sync has been started in the background.", LLR.Instance.Ok);
                // Under the new sync, a transactional sync runs only if none is already running;
                // otherwise the older sync always runs.
                if (AppSettings.UseNewSync)
                {
                    if (!SyncDataController.Instance.SyncRunning)
                    {
                        await SyncDataController.Instance.RunTransactionalDataSync(MobileApp.CurrentApp.CurrentTechId, true);
                    }
                }
                else
                {
                    await MainSync.Instance.Run();
                }
            }
        }
        #endregion

        #region Inspection Methods

        public string InspectionText
        {
            get => _inspectionText;
            set => SetProperty(ref _inspectionText, value);
        }

        public ICommand InspectionCommand => _inspectionCommand ?? (_inspectionCommand = new AsyncRelayCommand(OpenInspectionAsync));

        /// <summary>
        /// Checks run in order: a locked line with no result is reported first, then a completed
        /// customer survey is refused. Only after both does it build, initialize and push the
        /// inspection result page.
        /// </summary>
        public async Task OpenInspectionAsync(CancellationToken token = default(CancellationToken))
        {
            if (_isOpeningInspection)
            {
                return;
            }
            _isOpeningInspection = true;
            int orderLineId = await ((MobileSQLiteAsyncConnection)DM.CDB).TranslateId("OrderLine", _orderLineId);
            int inspectionResultId = _inspectionResultId.HasValue ? await ((MobileSQLiteAsyncConnection)DM.CDB).TranslateId("InspectionResult", _inspectionResultId.Value) : 0;
            int inspectionId = _inspectionId.GetValueOrDefault();

            if (IsLocked && inspectionResultId == 0) // Checking for inspectionResultId being zero, which implies that this line does not have an associated InspectionResult
            {
                await FormsDialoger.Instance.DisplayAlert(LLR.Instance.MobileNoInspectionResult, LLR.Instance.MobileNoInspectionResultDetail, LLR.Instance.Ok);
                _isOpeningInspection = false;
                return;
            }

            if (!IsInspectionViewable)
            {
                await FormsDialoger.Instance.DisplayAlert(LLR.Instance.MobileNoAccessPermissionToSurvey, LLR.Instance.MobileNoAccessPermissionToSurveyDetail, LLR.Instance.Ok);
                _isOpeningInspection = false;
                return;
            }

            var inspectViewModel = new InspectionResultViewModel(orderLineId, inspectionId, inspectionResultId, IsLocked);
            inspectViewModel.CanDisplayCompleteButton = true;
            InspectionResultViewModel.InspectionCompletedEventHandler ev = null;

            // Runs once, locks this line and refreshes this page through OnViewAppearing before
            // closing the result view model.
            ev = async (sender, e) =>
            {
                inspectViewModel.InspectionCompleted -= ev;

                IsLocked = true;

                await OnViewAppearing();
                await inspectViewModel.CloseInspectionResultViewModel();
            };

            inspectViewModel.InspectionCompleted += ev;

            await inspectViewModel.Initialize();

            _inspectionResultId = inspectViewModel.CurrentInspectionResult.Id;

            var page = ViewFactory.CreatePage(inspectViewModel);
            // ConfigureAwait(false) means the flag reset that follows may run off the UI thread.
            await FormsNavigator.Instance.PushPageAsync(page, false).ConfigureAwait(false);
            _isOpeningInspection = false;


        }
        #endregion

        #region Repair Item Cell

        /// <summary>
        /// Index 0 or below means no repair item, so coverage is cleared and the original price
        /// restored. Otherwise the chosen equipment is checked for labor warranty and contract
        /// coverage, and a covered line is priced at zero.
        /// </summary>
        private async void RiPicker_OnSelectedIndexChange(object sender, EventArgs e)
        {
            var cell = sender as RepairItemPickerCellViewModel<Equipment>;

            if (cell == null)
                return;

            if (cell.SelectedIndex <= 0)
            {
                UpdateOrderLineItemPrice(false);
                await EquipmentRepairItemHelper.Instance.UpdateCoveredOrderLinePrice(_orderLine, false);
            }
            else
            {
                // ElementAtOrDefault yields null when the index is beyond the item list.
                Equipment selectedRepairItem = cell.GetItems().Cast<Equipment>()?.ElementAtOrDefault(cell.SelectedIndex);
                _orderLine.CoveredByWarranty = await EquipmentRepairItemHelper.Instance.CheckRepairItemWarrantyCoverageAsync(selectedRepairItem, Coverage.Labor, _orderLineId);
                _orderLine.CoveredByContract = await EquipmentRepairItemHelper.Instance.CheckRepairItemContractCoverageAsync(selectedRepairItem, Coverage.Labor, _orderLineId);
                // A null coverage flag counts as not covered.
                var isCovered = _orderLine.CoveredByWarranty.GetValueOrDefault() || _orderLine.CoveredByContract.GetValueOrDefault();
                UpdateOrderLineItemPrice(isCovered);
                await EquipmentRepairItemHelper.Instance.UpdateCoveredOrderLinePrice(_orderLine, isCovered);
            }

            if (_unitPriceCell != null)
            {
                // The cell's save delay is dropped to 1 ms while the new price is written, then
                // restored, so this write saves at once without changing the delay for later
                // edits.
                var saveWaitMilliSecs = _unitPriceCell.SaveOnEntryDelayInMilliseconds;

                _unitPriceCell.SaveOnEntryDelayInMilliseconds = 1;

                // A null unit price is shown as zero.
                _unitPriceCell.Value = _orderLine.UnitPrice.HasValue ? (decimal)_orderLine.UnitPrice : decimal.Zero;

                if (_orderLine.UnitPrice.HasValue)
                {
                    // Polls every 5 ms until the cell reports the line's new price.
                    while (_unitPriceCell.Value != (decimal)_orderLine.UnitPrice)
                    {
                        System.Threading.Thread.Sleep(5);
                    }
                }

                _unitPriceCell.SaveOnEntryDelayInMilliseconds = saveWaitMilliSecs;

                // Pushes the value to the bound view after the delay is restored.
                _unitPriceCell.TriggerValueBinding();
            }
        }

        /// <summary>
        /// Example: covered gives suggested and unit price 0 and discount 100. Not covered with an
        /// original price of 45 gives both prices 45, discount 0 and both coverage flags false.
        /// When covered, the flags keep whatever the caller set.
        /// </summary>
        private void UpdateOrderLineItemPrice(bool isCovered)
        {
            if (!isCovered)
            {
                _orderLine.CoveredByWarranty = false;
                _orderLine.CoveredByContract = false;
            }
            _orderLine.SuggestedPrice = isCovered ? 0D : _orderLine.OriginalPrice;
            _orderLine.UnitPrice = isCovered ? 0D : _orderLine.OriginalPrice;
            _orderLine.DiscountPercent = isCovered ? 100D : 0D;
        }

        #endregion

        #region Pull to refresh

        /// <summary>
        /// A new command object is built on each read of this property.
        /// </summary>
        public override IAsyncCommand RefreshCommand => new AsyncRelayCommand(PullToRefresh);

        /// <summary>
        /// If a pull to refresh starts, asks the sync controller for missing repair item, status
        /// and cost type data. With nothing missing it just finishes the refresh. The refresh state
        /// is always reset, then LoadData rebuilds the page.
        /// </summary>
        private async Task PullToRefresh(CancellationToken token = default(CancellationToken))
        {
            if (await SyncHelper.InitiatePullToRefresh(this))
            {
                // Only property cells that report missing data are kept.
                var missingInspectionData = Source.SelectWhere(x => x as IPropertyCellViewModel, x => x.IsDataMissing);

                if (missingInspectionData.Any())
                {
                    // FirstOrDefault over nullable ids yields null when no cell for that property
                    // is missing data.
                    int? missingRiId = missingInspectionData.WhereSelect(x => x.PropertyName == "RepairItemId", x => x.MissingDataId).FirstOrDefault();

                    int? missingStatusId = missingInspectionData.WhereSelect(x => x.PropertyName == "OrderLineStatusId", x => x.MissingDataId).FirstOrDefault();

                    int? missingCostTypeId = missingInspectionData.WhereSelect(x => x.PropertyName == "SMCostTypeId", x => x.MissingDataId).FirstOrDefault();

                    await SyncDataController.Instance.RefreshInspectionLineViewModel(missingRiId, missingStatusId, missingCostTypeId);
                }
                else
                {
                    SyncDataController.Instance.FinishPullToRefresh();
                }
            }

            SyncHelper.ResetPullToRefresh(this);

            await LoadData();
        }
        #endregion
    }
}
