/*
 * Repository contract that is set up asynchronously from an order id and then exposes an Order and
 * a list of ContactData.
 */
using Common.Models;
using Common.Models.Generated;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Common.Database.Repositories
{
	public interface ICustomerContactListRepository : IRepository
	{
		Task Initialize(int orderId);

		Order Order { get; }
		List<ContactData> Contacts { get; }
	}
}
