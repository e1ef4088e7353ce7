/*
 * Backs a settings cell for attachment storage: two integer limits read from app settings and
 * written back on change, plus a label showing how much space the attachment folder uses now. The
 * size is measured only once, in the constructor, so the label does not update while the cell
 * lives.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Common.Helpers;
using Common.Database;
using Common.WebService;
using ViewModels;
using ViewModels.Infos;
using Pelravel.MobileServices;

namespace Forms.ViewModels {
    class AttachmentStorageCellViewModel : SettingsCellViewModel {
        int _storageSize;
        int _storageLength;

        public int StorageSize {
            get {
                return _storageSize;
            }
            set {
                SetProperty(ref _storageSize, value, OnStorageSizeChanged);
            }
        }

        public int StorageLength {
            get {
                return _storageLength;
            }
            set {
                SetProperty(ref _storageLength, value, OnStorageLengthChanged);
            }
        }

        public string StorageSizeEntryTitle { get; set; }
        public string CurrentStorageSizeLabel { get; set; }
        public string StorageLengthEntryTitle { get; set; }
        public double CurrentStorageSize { get; set; }

        public AttachmentStorageCellViewModel(IAppSettings appSettings) : base(appSettings) {
            // Must run before the label is built below, because the label reads
            // CurrentStorageSize.
            getAttachmentStorageCurrentSize();
            StorageSize = appSettings.MobileAttachmentStorageSize;
            StorageLength = appSettings.MobileAttachmentStorageLength;

            LocalizationKey = LLR.Instance.AttachmentSettings;
            Subtitle = LLR.Instance.AttachmentStorageCellSubtitle;
            StorageSizeEntryTitle = LLR.Instance.StorageSizeEntryTitle;
            StorageLengthEntryTitle = LLR.Instance.StorageLengthEntryTitle;
            var nfi = new CultureInfo("en-US", false).NumberFormat;
            nfi.NumberDecimalDigits = 2;
            // Uses a fixed en-US format with two decimals, so 1234.5 gives "1,234.50" followed by
            // MB.
            CurrentStorageSizeLabel = LLR.Instance.CurrentStorageSizeLabel + CurrentStorageSize.ToString("N", nfi) + "MB";
            SortOrder = 2;
        }

        public override Task LoadData() {
            return Task.FromResult(true);
        }

        public void getAttachmentStorageCurrentSize() {
            // Sets up file storage first so that the attachment folder can be looked up.
            MobileApp.CurrentApp.PerformInitalizeForFileStorage();
            var directory = CrossFileStorage.Current.GetAttachmentFolder();
            Console.WriteLine(directory.FullName);
            // EnumerateFiles without a search option sums only the files directly in the folder,
            // not those in subfolders; an empty folder gives 0.
            long size = directory.EnumerateFiles().Sum(file => file.Length);
            // Converts to decimal megabytes, so 2,500,000 bytes become 2.5.
            CurrentStorageSize = size / 1e+06;
        }

        private void OnStorageSizeChanged(int newValue) {
            AppSettings.MobileAttachmentStorageSize = newValue;
        }

        private void OnStorageLengthChanged(int newValue) {
            AppSettings.MobileAttachmentStorageLength = newValue;
        }
    }
}
