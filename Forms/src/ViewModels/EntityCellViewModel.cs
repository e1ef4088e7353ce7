/*
 * A view model for an entity row in a list. It holds up to five text lines, their colors and
 * visibility, and a delete flow. Setting LineThree, LineFour or LineFive also sets the matching
 * visibility flag, and SetLines fills the title, subtitle and those lines in order from the
 * non-blank strings it is given. DeleteCommand runs Delete, which either shows a cannot-delete
 * alert, calls DeleteTask directly, or calls it after the user confirms. Equality and hashing rest
 * on a Guid created for each instance, so two distinct cells compare unequal even when they carry
 * the same EntityId.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Common.Helpers;
using Pelravel.MobileServices.Abstractions;
using ViewModels;
using ViewModels.Infos;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Forms.ViewModels
{
    public class EntityCellViewModel : CellViewModel<CellInfo>
    {
        /// <summary>
        /// Separator placed between entries when GetAggregatedPropertiesForComparison joins them.
        /// </summary>
        private readonly string whitespace = " ";
        private string _imageColor;
        private bool _disclosure;
        private int _priorityFlagColumnWidth;
        private string _lineThree;
        private bool _lineThreeVisible;
        private string _lineFour;
        private bool _lineFourVisible;
        private string _lineFive;
        private bool _lineFiveVisible;
        private string _lineFiveColor;
        private string _itemTypeString;
        private string _deletePromptString;
        private string _deleteInactiveString;
        private bool _canTap;
        private bool _isMultiEntity;
        private bool _canDelete;
        private Action<ICellViewModel> _deleteAction;
        private IAsyncCommand _deleteCommand;

        /// <summary>
        /// Default colors are read from the current app's resource dictionary as Color values and
        /// stored as hex strings, so those resource keys must hold colors before any cell is built.
        /// </summary>
        public EntityCellViewModel(CellInfo info, IAppSettings appSettings)
            : base(info)
        {
            _imageColor = ((Color)MobileApp.CurrentApp.Resources["ServiceProBlue"]).ToHex();
            _lineThree = string.Empty;
            _lineFour = string.Empty;
            _lineFive = string.Empty;
            _lineFiveColor = ((Color)MobileApp.CurrentApp.Resources["DefaultTextColor"]).ToHex();
            _itemTypeString = "item";
            _canTap = true;
            // A fresh Guid per instance is the only identity used by Equals and GetHashCode.
            UniqueKey = Guid.NewGuid();
            AppSettings = appSettings;
            TitleColor = ((Color)MobileApp.CurrentApp.Resources["DefaultTextColor"]).ToHex();
            SubtitleColor = ((Color)MobileApp.CurrentApp.Resources["DefaultTextColor"]).ToHex();
        }

        /// <summary>
        /// EntityId is set after the shared constructor runs, and it plays no part in equality.
        /// </summary>
        public EntityCellViewModel(CellInfo info, int id, IAppSettings appSettings)
            : this(info, appSettings)
        {
            EntityId = id;
        }

        public object SourceObject { get; set; }
        public Guid UniqueKey { get; }
        public List<string> PropertiesForComparison { get; set; }
        public IAppSettings AppSettings { get; }

        /// <summary>
        /// Joins the entries with single spaces, then trims and lowercases the result, so ["Pump",
        /// "A1"] gives "pump a1". A null list gives null, and an empty list makes Aggregate without
        /// a seed throw InvalidOperationException.
        /// </summary>
        protected string GetAggregatedPropertiesForComparison()
        {
            var list = PropertiesForComparison;
            return list?.Aggregate((x, y) => x + whitespace + y).Trim().ToLower();
        }

        /// <summary>
        /// Raises the IsAdded change and switches the background to the orange resource while
        /// added, or to the transparent one otherwise.
        /// </summary>
        protected override void OnIsAddedChanged(bool newValue)
        {
            OnPropertyChanged(nameof(IsAdded));
            BackgroundColor = newValue ? ((Color)MobileApp.CurrentApp.Resources["ServiceProOrange"]).ToHex() : ((Color)MobileApp.CurrentApp.Resources["ServiceProTransparent"]).ToHex();
        }

        public bool ShouldByPassDefaultDeleteConfirmation { get; set; }
        public double? OriginalLinePrice { get; set; }
        public double OrderLinePrice { get; set; }
        public double? LineDiscountPercent { get; set; }

        public string ImageColor
        {
            get
            {
                return _imageColor;
            }

            set
            {
                SetProperty(ref _imageColor, value);
            }
        }

        public bool Disclosure
        {
            get
            {
                return _disclosure;
            }

            set
            {
                SetProperty(ref _disclosure, value);
            }
        }

        public Color PriorityFlagColor { get; set; }

        public int PriorityFlagColumnWidth
        {
            get
            {
                return _priorityFlagColumnWidth;
            }

            set
            {
                SetProperty(ref _priorityFlagColumnWidth, value);
            }
        }

        public string LineThree
        {
            get
            {
                return _lineThree;
            }

            set
            {
                // OnLineThreeChanged is passed as the change callback so that LineThreeVisible
                // follows whether the new text has any non-whitespace content.
                SetProperty(ref _lineThree, value, OnLineThreeChanged);
            }
        }

        private void OnLineThreeChanged(string newValue)
        {
            LineThreeVisible = !string.IsNullOrWhiteSpace(newValue);
        }

        public bool LineThreeVisible
        {
            get
            {
                return _lineThreeVisible;
            }

            set
            {
                SetProperty(ref _lineThreeVisible, value);
            }
        }

        public string LineFour
        {
            get
            {
                return _lineFour;
            }

            set
            {
                // As with LineThree, the callback keeps LineFourVisible in step with the text.
                SetProperty(ref _lineFour, value, OnLineFourChanged);
            }
        }

        private void OnLineFourChanged(string newVal)
        {
            LineFourVisible = !string.IsNullOrWhiteSpace(newVal);
        }

        public bool LineFourVisible
        {
            get
            {
                return _lineFourVisible;
            }

            set
            {
                SetProperty(ref _lineFourVisible, value);
            }
        }

        public string LineFive
        {
            get
            {
                return _lineFive;
            }

            set
            {
                // As with LineThree, the callback keeps LineFiveVisible in step with the text.
                SetProperty(ref _lineFive, value, OnLineFiveChanged);
            }
        }

        private void OnLineFiveChanged(string newVal)
        {
            LineFiveVisible = !string.IsNullOrWhiteSpace(newVal);
        }

        public bool LineFiveVisible
        {
            get
            {
                return _lineFiveVisible;
            }

            set
            {
                SetProperty(ref _lineFiveVisible, value);
            }
        }

        public string LineFiveColor
        {
            get
            {
                return _lineFiveColor;
            }

            set
            {
                SetProperty(ref _lineFiveColor, value);
            }
        }

        public string ItemTypeString
        {
            get
            {
                // Lowercased on read, so a stored "Order" is returned as "order" and then used in
                // the default delete messages.
                return _itemTypeString.ToLower();
            }

            set
            {
                SetProperty(ref _itemTypeString, value);
            }
        }

        public string DeletePromptString
        {
            get
            {
                // If no explicit prompt has been set, it is built from the localized text and the
                // item type. For example, with the item type "Order" it reads MobileDeleteThis + "
                // order?". Setting it back to null restores this default.
                return _deletePromptString ?? LLR.Instance.MobileDeleteThis + " " + ItemTypeString + "?";
            }

            set
            {
                SetProperty(ref _deletePromptString, value);
            }
        }

        public string DeleteInactiveString
        {
            get
            {
                // Same fallback rule as DeletePromptString, but without the question mark. Delete
                // shows this text when CanDelete is false.
                return _deleteInactiveString ?? LLR.Instance.MobileCannotDeleteThis + " " + ItemTypeString;
            }

            set
            {
                SetProperty(ref _deleteInactiveString, value);
            }
        }

        public bool CanTap
        {
            get
            {
                return _canTap;
            }

            set
            {
                SetProperty(ref _canTap, value);
            }
        }

        public bool IsMultiEntity
        {
            get
            {
                return _isMultiEntity;
            }

            set
            {
                SetProperty(ref _isMultiEntity, value);
            }
        }

        public bool CanDelete
        {
            get
            {
                return _canDelete;
            }

            set
            {
                SetProperty(ref _canDelete, value);
            }
        }

        /// <summary>
        /// Write-only. The stored delegate is cleared in ReleaseManagedResources.
        /// </summary>
        public Action<ICellViewModel> DeleteAction
        {
            set
            {
                SetProperty(ref _deleteAction, value);
            }
        }

        /// <summary>
        /// Awaited by Delete with this cell as its argument once deletion goes ahead.
        /// </summary>
        public Func<ICellViewModel, Task> DeleteTask { get; set; }

        public IAsyncCommand DeleteCommand
        {
            get
            {
                // The command is created on first access and cached, so bindings share one
                // instance until ReleaseManagedResources clears it.
                return _deleteCommand ?? (_deleteCommand = new AsyncRelayCommand(Delete));
            }
        }

        /// <summary>
        /// Drops the delegates and the cached command so the cell keeps no references to its
        /// owners. If DeleteCommand is read afterwards, a new command is created.
        /// </summary>
        protected override void ReleaseManagedResources()
        {
            _deleteAction = null;
            DeleteTask = null;
            _deleteCommand = null;

            base.ReleaseManagedResources();
        }

        public override void MarkMissingData(int? missingDataId = default)
        {
            // When the old sync mode is on, nothing is marked and the cell stays as it was.
            if (!AppSettings.UseNewSync)
            {
                return;
            }

            base.MarkMissingData(missingDataId);

            // The configured incomplete-cell color, which is replaced below only in one dark-theme
            // case.
            var mobileIncompleteCellColor = SettingsAbstraction.Instance.MobileIncompleteCellColor;

            // devices set to dark mode were using a darker color that was difficult to distinguish between black background
            if (DeviceInfo.Platform != DevicePlatform.UWP && AppInfo.RequestedTheme == AppTheme.Dark && mobileIncompleteCellColor == "#000000")
            {
                // The swap happens only when the setting is exactly "#000000", the platform is not
                // UWP and the requested theme is dark.
                mobileIncompleteCellColor = ((Color)MobileApp.CurrentApp.Resources["DefaultSelectableColor"]).ToHex();
            }

            ImageColor = mobileIncompleteCellColor;
            Icon = ImagesHelper.Instance.ErrorRedSmall;
            // Turning off deletion here means a later delete tap shows the cannot-delete alert
            // instead of the prompt.
            CanDelete = false;
        }

        private async Task Delete(CancellationToken token = default)
        {
            // This check comes first, so a cell that cannot be deleted never reaches DeleteTask or
            // the confirmation dialog.
            if (!CanDelete)
            {
                await FormsDialoger.Instance.DisplayAlert(LLR.Instance.MobileCannotDelete, DeleteInactiveString, LLR.Instance.Ok);
                return;
            }

            // When bypass is set, DeleteTask runs without asking the user.
            if (ShouldByPassDefaultDeleteConfirmation)
            {
                await DeleteTask(this).ConfigureAwait(false);
                return;
            }

            // Deletion runs only if the user picks Yes and a DeleteTask has been assigned. Cancel,
            // or a missing task, ends without any action.
            if (await FormsDialoger.Instance.DisplayAlert(LLR.Instance.Delete, DeletePromptString, LLR.Instance.Yes, LLR.Instance.Cancel)
                && DeleteTask != null)
            {
                await DeleteTask(this).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Title and subtitle separated by a newline.
        /// </summary>
        public override string ToString()
        {
            return Title + "\n" + Subtitle;
        }

        protected void SetLines(IEnumerable<string> contentLines)
        {
            // Blank and whitespace-only strings are removed before positions are assigned, so
            // ["A", "", "B"] sets the title to A and the subtitle to B.
            var filteredList = contentLines.Where(x => !string.IsNullOrWhiteSpace(x)).ToList();

            // Each slot is filled only when enough strings remain. Strings past the fifth are
            // ignored, and slots with no string keep their current values rather than being
            // cleared.
            if (filteredList.Count > 0)
            {
                SetTitle(filteredList[0]);
            }

            if (filteredList.Count > 1)
            {
                Subtitle = filteredList[1];
            }

            if (filteredList.Count > 2)
            {
                LineThree = filteredList[2];
            }

            if (filteredList.Count > 3)
            {
                LineFour = filteredList[3];
            }

            if (filteredList.Count > 4)
            {
                LineFive = filteredList[4];
            }
        }

        public override bool Equals(object obj)
        {
            // Any object that is not an EntityCellViewModel, including null, becomes null here and
            // so compares unequal.
            return Equals(obj as EntityCellViewModel);
        }

        public bool Equals(EntityCellViewModel obj)
        {
            // If parameter is null, return false.
            if (obj is null)
            {
                return false;
            }

            // Optimization for a common success case.
            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // Distinct instances match only when they share a UniqueKey, and that key is generated
            // per instance.
            return UniqueKey == obj.UniqueKey;
        }

        /// <summary>
        /// Hashes the same Guid that Equals compares, so equal cells hash alike in dictionaries and
        /// sets.
        /// </summary>
        public override int GetHashCode() => UniqueKey.GetHashCode();

        /// <summary>
        /// Passes the entity type to PermissionManager along with a callback that shows the
        /// localized permission-denied alert. The returned task yields whether the tap is allowed.
        /// </summary>
        protected Task<bool> CheckHasTapRight(string entityType) => PermissionManager.Instance.CheckHasTapRight(entityType, () => FormsDialoger.Instance.DisplayAlert(LLR.Instance.PermissionDeniedTitle, LLR.Instance.PermissionDeniedBody, LLR.Instance.Ok));
    }
}
