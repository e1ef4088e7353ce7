/*
 * Builds the detail list for one order note by loading the note, its attachment and its creator's
 * employee record, then turning them into cell view models filtered by field visibility and note
 * type before passing them to Reset. Attachment changes are logged as a local change, then written
 * straight to the OrderNote row with SQL. Annotation re-reads the note from the database before
 * deferring to the base class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Forms.FieldProviders;
using Common;
using Common.Attributes;
using Common.Database;
using Common.Database.Repositories;
using Common.Extensions;
using Common.Models;
using Common.Models.Generated;
using Forms.Views;
using global::ViewModels;
using Xamarin.Forms;

namespace Forms.ViewModels
{
	[ViewType(typeof(EntityListPage), null, null, 1)]
    public class OrderNoteViewModel : NoteViewModel
    {
		private IOrderNoteListRepository _repository;
		private List<string> otherTypes = new List<string>() { "Employee" };

		public OrderNoteViewModel(int id, IOrderNoteListRepository repository) : base(id)
		{
			SearchEnabled = false;
			ShouldAutoDeselect = true;
			_repository = repository;
		}

        public async override Task LoadData()
        {
            // Order matters: LoadAttachment and LoadEmployee both read CurrentOrderNote, so
            // LoadOrderNote must finish first.
            await LoadOrderNote();
			await LoadAttachment();
			await LoadEmployee();

			var fieldVisibilitySettings    = await CurrentOrderNote.GetFieldVisibilitySettingsForModel("", false, otherTypes);
			var noteType                   = await DM.CDB.FindAsync<NoteType>(CurrentOrderNote?.NoteTypeId);
			var isRichText                 = noteType?.IsRichText == true;
			// A rich-text note gets every repository note type; any other note gets only types
			// that are neither rich text nor deleted.
			IEnumerable<NoteType> noteTypes = isRichText
				                              ? _repository.NoteTypes.Values
				                              : _repository.NoteTypes.Values.Where(x => x.IsRichText == false && x.IsDeleted == false);

			var displayableCellViewModels = (await OrderNoteCellViewModels.CellViewModels(CurrentOrderNote, noteTypes, CurrentEmployee, fieldVisibilitySettings, isRichText)).ToList();

			// An image cell is prepended only when none was built and an attachment was loaded, so
			// this adds at most one.
			if (!displayableCellViewModels.Any(x => x is EntityImageCellViewModel)
				&& CurrentAttachment != null)
			{
				displayableCellViewModels.Insert(0, GetImageCell());
			}

			Reset(displayableCellViewModels);
        }

		#region Data
	    public OrderNote CurrentOrderNote { get; set; }

		private async Task LoadOrderNote()
	    {
		    CurrentOrderNote = await DM.CDB.FindAsync<OrderNote>(NoteId);
		}

		private async Task LoadAttachment()
		{
			var attachment = CurrentOrderNote?.AttachmentId == null
				                 ? null
				                 : await DM.CDB.GetByIdAsync<Attachment>(CurrentOrderNote.AttachmentId);
			await LoadAttachment(attachment);
		}

		private async Task LoadEmployee()
		{
			// A missing note yields no employee; otherwise the first employee whose UserId matches
			// the note's CreatedUserId, or null if none match.
			CurrentEmployee = CurrentOrderNote == null
				                  ? null
				                  : await DM.CDB.Table<Employee>().Where(x => x.UserId == CurrentOrderNote.CreatedUserId)
												   .FirstOrDefaultAsync();
		}

		protected async override Task SetAttachmentIdForNote(int attachmentId, bool isRevert)
		{
			// The local change takes the old AttachmentId from CurrentOrderNote, so it must run
			// before the next line overwrites it.
			await CreateLocalChangeForAttachmentId(attachmentId);
			CurrentOrderNote.AttachmentId = attachmentId;
			await DM.CDB.ExecuteAsync("UPDATE `OrderNote` SET AttachmentId = ? WHERE Id = ?", attachmentId, NoteId);
		}

		protected async override Task CreateLocalChangeForAttachmentId(int newAttachmentId)
		{
			await DM.CDB.SaveLocalChangeAsync(new LocalChange(CurrentOrderNote, "AttachmentId", CurrentOrderNote.AttachmentId.ToString(), newAttachmentId.ToString()));
		}

		protected async override Task ExecuteAnnotateAsync(CancellationToken token = default)
		{
			CurrentOrderNote = await DM.CDB.FindAsync<OrderNote>(CurrentOrderNote.Id);
			await base.ExecuteAnnotateAsync(token);
		}

		#endregion
	}
}
