/*
 * Shows the locally stored sync errors as a list and lets the user email them or clear them.
 * LoadData reads every SyncError newest first and turns each into a cell: order-line errors get a
 * title and subtitle looked up from the local database, and all others get a generic cell. The
 * send command writes the errors to a text file, zips it and opens an email draft. Both the send
 * and clear commands delete the stored errors, refresh the menu's sync-error entry and then reload
 * this list, in that order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Autofac;
using Common;
using Common.Attributes;
using Common.Database;
using Common.Extensions;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;
using Common.Services;
using Forms.Helpers;
using Pelravel.MobileServices;
using Pelravel.MobileServices.Abstractions;
using Plugin.Media;
using Xamarin.Essentials;
using Xamarin.Forms;
using Common.Factory;
using ViewModels;
using ViewModels.Infos;
using Forms.Views;

namespace Forms.ViewModels {
    [ViewType(typeof(SyncFailureListPage))]
    public class SyncFailureListViewModel : ListViewModel<ICellViewModel> {
		Command _sendLogCommand;
		Command _clearLogCommand;
		string _sendLogButtonText = LLR.Instance.SendLogs;
		string _clearLogButtonText = LLR.Instance.MobileClearLogs;

        /// <summary>
        /// Hides the order header and the search box, since the list has a fixed newest-first
        /// order.
        /// </summary>
        public SyncFailureListViewModel() : base(DependencyManager.GetInfo<CollectionPageInfo<ICellViewModel>>(x => x.CreateCollectionPage<ICellViewModel>(null))) {
			LocalizationKey = LLR.Instance.MobileSyncErrorListKey;
            DisplayOrderHeader = false;
            SearchEnabled = false;
        }

        public override async Task LoadData() {
            var result = await DM.CDB.QueryAsync<SyncError>("SELECT * FROM SyncError ORDER BY TimeStamp DESC");
			// Builds one cell per error in query order, and Reset replaces the whole list with
			// them.
			var cellViewModels = await result.SelectAsync(error => GetSyncFailureCellViewModel(error));
            Reset(cellViewModels);
        }

        protected async Task<EntityCellViewModel> GetSyncFailureCellViewModel(SyncError error) {
            // Only OrderLine errors get the looked-up title and subtitle; any other entity type,
            // including an empty one, gets the generic cell.
            switch (error.EntityType)
            {
				case nameof(OrderLine):
                    return await OrderLineCell(error);
				default:
                    return GenericSyncErrorCell(error);
            }
        }

		
		private async Task<EntityCellViewModel> OrderLineCell(SyncError error)
		{
			var viewModel = new SyncErrorCellViewModel(error, AppSettings);
			viewModel.Subtitle = await GenerateSubtitle(error);
			// A 404 response gets the red error icon; any other status code gets the alert icon.
			viewModel.Icon = error.ResponseStatusCode != HttpStatusCode.NotFound.ToString() ? ImagesHelper.Instance.AlertTabActive : ImagesHelper.Instance.ErrorRedSmall;
			var secvm = viewModel;
			secvm.SetTitle(await GenerateTitle(error));
            return secvm;
		}

		static async Task<string> GenerateTitle(SyncError error)
		{
            // PATCH errors are titled as failed updates; any other method is titled as a failed
            // post of a new line.
            if (error.RequestMethod.Equals("PATCH"))
            {
                var orderLine = await DM.CDB.GetByIdAsync<OrderLine>(error.EntityId);
                if (orderLine != null)
                {
                    // The localized text is joined and used as the format string, with the line
                    // type as its argument; "ServiceTech" lines show the labor heading instead.
                    return string.Format($"{LLR.Instance.MobileErrorUpdating} {LLR.Instance.MobileLine}",
                        orderLine.LineType == "ServiceTech" ? LLR.Instance.MobileHistoryHeader_Labor : orderLine.LineType);
                }
                // Reached when the order line no longer exists locally, so the title falls back to
                // the entity type alone.
                return error.EntityType.Equals(string.Empty) ? LLR.Instance.SyncErrorTestPage : string.Format(LLR.Instance.MobileErrorUpdating, error.EntityType);
            }
            else
            {
                if (error.OrderLineType == null)
                {
                    return string.Format(LLR.Instance.MobileErrorPostingNew, LLR.Instance.MobileOrderLine);
                }
                if (error.OrderLineType == "Inventory")
                {
                    return string.Format(LLR.Instance.MobileErrorAddingNewInventory);
                }
                return string.Format(LLR.Instance.MobileErrorPostingNew,
                    error.OrderLineType.Equals("Tech") ? LLR.Instance.MobileHistoryHeader_Labor : error.OrderLineType);
            }
		}

		static async Task<string> GenerateSubtitle(SyncError error)
		{
            var segment = await DM.CDB.GetByIdAsync<OrderSegment>(error.SegmentId);
            var order = await DM.CDB.GetByIdAsync<Order>(error.OrderId);
            // Order and segment are looked up separately, and either one shows "??" when it is
            // missing locally.
            var subTitle =
                $"{LLR.Instance.OrderNumber}: {(order != null ? order.OrderNumber : "??")} - {LLR.Instance.SegmentNumber}: {(segment != null ? segment.SegmentNumber : "??")}";

            // Inventory lines follow OrderLineTypeId to a warehouse and then to an inventory item.
            // If either lookup fails, the order/segment subtitle is kept.
            if (error.OrderLineType == "Inventory")
            {
                var inventoryWarehouse = await DM.CDB.GetByIdAsync<InventoryWarehouse>(error.OrderLineTypeId);
                if (inventoryWarehouse == null) return subTitle;
                var inventory = await DM.CDB.GetByIdAsync<Inventory>(inventoryWarehouse.InventoryId);
                if (inventory == null) return subTitle;
                return $"{LLR.Instance.MobileItem}: {inventory.InventoryNumber} - {LLR.Instance.OrderNumber}: {(order != null ? order.OrderNumber : "??")}";
            }
            return subTitle;
		}

        private EntityCellViewModel GenericSyncErrorCell(SyncError error)
        {
            // Unlike order-line cells, the subtitle here is the raw exception message, and the
            // cell cannot be deleted.
            var viewModel = new SyncErrorCellViewModel(error, AppSettings)
            {
                Subtitle = error.ExceptionMessage
            };
            viewModel.Icon = error.ResponseStatusCode != HttpStatusCode.NotFound.ToString() ? ImagesHelper.Instance.AlertOrangeSmall : ImagesHelper.Instance.ErrorRedSmall;
            viewModel.CanDelete = false;
            viewModel.ItemTypeString = error.EntityType;
            viewModel.SyncError = error;
            viewModel.SetTitle(string.IsNullOrEmpty(error.EntityType) ? LLR.Instance.MobileSyncError : string.Format(LLR.Instance.MobileErrorUpdating, error.EntityType));
            return viewModel;
        }

        #region Send Log

        /// <summary>
        /// The command is created on first access and cached. RunAsync starts the async handler
        /// from the synchronous Command callback.
        /// </summary>
        public Command SendLogCommand => _sendLogCommand ?? (_sendLogCommand = new Command((() => AsyncHelper.RunAsync(ExecuteSendLogCommand))));

        public string SendLogButtonText
        {
            get => _sendLogButtonText;
            set => SetProperty(ref _sendLogButtonText, value);
        }

        public static async Task SendLogs()
        {
            var errors = await DM.CDB.Table<SyncError>().ToListAsync();

            var zipFilename = string.Empty;
            var zipDirectory = CrossFileStorage.Current.GetBasePath();
            // An empty body means there were no errors, so no text file is written.
            var body = FormatBody(errors);
            if (body != string.Empty)
            {
                var logFilename = "SyncErrors.txt";
                File.WriteAllText(Path.Combine(zipDirectory, logFilename), body);
                zipFilename = await ZipHelper.ZipFile(logFilename, "errors.zip");
            } else
            {
                // With no errors, this only points at any errors.zip already in the base path. The
                // existence check below then decides whether anything is sent.
                zipFilename = Path.Combine(zipDirectory, "errors.zip");
            }
            try
            {
                if (!new FileInfo(zipFilename).Exists)
                {
                    await FormsDialoger.Instance.DisplayAlert(LLR.Instance.MobileNoErrorsToSendTitle, LLR.Instance.MobileNoErrorsToSendDescription, LLR.Instance.Ok);
                } else
                {
                    try
                    {
                        var message = new EmailMessage
                        {
                            Subject = $"{LLR.Instance.MobileProductString} - {LLR.Instance.Version}: {LoginHelper.AppVersionString} {LLR.Instance.MobileSyncErrorExport}",
                            Body = LLR.Instance.MobileEmailDataExportDescription,
                            To = new List<string> { DependencyManager.GetSupportInfo(x => x.Email) }
                        };
                        // The zip is the only attachment. The support address comes from the
                        // dependency manager.
                        message.Attachments.Add(new EmailAttachment(zipFilename, "application/zip"));
                        await Email.ComposeAsync(message);
                    }
                    catch
                    {
                        await FormsDialoger.Instance.DisplayAlert(LLR.Instance.MobileNotSupported, LLR.Instance.MobileEmailNotSupportedError, LLR.Instance.Ok);
                    }
                    // Runs once the compose attempt finishes, whether it succeeded or hit the
                    // catch. Only the errors read at the start are deleted, so errors stored
                    // meanwhile survive.
                    await DM.CDB.DeleteAllAsync(errors);
                }
            }
            catch (Exception e)
            {
                CrossAnalytics.Current.Report(e, ExceptionLevel.Handled);
            }
        }

        async Task ExecuteSendLogCommand()
        {
            await SendLogs();
            // The menu entry is refreshed only after SendLogs has deleted the rows, so it sees the
            // new count.
            await removeSyncErrorButton();
            await Reload(false);
        }

        async Task removeSyncErrorButton()
        {
            // Does nothing unless the master page is bound to a MenuListViewModel.
            if(!(MobileApp.CurrentApp.GetMasterPage().BindingContext is MenuListViewModel menuViewModel))
            {
                return;
            }
            await menuViewModel.UpdateSyncErrorCell();
        }

        static string FormatBody(IEnumerable<SyncError> errors)
        {
            // Each error contributes its text plus two line breaks. For errors "A" and "B" the
            // result is "A", blank line, "B", blank line. An error with an empty ErrorString still
            // adds line breaks, so only an empty list yields an empty body.
            var body = errors.Aggregate(string.Empty, (str, error) => $"{str}{error.ErrorString}{Environment.NewLine}{Environment.NewLine}");
            if (string.IsNullOrEmpty(body))
                return string.Empty;
            var appSettings = DependencyManager.GetService<IAppSettings>();
            // Each ID uses the current session value when it is above zero, and otherwise the last
            // logged-in value from app settings.
            var firstPart = $"ServiceTechId: {(MobileApp.CurrentApp.CurrentTechId > 0 ? MobileApp.CurrentApp.CurrentTechId : appSettings.LastLoggedInTechId)}" +
                             $"{Environment.NewLine}UserId: {(MobileApp.CurrentApp.CurrentUserId > 0 ? MobileApp.CurrentApp.CurrentUserId : appSettings.LastLoggedInUserId)}" +
                             $"{Environment.NewLine}CurrentCompany: {(MobileApp.CurrentApp.CurrentCompanyId > 0 ? MobileApp.CurrentApp.CurrentCompanyId : appSettings.LastLoggedInCompanyId)}" +
                             $"{Environment.NewLine}{Environment.NewLine}";

            var completeBody = firstPart + body;
            return completeBody;
        }

        #endregion

        #region Clear Log

        public Command ClearLogCommand => _clearLogCommand ?? (_clearLogCommand = new Command((() => AsyncHelper.RunAsync(ExecuteClearLogCommand))));

        public string ClearLogButtonText
        {
            get => _clearLogButtonText;
            set => SetProperty(ref _clearLogButtonText, value);
        }

        async Task ExecuteClearLogCommand()
        {
            // Nothing is deleted unless the user confirms.
            if (!await FormsDialoger.Instance.DisplayAlert(LLR.Instance.AreYouSure,
                    LLR.Instance.MobileConfirmClearLog, LLR.Instance.Yes, LLR.Instance.Cancel))
            {
                return;
            }
            await DM.CDB.DeleteAllAsync<SyncError>();
            await removeSyncErrorButton();
            await Reload(false);
        }

        #endregion
    }
}
