/*
 * Asynchronously builds property cells for a PunchClock from it, an Order, visibility settings and
 * the allowEditWithRights flag.
 */
using Common.Models;
using Common.Models.Generated;
using ViewModels;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Forms.FieldProviders
{
    public interface IPunchClockFieldProvider
    {
        Task<IEnumerable<IPropertyCellViewModel>> GetCellViewModels(PunchClock obj, Order order, List<FieldVisibilitySettings> visibilitySettings, bool allowEditWithRights);
    }
}
