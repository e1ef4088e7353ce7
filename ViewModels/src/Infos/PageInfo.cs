/*
 * Plain page info. Its CollectAllInfoAction returns an empty string, so the dump has no
 * page-specific section.
 */
using Pelravel.Localization.Interfaces;

namespace ViewModels.Infos
{
    public class PageInfo : ViewInfo, IPageInfo
    {
        public PageInfo() : this(null)
        {
        }

        public PageInfo(IViewModelLocalization localization) : base(localization)
        {
        }

        protected override string CollectAllInfoAction(string caller = "")
        {
            return string.Empty;
        }
    }
}
