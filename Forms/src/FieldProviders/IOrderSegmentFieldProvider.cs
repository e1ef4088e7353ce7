/*
 * Asynchronously produces property cell view models for an OrderSegment, given visibility settings
 * and the allowEditWithRights flag.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Common.Models.Generated;
using ViewModels;

namespace Forms.FieldProviders
{
    public interface IOrderSegmentFieldProvider
    {
        Task<IEnumerable<IPropertyCellViewModel>> GetCellViewModels(OrderSegment obj, List<FieldVisibilitySettings> visibilitySettings, bool allowEditWithRights);
    }
}
