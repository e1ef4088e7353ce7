using Common.Models.Generated;
using ViewModels;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Forms.FieldProviders
{
    /// <summary>
    /// Builds the property rows for a call.
    /// </summary>
    public interface ICallFieldProvider
    {
        Task<IEnumerable<IPropertyCellViewModel>> GetCellViewModels(Call obj, List<FieldVisibilitySettings> fvs);
    }
}
