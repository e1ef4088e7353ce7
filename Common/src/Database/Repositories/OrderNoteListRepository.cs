/*
 * Loads what is needed to show one order's notes: its call notes and order notes that are not
 * soft-deleted, every note type, and the employees and attachments those notes refer to, each
 * keyed by id. Initialize must run before the properties are read, and it loads the notes first
 * because the employee and attachment ids are taken from them. Dirty only clears the flag, so
 * callers can tell a reload is due while the old data stays readable.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Common.Models;
using Common.Models.Generated;

namespace Common.Database.Repositories
{
    public class OrderNoteListRepository : IOrderNoteListRepository
    {
        private bool _isInitialized;

        public void Dirty()
        {
            _isInitialized = false;
        }

        public bool IsInitialized
        {
            get => _isInitialized;
            private set => _isInitialized = value;
        }

        public Dictionary<int, Attachment> Attachments { get; private set; }

        public List<CallNote> CallNotes { get; private set; }

        public Dictionary<int, Employee> Employees { get; private set; }

        public Dictionary<int, NoteType> NoteTypes { get; private set; }

        public List<OrderNote> OrderNotes { get; private set; }

        /// <summary>
        /// If any load fails, the method stops before the flag is set, though properties assigned
        /// earlier in the same call are already replaced.
        /// </summary>
        public async Task Initialize(int orderId)
        {
            CallNotes = await LoadCallNotes(orderId);
            OrderNotes = await LoadNotes(orderId);

            // Authors of both note kinds are loaded in one query.
            var employeeIds = OrderNotes.Select(x => x.CreatedUserId).Union(CallNotes.Select(x => x.CreatedUserId)).Distinct();
            // Notes with no attachment contribute id 0, which is included in the lookup.
            var attachmentIds = OrderNotes.Select(x => x.AttachmentId.GetValueOrDefault()).Union(CallNotes.Select(x => x.AttachmentId.GetValueOrDefault())).Distinct();
            NoteTypes = await LoadNoteTypes();

            Employees = await LoadEmployees(employeeIds);
            Attachments = await LoadAttachments(attachmentIds);

            _isInitialized = true;
        }

        private static async Task<List<OrderNote>> LoadNotes(int orderId)
        {
            // Soft-deleted notes are filtered in the query itself, so their authors and
            // attachments are never looked up.
            return await DM.CDB.Table<OrderNote>().Where(x => x.OrderId == orderId && x.IsDeleted == false).ToListAsync();
        }

        private static async Task<List<CallNote>> LoadCallNotes(int orderId)
        {
            return await DM.CDB.Table<CallNote>().Where(x => x.OrderId == orderId && x.IsDeleted == false).ToListAsync();
        }

        private static async Task<Dictionary<int, Employee>> LoadEmployees(IEnumerable<int> userIds)
        {

            var query = string.Format(
                "SELECT " + "* FROM '{0}' " + "WHERE UserId IN ({1})",
                nameof(Employee),
                string.Join(", ", userIds.Distinct()));

            // ToDictionary throws if two employees share a UserId, and .Value throws for a null
            // UserId. An empty id list yields "IN ()".
            return (await DM.CDB.QueryAsync<Employee>(query)).ToDictionary(x => x.UserId.Value);
        }

        private static async Task<Dictionary<int, Attachment>> LoadAttachments(IEnumerable<int> attachmentIds)
        {

            // The doubled braces survive interpolation as {0} for string.Format; for example, ids
            // 0 and 7 give "WHERE Id IN (0, 7)", and an empty list gives "IN ()".
            var query = string.Format(
                $"SELECT * FROM {nameof(Attachment)} WHERE Id IN ({{0}})",
                string.Join(", ", attachmentIds.Distinct()));

            // Notes without an attachment asked for id 0, which finds an entry only if a row has
            // Id 0.
            return (await DM.CDB.QueryAsync<Attachment>(query)).ToDictionary(x => x.Id);
        }

        private static async Task<Dictionary<int, NoteType>> LoadNoteTypes()
        {
            // Every note type is loaded, not just the ones used, so any note can find its type.
            return (await DM.CDB.Table<NoteType>().ToListAsync()).ToDictionary(x => x.Id);
        }
    }
}
