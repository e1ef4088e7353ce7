/*
 * Base info for cells. It adds the entity Id and the added flag, and contributes its subtitle and
 * background color to the CollectAllInfo dump.
 */
using System.Text;
using Pelravel.Localization.Interfaces;

namespace ViewModels.Infos
{
    public class CellInfo : ViewInfo, ICellInfo
    {
        public CellInfo() : this(null)
        {
        }

        public CellInfo(IViewModelLocalization localization) : base(localization)
        {
        }

        #region ICellViewModel

        public int EntityId { get; set; }

        /// <summary>
        /// Getter-only with no initializer, and no constructor here assigns them, so both read
        /// null.
        /// </summary>
        public string Subtitle { get; }
        public string BackgroundColor { get; }

        public bool IsAdded { get; set; }

        #endregion

        protected override string CollectAllInfoAction(string caller = "")
        {
            var sb = new StringBuilder();

            sb.AppendLine($"Subtitle: {Subtitle}");
            sb.AppendLine($"BackgroundColor: {BackgroundColor}");

            return sb.ToString();
        }
    }
}
