/*
 * Backs one row in a grouped attachment list by turning an Attachment record into display text and
 * three buttons (action, favorite, delete) whose state depends on whether the attachment's file
 * exists in local attachment storage. The action button either downloads the file through the web
 * service, when online and under the storage limit, or opens the file already on disk. Favorite
 * and delete are enabled only while a file is present. Each state change is copied onto
 * CurrentAttachment and written back with InsertOrUpdateAsync, and a delete ends by asking the
 * owning list page to reload.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Common.Models.Generated;
using Forms.Helpers;
using Common.Factory;
using Common.Helpers;
using Common.WebService;
using Pelravel.MobileServices;
using Pelravel.MobileServices.Abstractions;
using SQLite;
using ViewModels;
using ViewModels.Infos;
using Xamarin.Forms;
using Common.Database;

namespace Forms.ViewModels
{
    public class AttachmentCellViewModel : EntityCellViewModel
    {
        /// <summary>
        /// Download state is read from disk here rather than from the stored WasDownloaded flag, so
        /// a file removed outside this cell shows as not downloaded when the cell is built.
        /// </summary>
        public AttachmentCellViewModel(Attachment attachment, string itemTypeString, string associatedItemString, bool hasAssociatedItemToDisplay, GroupedListViewModel<SectionViewModel<ICellViewModel, SectionInfo<ICellViewModel>>, SectionInfo<ICellViewModel>, ICellViewModel, CollectionPageInfo<SectionViewModel<ICellViewModel, SectionInfo<ICellViewModel>>>> viewHolder, IAppSettings appSettings) : base(DependencyManager.GetInfo<CellInfo>(x => x.CreateCell()), attachment.Id, appSettings)
        {
            GroupID = itemTypeString;
            CurrentAttachment = attachment;
            page = viewHolder;
            IsDownloaded = CheckIfDownloaded(CurrentAttachment);
            IsFavorite = attachment.IsFavorite;

            Icon = ImagesHelper.Instance.Attachment;
            SetTitle(attachment.FileName);
            Subtitle = attachment.Description;
            LineThree = $"{LLR.Instance.VersionNum}: {attachment.CreatedDateTime.ToString()}";
            LineFour = associatedItemString;
            FileSizeString = createFileSizeString(attachment.FileSize);

            if (hasAssociatedItemToDisplay)
            {
                // GroupID always takes the type string, but ItemTypeString stays unset when there
                // is no associated item to show.
                ItemTypeString = itemTypeString;
            }

            FavoriteButtonImage = FontIconHelper.Instance.Star;
            if (IsFavorite)
            {
                FavoriteButtonColor = ((Color) MobileApp.CurrentApp.Resources["ServiceProGold"]).ToHex();
                FavoriteButtonFontFamily = FontIconHelper.Instance.SolidFont;
            }
            else
            {
                FavoriteButtonColor = ((Color) MobileApp.CurrentApp.Resources["DefaultSelectableColor"]).ToHex();
                FavoriteButtonFontFamily = FontIconHelper.Instance.RegularFont;
            }

            DeleteButtonImage = FontIconHelper.Instance.TrashCan;

            if (IsDownloaded)
            {
                ActionButtonText = LLR.Instance.View;
                EnableDeleteButton = true;
                EnableFavoriteButton = true;
            }
            else
            {
                // Without a local file, the favorite glyph switches to the regular font and both
                // secondary buttons are disabled. The color chosen above is kept as it is.
                ActionButtonText = $"{LLR.Instance.Download} {FileSizeString}";
                FavoriteButtonFontFamily = FontIconHelper.Instance.RegularFont;
                EnableDeleteButton = false;
                EnableFavoriteButton = false;
            }
        }

        public Attachment CurrentAttachment { get; set; }

        public bool IsDownloaded { get; set; }

        public bool IsFavorite { get; set; }

        public string FileSizeString { get; set; }

        /// <summary>
        /// The list view model that holds this cell. DeleteAttachment calls its Reload after the
        /// file and record cleanup.
        /// </summary>
        private GroupedListViewModel<SectionViewModel<ICellViewModel, SectionInfo<ICellViewModel>>, SectionInfo<ICellViewModel>, ICellViewModel, CollectionPageInfo<SectionViewModel<ICellViewModel, SectionInfo<ICellViewModel>>>> page { get; set; }

        private string _actionButtonText;

        public string ActionButtonText
        {
            get => _actionButtonText;

            set => SetProperty(ref _actionButtonText, value);
        }

        private AsyncRelayCommand _actionButtonCommand;

        /// <summary>
        /// Built on first access and reused afterwards, so every read returns the same command
        /// instance.
        /// </summary>
        public AsyncRelayCommand ActionButtonCommand =>
            _actionButtonCommand ?? (_actionButtonCommand = new AsyncRelayCommand(ExecuteActionButtonCommand));

        /// <summary>
        /// Downloads when no file is present, or opens the file when it is. Before opening, it
        /// rechecks the disk, because the flag can be stale.
        /// </summary>
        private async Task ExecuteActionButtonCommand(CancellationToken t = default(CancellationToken))
        {
            if (!IsDownloaded)
            {
                if (!ConnectivityHelper.Instance.IsOnline)
                {
                    await FormsDialoger.Instance.DisplayAlert(LLR.Instance.MobileNoInternet, LLR.Instance.MobileNoInternet, LLR.Instance.Dismiss);
                    return;
                }

                // The helper returns true when the download would push storage past the limit, so
                // this branch runs only when the file fits or its size is unknown.
                if (!willNotExcedMaxStorageSize(CurrentAttachment))
                {
                    ActionButtonText = LLR.Instance.Downloading;

                    await DownloadAttachment(CurrentAttachment);
                    // DownloadAttachment can return early without a file (failed request, empty
                    // body, blank name), so the cell follows what is actually on disk.
                    updateButtonsAndAttachmentOffActionButton(CheckIfDownloaded(CurrentAttachment));
                }
                else
                {
                    await FormsDialoger.Instance.DisplayAlert(LLR.Instance.MobileAlert, LLR.Instance.DownloadSizeLimitExceeded, LLR.Instance.Dismiss);
                }

                // Runs after a download attempt and also after the over-limit alert, so the record
                // is saved in both cases.
                await DM.CDB.InsertOrUpdateAsync(CurrentAttachment);
            }
            else
            {
                // IsDownloaded is already true in this branch, so the test fires only when the
                // file has disappeared since the last check. The cell then drops back to the
                // not-downloaded state and saves that.
                if (!CheckIfDownloaded(CurrentAttachment) && IsDownloaded)
                {
                    await FormsDialoger.Instance.DisplayAlert(LLR.Instance.MobileAlert, LLR.Instance.DownloadDeleted, LLR.Instance.Dismiss);
                    updateButtonsAndAttachmentOffActionButton(false);
                    await DM.CDB.InsertOrUpdateAsync(CurrentAttachment);
                    return;
                }

                // Uses the stored file name, which a successful download replaced with the saved
                // file's name.
                await AttachmentHelper.DisplayNativeAttachment(CurrentAttachment.FileName);
            }
        }

        private string _favoriteButtonImage;

        public string FavoriteButtonImage
        {
            get => _favoriteButtonImage;

            set => SetProperty(ref _favoriteButtonImage, value);
        }

        private string _favoriteButtonColor;

        public string FavoriteButtonColor
        {
            get => _favoriteButtonColor;

            set => SetProperty(ref _favoriteButtonColor, value);
        }

        private string _favoriteButtonFontFamily;

        public string FavoriteButtonFontFamily
        {
            get => _favoriteButtonFontFamily;

            set => SetProperty(ref _favoriteButtonFontFamily, value);
        }

        private bool _enableFavoriteButton;

        public bool EnableFavoriteButton
        {
            get => _enableFavoriteButton;

            set => SetProperty(ref _enableFavoriteButton, value);
        }

        private AsyncRelayCommand _favoriteButtonCommand;

        public AsyncRelayCommand FavoriteButtonCommand =>
            _favoriteButtonCommand ?? (_favoriteButtonCommand = new AsyncRelayCommand(ExecuteFavoriteButtonCommand));

        /// <summary>
        /// Flips the favorite flag on both the view model and the entity, restyles the star, then
        /// saves the entity whichever way it flipped.
        /// </summary>
        private async Task ExecuteFavoriteButtonCommand(CancellationToken t = default(CancellationToken))
        {
            if (IsFavorite)
            {
                CurrentAttachment.IsFavorite = false;
                IsFavorite = false;
                FavoriteButtonColor = ((Color)MobileApp.CurrentApp.Resources["DefaultSelectableColor"]).ToHex();
                FavoriteButtonFontFamily = FontIconHelper.Instance.RegularFont;
            }
            else
            {
                CurrentAttachment.IsFavorite = true;
                IsFavorite = true;
                FavoriteButtonColor = ((Color)MobileApp.CurrentApp.Resources["ServiceProGold"]).ToHex();
                FavoriteButtonFontFamily = FontIconHelper.Instance.SolidFont;
            }

            await DM.CDB.InsertOrUpdateAsync(CurrentAttachment);
        }

        private string _deleteButtonImage;

        public string DeleteButtonImage
        {
            get => _deleteButtonImage;

            set => SetProperty(ref _deleteButtonImage, value);
        }

        private bool _enableDeleteButton;

        public bool EnableDeleteButton
        {
            get => _enableDeleteButton;

            set => SetProperty(ref _enableDeleteButton, value);
        }

        private AsyncRelayCommand _deleteButtonCommand;

        public AsyncRelayCommand DeleteButtonCommand =>
            _deleteButtonCommand ?? (_deleteButtonCommand = new AsyncRelayCommand(ExecuteDeleteButtonCommand));

        /// <summary>
        /// Runs only after the user confirms. The cell state is reset and saved before the file is
        /// removed, and DeleteAttachment then reloads the list, so this cell may be rebuilt.
        /// </summary>
        private async Task ExecuteDeleteButtonCommand(CancellationToken t = default(CancellationToken))
        {
            if (await FormsDialoger.Instance.DisplayAlert(LLR.Instance.MobileAlert, LLR.Instance.DeleteCurrentAttachment, LLR.Instance.Yes, LLR.Instance.No))
            {
                updateButtonsAndAttachmentOffActionButton(false);
                await DM.CDB.InsertOrUpdateAsync(CurrentAttachment);
                await DeleteAttachment(CurrentAttachment);
            }
        }

        /// <summary>
        /// Fetches the bytes by attachment Id, saves them as a local attachment, and records the
        /// saved name, path and MIME type on the entity. A blank name, an existing file, a failed
        /// request or an empty body returns without saving anything.
        /// </summary>
        public async Task DownloadAttachment(Attachment attachment)
        {
            if (attachment == null) throw new ArgumentNullException("attachment");

            var fileName = attachment.FileName;
            if (string.IsNullOrWhiteSpace(fileName)) return;

            fileName = Path.GetFileName(fileName);
            // The existence check uses the name before colons are stripped, while the save below
            // uses the stripped name.
            if (CrossFileStorage.Current.AttachmentExists(fileName)) return;

            try
            {
                var graphicTransformer = CrossGraphicTransformer.Current;
                byte[] attachmentBytes;
                // A fresh default token is never canceled, so the save runs to completion.
                CancellationToken cancellationToken = new CancellationToken();
                var response = await RENTADEXService.Instance.GetAttachmentById(attachment.Id).ConfigureAwait(false);
                if (response.HasRequestFailed(out attachmentBytes) || attachmentBytes.Length == 0)
                    return;

                fileName = fileName.Replace(":", "");

                var savedFile = await CrossFileStorage.Current.SaveAsAttachmentAsync(attachmentBytes, fileName, graphicTransformer, cancellationToken).ConfigureAwait(false);

                attachment.MimeType = response.MimeType;
                attachment.FileName = savedFile.Name;
                attachment.FilePath = savedFile.FullName;
                // A size the server already supplied is kept. Only a missing size is filled in
                // from the saved file's length.
                if (attachment.FileSize == null) attachment.FileSize = (int)savedFile.Length;
                await DM.CDB.InsertOrUpdateAsync(attachment).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                if (!EntityHelpers.IsDebug)
                {
                    var data = new AnalyticsDataCollection();
                    data.AddAttachmentData(attachment);
                    CrossAnalytics.Current.Report(ex, data);
                }
            }
        }

        /// <summary>
        /// Strips colons and any directory part, then asks storage whether a file with that name
        /// exists. A null FileName throws here, because Replace is called on it.
        /// </summary>
        public bool CheckIfDownloaded(Attachment attachment)
        {
            var fileName = attachment.FileName;
            fileName = fileName.Replace(":", "");
            fileName = Path.GetFileName(fileName);
            return CrossFileStorage.Current.AttachmentExists(fileName);
        }

        /// <summary>
        /// Removes the local file if it exists, then clears the matching link rows for this
        /// attachment with negative Ids from two link tables, and reloads the page. Colons are not
        /// stripped here, unlike in CheckIfDownloaded.
        /// </summary>
        public async Task DeleteAttachment(Attachment attachment)
        {
            var fileName = attachment.FileName;
            if (string.IsNullOrWhiteSpace(fileName)) return;

            fileName = Path.GetFileName(fileName);
            if (CrossFileStorage.Current.AttachmentExists(fileName))
            {
                string attachmentPath = Path.Combine(CrossFileStorage.Current.GetAttachmentFolderPath(),
                    fileName);
                CrossFileStorage.Current.DeleteAttachmentOrThumbnail(attachmentPath);
            }

            // Check if this file is used on a new PO
            List<PurchaseOrderAttachment> purchaseOrderAttachmentEntry = await DM.CDB.QueryAsync<PurchaseOrderAttachment>(string.Format("SELECT * FROM {0} WHERE {1} < 0 AND {2} = ?", nameof(PurchaseOrderAttachment), nameof(PurchaseOrderAttachment.Id), nameof(PurchaseOrderAttachment.AttachmentId)), attachment.Id);
            // Only the first matching row is deleted, together with the Attachment it points to.
            // Its AttachmentId equals attachment.Id from the query parameter.
            if (purchaseOrderAttachmentEntry != null && purchaseOrderAttachmentEntry.Any())
            {
                // Delete the attachment too
                Attachment localAttachment = await DM.CDB.GetByIdAsync<Attachment>(purchaseOrderAttachmentEntry.First().AttachmentId);
                await DM.CDB.DeleteAsync(localAttachment);
                await DM.CDB.DeleteAsync(purchaseOrderAttachmentEntry.First());
            }

            // Check if this file is used on a new ECR
            List<EquipmentAttachment> equipmentAttachmentEntry = await DM.CDB.QueryAsync<EquipmentAttachment>(string.Format("SELECT * FROM {0} WHERE {1} < 0 AND {2} = ?", nameof(EquipmentAttachment), nameof(EquipmentAttachment.Id), nameof(EquipmentAttachment.AttachmentId)), attachment.Id);
            if (equipmentAttachmentEntry != null && equipmentAttachmentEntry.Any())
            {
                // Delete the attachment too
                Attachment localAttachment = await DM.CDB.GetByIdAsync<Attachment>(equipmentAttachmentEntry.First().AttachmentId);
                await DM.CDB.DeleteAsync(localAttachment);
                await DM.CDB.DeleteAsync(equipmentAttachmentEntry.First());
            }

            // Runs even when no file or link rows were found, so the list always refreshes after a
            // delete.
            await page.Reload();
        }

        /// <summary>
        /// Returns true when the attachment plus every file directly in the attachment folder would
        /// be larger than the setting in megabytes, counted as 1,000,000 bytes each. For example, a
        /// setting of 50 gives 50,000,000, and 48,000,000 on disk plus a 3,000,000 file returns
        /// true. A null FileSize makes the sum null, so the comparison is false.
        /// </summary>
        private bool willNotExcedMaxStorageSize(Attachment attachment)
        {
            int maxStorageSize = AppSettings.MobileAttachmentStorageSize * 1000000;
            int? attachmentFileSize = attachment.FileSize;
            DirectoryInfo cacheDir = new DirectoryInfo(CrossFileStorage.Current.GetAttachmentFolderPath());

            long cacheDirFileSizeSum = cacheDir.EnumerateFiles().Sum(file =>
            {
                return file.Length;
            });

            if ((attachmentFileSize + cacheDirFileSizeSum) > maxStorageSize)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Uses decimal units and integer division, so values round down. For example, 999 gives
        /// "999B", 1500 gives "1KB" and 2,500,000 gives "2MB". Null, zero, negative and exactly
        /// 1,000,000,000 all fall through to an empty string.
        /// </summary>
        public string createFileSizeString(int? FileSize)
        {
            string result = "";
            if (FileSize != null)
            {
                if ((FileSize > 0) && (FileSize < 1000))
                {
                    result = FileSize.ToString() + "B";
                }
                else if ((FileSize > 0) && (FileSize < 1000000))
                {
                    result = (FileSize/1000).ToString() + "KB";
                }
                else if ((FileSize > 0) && (FileSize < 1000000000))
                {
                    result = (FileSize/1000000).ToString() + "MB";
                }
                else if (FileSize > 1000000000)
                {
                    result = (FileSize/1000000000).ToString() + "GB";
                }
            }

            return result;
        }

        /// <summary>
        /// True puts the cell in the downloaded state: View text, buttons enabled, favorite
        /// cleared, WasDownloaded set and DownloadedDateTime stamped with local time. False
        /// restores the Download text with the size and disables the buttons. It also resets the
        /// entity's flags and sets DownloadedDateTime to default(DateTime). Neither path saves;
        /// callers persist CurrentAttachment afterwards.
        /// </summary>
        public void updateButtonsAndAttachmentOffActionButton(bool downloading)
        {
            if(downloading)
            {
                ActionButtonText = LLR.Instance.View;
                EnableDeleteButton = true;
                EnableFavoriteButton = true;
                FavoriteButtonColor = ((Color)MobileApp.CurrentApp.Resources["DefaultSelectableColor"]).ToHex();
                FavoriteButtonFontFamily = FontIconHelper.Instance.RegularFont;
                IsDownloaded = true;
                IsFavorite = false;
                CurrentAttachment.WasDownloaded = true;
                CurrentAttachment.IsFavorite = false;
                CurrentAttachment.DownloadedDateTime = DateTime.Now;
            }
            else
            {
                ActionButtonText = LLR.Instance.Download + " " + FileSizeString;
                EnableDeleteButton = false;
                EnableFavoriteButton = false;
                FavoriteButtonFontFamily = FontIconHelper.Instance.RegularFont;
                FavoriteButtonColor = ((Color)MobileApp.CurrentApp.Resources["DefaultSelectableColor"]).ToHex();
                IsFavorite = false;
                IsDownloaded = false;
                CurrentAttachment.WasDownloaded = false;
                CurrentAttachment.IsFavorite = false;
                CurrentAttachment.DownloadedDateTime = new DateTime();
            }
        }
    }
}
