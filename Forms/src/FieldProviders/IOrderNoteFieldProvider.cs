/*
 * Asynchronously builds property cells for an OrderNote using note types, the createdUser Employee
 * and visibility settings; isRichTextNoteType defaults to false.
 */
using Common.Models.Generated;
using ViewModels;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Forms.FieldProviders
{
    public interface IOrderNoteFieldProvider
    {
        Task<IEnumerable<IPropertyCellViewModel>> GetCellViewModels(OrderNote obj, IEnumerable<NoteType> noteTypes, Employee createdUser, List<FieldVisibilitySettings> visibilitySettings, bool isRichTextNoteType = false);
    }
}
