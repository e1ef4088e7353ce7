/*
 * Contracts for list-cell view models. They cover the cell's entity Id, texts and colors, and a
 * missing-data flag with an optional Id. A separate clearable marker is implemented by
 * EntityPickerCellViewModel through its IsClearable property.
 */
using ViewModels.Infos;
using Pelravel.Common.Models;

namespace ViewModels
{
    public interface ICellImage
    {
        string GoTo_Asset { get; }
        string Segment { get; }
    }

    public interface ICellViewModel : IViewModel
    {
        int EntityId { get; set; }
        bool IsAdded { get; set; }
        string Subtitle { get; set; }
        string TitleColor { get; set; }
        string SubtitleColor { get; set; }
        string BackgroundColor { get; set; }
        bool IsDataMissing { get; set; }
        int? MissingDataId { get; set; }

        void MarkMissingData(int? missingDataId = null);
    }

    public interface IClearable
    {
        bool IsClearable { get; }
    }

    /// <summary>
    /// A cell view model of a specific Info type.
    /// </summary>
    public interface ICellViewModel<TInfo> : ICellViewModel, IViewModel<TInfo> where TInfo : ICellInfo
    {
    }
}
