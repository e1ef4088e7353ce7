/*
 * Repository contract that is set up asynchronously from an order id. It then exposes call notes
 * and order notes as lists, and employees, note types and attachments as int-keyed dictionaries.
 */
using Common.Models;
using Common.Models.Generated;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Common.Database.Repositories
{
    public interface IOrderNoteListRepository : IRepository
    {
        Task Initialize(int orderId);

		List<CallNote> CallNotes { get; }
        Dictionary<int, Employee> Employees { get; }
        Dictionary<int, NoteType> NoteTypes{ get; }
		Dictionary<int, Attachment> Attachments { get; }
		List<OrderNote> OrderNotes { get; }
	}
}
