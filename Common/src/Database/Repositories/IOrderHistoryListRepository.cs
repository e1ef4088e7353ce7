/*
 * Repository contract that is set up asynchronously from an order id and then exposes a list of
 * Order records.
 */
using Common.Models;
using Common.Models.Generated;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Common.Database.Repositories
{
    public interface IOrderHistoryListRepository : IRepository
    {
        Task Initialize(int orderId);

        List<Order> Orders { get; }
    }
}
