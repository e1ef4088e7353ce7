/*
 * Loads an order and its contacts, then keeps them until Dirty clears the initialized flag so that
 * Initialize is called again.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

using Common.Models;
using Common.Models.Generated;

namespace Common.Database.Repositories
{
    public class CustomerContactListRepository : ICustomerContactListRepository
    {
        private bool _isInitialized;

        public Order Order { get; private set; }

        public List<ContactData> Contacts { get; private set; }

        public bool IsInitialized
        {
            get => _isInitialized;
            private set => _isInitialized = value;
        }

        public async Task Initialize(int orderId)
        {
            Order = await DM.CDB.GetByIdAsync<Order>(orderId);

            Contacts = await DM.CDB.GetContactsForOrder(orderId, Order.OrderedById);
            // When the order names an orderer only as free text, with no linked orderer id, a
            // contact is built from that name so the orderer still shows in the list.
            if (!string.IsNullOrEmpty(Order.OrderedBy))
            {
                if (!Order.OrderedById.HasValue)
                {
                    Contacts.Add(new ContactData { FirstName = Order.OrderedBy, OrderedBy = Order.OrderedBy });
                }
            }

            // The flag is set only after both loads finish, so it stays false if either await
            // throws.
            _isInitialized = true;
        }

        public void Dirty()
        {
            _isInitialized = false;
        }
    }
}
