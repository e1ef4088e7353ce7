/*
 * Lists inspection question results flagged as invalid, with search and the order header turned
 * off. The complete command deletes stored post attempts for the listed results and reloads the
 * page model at the end of the navigation stack. It then deletes AUTO_GENERATED attachments that
 * no other result holds and pops the page. Finally it starts a sync: the transactional sync when
 * the new sync setting is on and no sync is running, or the main sync when the setting is off.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Common.Attributes;
using Common.Database;
using Common.Extensions;
using Common.Factory;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;
using Common.Sync;
using Forms.ViewModels;
using Forms.Providers;
using Forms.Views;
using ViewModels;
using ViewModels.Infos;
using Xamarin.Forms;

namespace Forms.ViewModels
{
    [ViewType(typeof(InvalidInspectionQuestionListPage), typeof(InspectionQuestionDataTemplateSelector))]
    public class InvalidInspectionQuestionListViewModel : ListViewModel<ICellViewModel>
    {
        private IEnumerable<InspectionQuestionResultViewModel> _iqrs;
        private IAsyncCommand _completeCommand;

        public InvalidInspectionQuestionListViewModel(IEnumerable<InspectionQuestionResultViewModel> invalidIQRs)
            : base(DependencyManager.GetInfo(z => z.CreateCollectionPage<ICellViewModel>()))

        {
            LocalizationKey = LLR.Instance.MobileUnansweredInspectionQuestionsError;
            Icon = ImagesHelper.Instance.InspectionTab;
            _iqrs = invalidIQRs;
            SearchEnabled = false;
            DisplayOrderHeader = false;
        }

        public override Task LoadData()
        {
            // The supplied view models go to ResetAsync as they are; no new cells are built from
            // them.
            return ResetAsync(_iqrs);
        }

        async Task _cancelActionAsync()
        {
            await FormsDialoger.Instance.DisplayAlert(LLR.Instance.Warning, "The inspection data is still invalid, this inspection will not sync properly until you either fix the invalid inspection data, or remove it.", LLR.Instance.Ok);
            await FormsNavigator.Instance.PopPageAsync(false);
        }

        public IAsyncCommand CompleteCommand => _completeCommand ?? (_completeCommand = new AsyncRelayCommand(ExecuteCompleteCommand));

        protected async Task ExecuteCompleteCommand(CancellationToken token = default(CancellationToken))
        {
            // Only results with a CurrentIQR give an id; for example, results with CurrentIQR ids
            // 4 and 9 plus one without give 4,9.
            var ids = _iqrs.WhereSelect(x => x.CurrentIQR != null, x => x.CurrentIQR.Id);

            //delete previous attempts
            if (ids.Any())
                await DM.CDB.ExecuteAsync($"DELETE FROM {nameof(InvalidInspectionPostAttempt)} WHERE {nameof(InvalidInspectionPostAttempt.QuestionResultId)} IN ({string.Join(",", ids)})");

            // The page is still on the stack here. If the binding context is not an
            // IAsyncPageViewModel, the as yields null and this await throws.
            await (((Xamarin.Forms.BindableObject)FormsNavigator.Instance.NavigationStack.LastOrDefault()).BindingContext as IAsyncPageViewModel).Reload(false);

            // The attachments whose file name contains AUTO_GENERATED are removed, save those that
            // question results outside this list still hold.
            await DM.CDB.ExecuteAsync($"DELETE FROM {nameof(Attachment)} WHERE {nameof(Attachment.FileName)} LIKE '%AUTO_GENERATED%' AND Id NOT IN (SELECT {nameof(InspectionQuestionResult.AttachmentId)} FROM {nameof(InspectionQuestionResult)} WHERE {nameof(InspectionQuestionResult.AttachmentId)} IS NOT NULL AND Id NOT IN ({string.Join(",", ids.Select(x => "?"))}))", ids.Cast<object>().ToArray());
            await FormsNavigator.Instance.PopPageAsync(false);

            // The title shows the start time in h:mm tt form, for example 15:07 becomes 3:07 PM.
            FormsDialoger.Instance.DisplayAlert($"{LLR.Instance.SyncingStarted} {DateTime.Now.ToString("h:mm tt")}", $"A sync has been started in the background.", LLR.Instance.Ok);

            // With the new sync on and a sync already running, no further sync starts here.
            if (AppSettings.UseNewSync)
            {
                if (!SyncDataController.Instance.SyncRunning)
                    await SyncDataController.Instance.RunTransactionalDataSync(MobileApp.CurrentApp.CurrentTechId, true, false);
            }
            else
            {
                await MainSync.Instance.Run();
            }
        }
    }
}
