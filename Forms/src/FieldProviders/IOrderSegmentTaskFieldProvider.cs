/*
 * Asynchronously produces property cells for an OrderSegmentTask; its boolean is
 * statusAllowsEditing, unlike the allowEditWithRights flag other providers take.
 */
using Common.Models.Generated;
using ViewModels;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Forms.FieldProviders
{
    public interface IOrderSegmentTaskFieldProvider
    {
        Task<IEnumerable<IPropertyCellViewModel>> GetCellViewModels(OrderSegmentTask segmentTask, List<FieldVisibilitySettings> visibilitySettings, bool statusAllowsEditing);
    }
}
