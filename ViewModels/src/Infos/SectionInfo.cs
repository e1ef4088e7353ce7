/*
 * Info for a list section that carries linked items like a collection info, plus the cell fields
 * ICellInfo requires.
 */
using Pelravel.Localization.Interfaces;

namespace ViewModels.Infos
{
    public class SectionInfo<T> : CollectionInfo<T>, ISectionInfo<T>, ICellInfo
    {
        public SectionInfo() : this(null)
        {
        }

        public SectionInfo(IViewModelLocalization localization) : base(localization)
        {
        }

        /// <summary>
        /// IsCollapsed, Subtitle and BackgroundColor are getter-only and never assigned here, so
        /// they keep their defaults.
        /// </summary>
        public bool IsCollapsed { get; }

        public string Subtitle { get; }
        public string BackgroundColor { get; }

        #region ICellViewModel

        public int EntityId { get; set; }

        public bool IsAdded { get; set; }

        #endregion
    }
}
