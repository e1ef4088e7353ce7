/*
 * Models a section header in a list of cells. Its subtitle, colors, icons and commands live in
 * local fields with change notification, while IsAdded and EntityId pass straight through to the
 * section info. Collapsing raises IsCollapsedChanged through the OnIsCollapsedChanged hook, and
 * MarkMissingData flags the section for display. The CompareTo overloads order the section among
 * cells by SortOrder alone. Its search text is Title plus Subtitle, lowercased, and GetSectionInfo
 * gives typed access to the info through a cast that yields default on a mismatch.
 */
using System.Windows.Input;
using System;
using System.Collections.Generic;
using ViewModels.Infos;

namespace ViewModels
{
    /// <summary>
    /// A collapsible group of cells that can flag missing data; it sorts by SortOrder against
    /// cells.
    /// </summary>
    public class SectionViewModel<TCellViewModel, TInfo> :
        CollectionViewModel<TCellViewModel, TInfo>,
        ISectionViewModel<TCellViewModel, TInfo>
            where TCellViewModel : ICellViewModel
            where TInfo : ISectionInfo<TCellViewModel>
    {
        private bool _isCollapsed;
        private string _subTitle;

        /// <summary>
        /// Hides the base Info behind the section-info view. The cast cannot fail because TInfo is
        /// constrained to ISectionInfo&lt;TCellViewModel&gt;.
        /// </summary>
        public new ISectionInfo<TCellViewModel> Info => (ISectionInfo<TCellViewModel>)base.Info;
        
        /// <summary>
        /// Title and subtitle colors start as black hex strings; the background has no default and
        /// stays null until set.
        /// </summary>
        private string _titleColor = "#000000";
        private string _subtitleColor = "#000000";
        private string _backgroundColor;
        private bool _isDataMissing;
        private int? _missingDataId;
        private ICommand _primaryCommand;
        private string _secondaryIcon;
        private ICommand _secondaryCommand;
        private ICommand _collapseCommand;

        /// <summary>
        /// Both constructors defer to the base, whose constructor already builds the comparison
        /// string. Title and Subtitle are null at that point, so it starts as an empty string and
        /// is rebuilt on the first search.
        /// </summary>
        public SectionViewModel(TInfo info) : base(info)
        {

        }

        /// <summary>
        /// The cells go straight to the collection base; this class keeps no reference of its own
        /// to them.
        /// </summary>
        public SectionViewModel(IEnumerable<TCellViewModel> cells, TInfo info) : base(cells, info)
        {
        }

        #region Properties

        public bool IsCollapsed
        {
            get => _isCollapsed;
            // OnIsCollapsedChanged is passed to SetProperty so that collapse listeners are raised
            // through a virtual hook, which derived sections can override.
            set => SetProperty(ref _isCollapsed, value, OnIsCollapsedChanged);
        }

        public bool IsAdded
        {
            get => Info.IsAdded;
            // Writes go straight to Info and raise no property change from this class, and the
            // same holds for EntityId.
            set => Info.IsAdded = value;
        }

        public int EntityId
        {
            get => Info.EntityId;
            set => Info.EntityId = value;
        }

        public string Subtitle
        {
            get => _subTitle;
            set => SetProperty(ref _subTitle, value);
        }

        public string TitleColor
        {
            get => _titleColor;
            set => SetProperty(ref _titleColor, value);
        }

        public string SubtitleColor
        {
            get => _subtitleColor;
            set => SetProperty(ref _subtitleColor, value);
        }

        public string BackgroundColor
        {
            get => _backgroundColor;
            set => SetProperty(ref _backgroundColor, value);
        }

        public bool IsDataMissing
        {
            get => _isDataMissing;
            set => SetProperty(ref _isDataMissing, value);
        }

        public int? MissingDataId
        {
            get => _missingDataId;
            set => SetProperty(ref _missingDataId, value);
        }

        /// <summary>
        /// Sets the flag only; nothing here clears it, so callers reset IsDataMissing themselves.
        /// </summary>
        public virtual void MarkMissingData(int? missingDataId = null)
        {
            IsDataMissing = true;
            // Called without an id, this overwrites any id from an earlier call with null.
            MissingDataId = missingDataId;
        }

        /// <summary>
        /// Read fresh from Icon each time: it is true only when Icon has some non-whitespace text.
        /// So the primary action is tied to an icon being shown, not to PrimaryCommand being set.
        /// </summary>
        public bool CanExecutePrimary => !string.IsNullOrWhiteSpace(Icon);
        public ICommand PrimaryCommand
        {
            get => _primaryCommand;
            set => SetProperty(ref _primaryCommand, value);
        }

        public string SecondaryIcon
        {
            get => _secondaryIcon;
            set => SetProperty(ref _secondaryIcon, value);
        }

        public ICommand SecondaryCommand
        {
            get => _secondaryCommand;
            set => SetProperty(ref _secondaryCommand, value);
        }
        /// <summary>
        /// Tied to SecondaryIcon in the same way as CanExecutePrimary, not to whether
        /// SecondaryCommand is set.
        /// </summary>
        public bool CanExecuteSecondary => !string.IsNullOrWhiteSpace(SecondaryIcon);
        public ICommand CollapseCommand
        {
            get => _collapseCommand;
            set => SetProperty(ref _collapseCommand, value);
        }
        #endregion

        public event EventHandler<EventArgs> IsCollapsedChanged;
        /// <summary>
        /// EventArgs.Empty carries no state, so listeners read IsCollapsed from the sender to learn
        /// the new value.
        /// </summary>
        protected virtual void OnIsCollapsedChanged(bool newValue) => IsCollapsedChanged?.Invoke(this, EventArgs.Empty);

        /// <summary>
        /// Appending string.Empty keeps a null Title and Subtitle from making the result null
        /// before ToLower.
        /// </summary>
        protected override string GetDefaultComparisonString() => (Title + Subtitle + string.Empty).ToLower();

        /// <summary>
        /// A null is ordered after this section; others compare by SortOrder only.
        /// </summary>
        public override int CompareTo(TCellViewModel other) => other == null ? 1 : SortOrder.CompareTo(other.SortOrder);

        /// <summary>
        /// Anything that is not a TCellViewModel, including null, sorts as greater than this
        /// section.
        /// </summary>
        public override int CompareTo(object obj)
        {
            TCellViewModel other;

            // A null obj fails this type test and takes the else branch, which returns 1.
            if (obj is TCellViewModel otherTCellViewModel)
            {
                other = otherTCellViewModel;
            }
            else
            {
                return 1;
            }

            // Delegates to the typed overload. For example, a section with SortOrder 2 against a
            // cell with 5 gives a negative result, so the section sorts first.
            return CompareTo(other);
        }

        public object GetSectionInfo() => Info;

        public TResultInfo GetSectionInfo<TResult, TResultInfo>()
            where TResultInfo : ISectionInfo<TResult>
        {
            // PerformCast yields default, which is null for a class, when the info is not a
            // TResultInfo, so callers have to check the result.
            return PerformCast<TResultInfo>(GetSectionInfo());
        }
    }
}
