/*
 * Builds the cells for a call note: the creating employee's name, the note type picker and the
 * note contents. The static extension class forwards to an ICallNoteFieldProvider resolved once
 * through the dependency service. Unlike the other providers, all three cells are added without a
 * mobile-visibility check. The property session is opened first on the creating employee and then
 * on the note, and it is reset at the end.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using static Common.Database.DM;
using Common.Extensions;
using Common.Helpers;
using Common.Models.Generated;
using Forms.Providers;
using Forms.ViewModels;
using SQLite;
using ViewModels;
using Xamarin.Forms;

namespace Forms.FieldProviders
{
    public static class CallNoteCellViewModels
    {
        private static readonly ICallNoteFieldProvider Provider = DependencyService.Get<ICallNoteFieldProvider>();

        /// <summary>
        /// Returns suite of CellViewModels based on current object data and session preferences
        /// </summary>
        public static Task<IEnumerable<IPropertyCellViewModel>> CellViewModels(this CallNote obj, List<FieldVisibilitySettings> visibilitySettings) => Provider.GetCellViewModels(obj, visibilitySettings);
    }

    public class BaseCallNoteFieldProvider : ICallNoteFieldProvider
    {
        public virtual async Task<IEnumerable<IPropertyCellViewModel>> GetCellViewModels(CallNote obj, List<FieldVisibilitySettings> visibilitySettings)
        {
            var retval = new List<IPropertyCellViewModel>();

            // Without the View right on call notes, an empty list is returned and no session is
            // opened.
            if (!PermissionManager.Instance.HasRight<CallNote>(RightAction.View))
                return retval;

            // Editing is allowed with the general Edit right, or with the Edit right for new
            // records when the note's Id is negative.
            var hasRightToEditCallNote = PermissionManager.Instance.HasRight<CallNote>(RightAction.Edit) ||
                                         (PermissionManager.Instance.HasRight<CallNote>(RightAction.Edit, RightState.New) && obj.Id < 0);


            var noteTypes = await CDB.GetAllCodesForListAsync<NoteType>();
            // The creator is matched by UserId, not by employee Id; when no employee matches, the
            // session uses Id 0 and the cell shows the deleted-user text.
            var createdUser = await CDB.FindAsync<Employee>(x => x.UserId == obj.CreatedUserId);
            CellProvider.Instance.InitalizeForPropertySession(createdUser?.Id ?? 0, nameof(Employee));
            var createdUserFvs = visibilitySettings.FirstOrDefault(x => x.EntityType == "Employee" && x.FieldName == "FullName");
            retval.Add(CellBuilder.Build(createdUserFvs, () =>
                CellProvider.Instance.GetDisplayString("NOUPDATE", createdUser?.FullName ?? LLR.Instance.MobileDeletedUser, LLR.Instance.CreatedUserKey), defaultSortOrder: 10, isEditable: hasRightToEditCallNote));

            // The session must switch to the note before the note's own cells are built, so they
            // are tied to the note's Id rather than the employee's.
            CellProvider.Instance.InitalizeForPropertySession(obj.Id, nameof(CallNote));

            var noteTypeIdFvs = visibilitySettings.FirstOrDefault(x => x.EntityType == nameof(CallNote) && x.FieldName == nameof(CallNote.NoteTypeId));
            // The note type is required.
            retval.Add(CellBuilder.Build(noteTypeIdFvs, () =>
                CellProvider.Instance.GetPicker<NoteType>(nameof(CallNote.NoteTypeId), obj.NoteTypeId, noteTypes, key: LLR.Instance.NoteType), defaultSortOrder: 20, isRequired: true, isEditable: hasRightToEditCallNote));

            var contentsFvs = visibilitySettings.FirstOrDefault(x => x.EntityType == nameof(CallNote) && x.FieldName == nameof(CallNote.Contents));
            retval.Add(CellBuilder.Build(contentsFvs, () =>
            {
                // The returned cell is marked required and editable here, while Build separately
                // receives isEditable from the user's rights.
                var contents = CellProvider.Instance.GetString(nameof(CallNote.Contents), obj.Contents, -1);
                contents.Required = true;
                contents.IsEditable = true;
                return contents;
            }, defaultSortOrder: 30, isRequired: true, isEditable: hasRightToEditCallNote));

            CellProvider.Instance.ResetPropertySession();

            return retval;
        }
    }
}
