using Common.Models.Generated;
using ViewModels;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Forms.FieldProviders
{
    /// <summary>
    /// Builds the property rows for a call note.
    /// </summary>
    public interface ICallNoteFieldProvider
    {
        Task<IEnumerable<IPropertyCellViewModel>> GetCellViewModels(CallNote obj, List<FieldVisibilitySettings> visibilitySettings);
    }
}
