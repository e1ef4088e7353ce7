/*
 * Cell view model that moves one piece of equipment from its site to the site of the order cached
 * in ViewModelCache. The constructor fills the display lines from the equipment's serial,
 * inventory, customer and site, and keeps the equipment for the command. When the API can be
 * reached, TransferCommand asks for confirmation and sends the transfer to the web service. It
 * then fetches the equipment and its serial number record from the server and writes them to the
 * local database. Progress is broadcast through MessagingCenter as TransferStarted,
 * TransferSuccessful and TransferEnded, so listeners can show and clear a busy state.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Common;
using Common.Database;
using Common.Factory;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;
using Common.WebService;
using ViewModels;
using Xamarin.Forms;

namespace Forms.ViewModels
{
    public class EquipmentTransferCellViewModel : EntityCellViewModel
    {
        private Equipment _equipment;
        private ICommand _transferCommand;

        public EquipmentTransferCellViewModel(Equipment eq, IAppSettings appSettings) :
            base(DependencyManager.GetInfo<global::ViewModels.Infos.CellInfo>(x => x.CreateCell(null)), eq.Id, appSettings)
        {
            ItemTypeString = "equipment transfer";
            SetTitle(eq.Serial);
            // A missing inventory leaves both parts blank, so the subtitle reads " - ".
            Subtitle = $"{eq.Inventory?.InventoryNumber} - {eq.Inventory?.Description}";

            LineThree = $"{LLR.Instance.CustomerKey} {eq.Site?.OwningCustomer?.CustomerNumber} - {eq.Site?.OwningCustomer?.CustomerName}";
            LineFour = $"{LLR.Instance.SiteKey} {eq.Site?.SiteNumber} - {eq.Site?.SiteName}";

            // Equipment with a parent gets the component icon, and top-level equipment gets the
            // asset icon.
            if (eq.ParentEquipmentId == null)
            {
                Icon = ImagesHelper.Instance.AssetMenu;
            }
            else
            {
                Icon = ImagesHelper.Instance.Component;
            }

            _equipment = eq;
        }

        /// <summary>
        /// The command is created on first access and reused afterwards.
        /// </summary>
        public ICommand TransferCommand => _transferCommand ??
            (_transferCommand = new AsyncRelayCommand(PerformTransfer));

        private async Task PerformTransfer(CancellationToken token)
        {
            if (ConnectivityHelper.Instance.CanSendAPIRequests)
            {
                // Both sites are read from the local database only to build the confirmation text.
                // A null order site id still goes into the request as the target.
                var targetSiteId = ViewModelCache.Instance.CurrentOrder?.SiteId;
                var targetSite = await DM.CDB.GetByIdAsync<Site>(targetSiteId);
                var sourceSite = await DM.CDB.GetByIdAsync<Site>(_equipment.SiteId);

                var confirmMessage = string.Format(
                    LLR.Instance.MobileEquipmentTransferMessage,
                    sourceSite?.SiteNumber + " (" + sourceSite?.SiteName + ")",
                    targetSite?.SiteNumber + " (" + targetSite?.SiteName + ")");
                // Answering No returns before any message is sent, so listeners never see
                // TransferStarted for that attempt.
                if (await FormsDialoger.Instance.DisplayAlert(LLR.Instance.MobileEquipmentTransfer,
                    confirmMessage, LLR.Instance.Yes, LLR.Instance.No) == false)
                {
                    return;
                }

                MessagingCenter.Send(this, "TransferStarted");

                // The request carries a one-element id array, and the refresh below reads element
                // 0 of it.
                var eqTransfer = new EquipmentTransfer
                {
                    SourceSiteId = _equipment.SiteId,
                    TargetSiteId = targetSiteId,
                    EquipmentIds = new int[] { _equipment.Id }
                };

                OpenDataResponse<bool> response;

                response = await RENTADEXService.Instance.PerformEquipmentTransfer(eqTransfer);

                // A null response is treated as a failure, the same as a response with errors.
                if (response == null || response.HasGeneralErrors || response.HasValidationErrors)
                {
                    await FormsDialoger.Instance.DisplayAlert(LLR.Instance.MobileGeneralError,
                        LLR.Instance.MobileEquipmentTransferFailedMessage,
                        LLR.Instance.Ok);
                    // Every exit after TransferStarted sends TransferEnded, so listeners can clear
                    // their busy state.
                    MessagingCenter.Send(this, "TransferEnded");
                    return;
                }

                await FormsDialoger.Instance.DisplayAlert(LLR.Instance.MobileEquipmentTransferSuccess,
                    LLR.Instance.MobileEquipmentTransferSuccessMessage,
                    LLR.Instance.Ok);
                // Success is announced before the refresh, so TransferSuccessful does not mean the
                // local copies are updated yet.
                MessagingCenter.Send(this, "TransferSuccessful");

                // refresh bot the serial and equipment records
                var refreshEquipment = await RENTADEXService.Instance.GetEquipmentRecordById(eqTransfer.EquipmentIds[0]);
                // If the equipment fetch returns null, serial id 0 is requested, and the null
                // equipment alone sends the flow into the error branch below.
                var refreshSerialNumber = await RENTADEXService.Instance.GetSerialNumberRecordById(refreshEquipment?.SerialNumberId ?? 0);

                if (refreshEquipment == null || refreshSerialNumber == null)
                {
                    await FormsDialoger.Instance.DisplayAlert(LLR.Instance.MobileGeneralError,
                        LLR.Instance.MobileErrorRefreshingEquipmentAfterTransfer,
                        LLR.Instance.Ok);
                    MessagingCenter.Send(this, "TransferEnded");
                    return;
                }

                // Both server records replace any local rows with the same key.
                await DM.CDB.InsertOrReplaceAsync(refreshEquipment);
                await DM.CDB.InsertOrReplaceAsync(refreshSerialNumber);

                MessagingCenter.Send(this, "TransferEnded");
            }
            else
            {
                // With no connectivity, nothing is sent and no MessagingCenter message fires.
                await FormsDialoger.Instance.DisplayAlert(LLR.Instance.MobileNoInternet,
                    LLR.Instance.MobileEquipmentTransferNoInternet,
                    LLR.Instance.Ok);
            }

        }
    }
}
