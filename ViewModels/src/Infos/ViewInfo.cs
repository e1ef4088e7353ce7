/*
 * Base of all view infos. It stores the localization service given at construction, the label key
 * and editing flag, the sort order and the group, and builds a diagnostic text dump.
 * CollectAllInfo writes a header naming the caller, then the common fields, then the subclass
 * section from CollectAllInfoAction, then a footer. Subclasses supply only that middle part.
 */
using System.Runtime.CompilerServices;
using System.Text;
using Pelravel.Localization.Interfaces;

namespace ViewModels.Infos
{
    public abstract class ViewInfo : Disposable, IViewInfo
    {
        public ViewInfo() : this(null)
        {
        }

        public ViewInfo(IViewModelLocalization localization)
        {
            Localization = localization;
        }

        /// <summary>
        /// Each subclass returns its own section of the dump; an empty string leaves that section
        /// blank.
        /// </summary>
        protected abstract string CollectAllInfoAction(string caller = "");

        #region IViewInfo

        public IViewModelLocalization Localization { get; }

        /// <summary>
        ///     Key used to fetch text from LanguageText table and displayed as editable text
        /// </summary>
        public string LocalizationKey { get; set; }

        public bool IsLabelEditable { get; set; } = true;

        public int SortOrder { get; set; }

        public string GroupID { get; set; }

        /// <summary>
        /// Getter-only and never assigned, so it reads false.
        /// </summary>
        public bool IsEnabled { get; }

        public string ComparisonString { get; internal set; }

        /// <summary>
        /// When no caller is passed, CallerMemberName fills in the name of the calling member, so
        /// the header shows where the dump was requested.
        /// </summary>
        public virtual string CollectAllInfo([CallerMemberName] string caller = "")
        {
            var sb = new StringBuilder();

            sb.AppendLine("\n####################");
            sb.AppendLine("####  Data requested from: " + caller);
            sb.AppendLine("####################\n");
            sb.AppendLine($"LocalizationKey: {LocalizationKey}");
            sb.AppendLine($"{nameof(IsLabelEditable)}: {IsLabelEditable}");
            sb.AppendLine($"{nameof(SortOrder)}: {SortOrder}");
            sb.AppendLine($"GroupID: {GroupID}");
            sb.AppendLine($"{nameof(IsEnabled)}: {IsEnabled}");
            sb.AppendLine($"ComparisonString: {ComparisonString}");
            sb.AppendLine("\nAdditional Information:");

            sb.AppendLine(CollectAllInfoAction(caller));

            sb.AppendLine("\n####################\n");

            return sb.ToString();
        }

        #endregion ICellViewModel

        /// <summary>
        /// Clears the string fields before the base release runs.
        /// </summary>
        protected override void ReleaseManagedResources()
        {
            LocalizationKey = null;
            GroupID = null;
            ComparisonString = null;
            base.ReleaseManagedResources();
        }
    }
}
