/*
 * Loads one call note for display as a list of field cells. LoadData first fetches the note by
 * NoteId, then its attachment, then the employee whose UserId matches the note's creator. The last
 * two steps read CurrentCallNote, so they must follow the note load. Field visibility settings,
 * which also cover Employee, decide which cells are built. An image cell is put first when an
 * attachment exists. Changing the attachment records a local change with the old and new ids
 * before the note object and its CallNote row are updated.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Common.Attributes;
using Common.Database;
using Common.Models.Generated;
using Forms.FieldProviders;
using ViewModels;

namespace Forms.ViewModels
{
	[ViewType(typeof(Views.EntityListPage), null, null, 1, false, null, true, false, false, false, false, true, false)]
    public class CallNoteViewModel : NoteViewModel
    {
        public CallNote CurrentCallNote { get; set; }
        /// <summary>
        /// These entity types are passed with the note to the field visibility lookup.
        /// </summary>
        List<string> otherEntityTypes = new List<string> {"Employee"};

		public CallNoteViewModel(int id) : base(id)
        {
            SearchEnabled = false;
        }

        public override async Task LoadData()
        {
            await LoadCallNote();
            await LoadAttachment();
            await LoadEmployee();

            var fieldVisibilitySettingsList = await ModelEntityExtensions.GetFieldVisibilitySettingsForModel(CurrentCallNote, "", false, otherEntityTypes);
            var cellViewModels = (await CallNoteCellViewModels.CellViewModels(CurrentCallNote, fieldVisibilitySettingsList)).ToList();

            if (CurrentAttachment != null)
            {
                // The check avoids a second image cell when the generated cells already contain
                // one; inserting at index 0 puts the image at the top.
                if (!cellViewModels.Any(x => x is EntityImageCellViewModel))
                {
                    cellViewModels.Insert(0, GetImageCell());
                }
            }

            Reset(cellViewModels);
        }

        async Task LoadCallNote()
        {
            CurrentCallNote = await DM.CDB.FindAsync<CallNote>(NoteId);
        }

        async Task LoadAttachment()
        {
            // When the note was not found or has no AttachmentId, null is passed on to the base
            // LoadAttachment.
            var result = CurrentCallNote?.AttachmentId == null ? null : await DM.CDB.GetByIdAsync<Attachment>(CurrentCallNote?.AttachmentId);

            await LoadAttachment(result);
        }

        async Task LoadEmployee()
        {
            // If no employee matches, this is null; if several match, the first one returned is
            // used.
            CurrentEmployee = CurrentCallNote == null ? null : await DM.CDB.Table<Employee>().Where(x => x.UserId == CurrentCallNote.CreatedUserId).FirstOrDefaultAsync();
        }

        protected override async Task SetAttachmentIdForNote(int attachmentId, bool isRevert)
        {
            // This must run before the assignment below, because the local change reads the
            // current AttachmentId as the old value: old 4 and new 9 are recorded as "4" and "9".
            await CreateLocalChangeForAttachmentId(attachmentId);

            CurrentCallNote.AttachmentId = attachmentId;

            // The ? placeholders are bound in order, first to attachmentId and then to NoteId.
            await DM.CDB.ExecuteAsync("UPDATE `CallNote` SET AttachmentId = ? WHERE Id = ?", attachmentId, NoteId);
        }

        protected override Task CreateLocalChangeForAttachmentId(int newAttachmentId)
        {
            return DM.CDB.SaveLocalChangeAsync(new Common.Models.LocalChange(CurrentCallNote, nameof(CallNote.AttachmentId), CurrentCallNote.AttachmentId.ToString(), newAttachmentId.ToString()));
        }
    }
}
