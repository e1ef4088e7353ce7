using Common.Models.Generated;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Common.Helpers
{
    /// <summary>
    /// Attaches related records to objects already in memory, by Id lookups against lists or the
    /// local database.
    /// </summary>
    public static class ObjectLinkHelper
    {
        /// <summary>
        /// Electronic Devices (glasses, scanners, tablets) alias this to Equipment, must do no change tracking on this object
        /// thus it has to be a static call and not via extension method or <see cref="Equipment"/>'s property.
        /// Currently <see cref="Equipment"/> has a corresponding <see cref="SerialNumber"/> object on <see cref="Equipment.SerialNumber"/>.
        /// </summary>
        /// <param name="equipmentList"></param>
        /// <param name="serialNumberList"></param>
        public static void LinkSerialNumbers(IEnumerable<Equipment> equipmentList, IEnumerable<SerialNumber> serialNumberList)
        {
            if (equipmentList == null)
            {
                throw new ArgumentNullException(nameof(equipmentList));
            }
            if (serialNumberList == null)
            {
                throw new ArgumentNullException(nameof(serialNumberList));
            }
            foreach (var equip in equipmentList)
            {
                // Every equipment item is reassigned. With no matching serial number it gets null,
                // replacing any earlier link. The list is searched once per equipment item, so a
                // lazy sequence is re-enumerated each time.
                equip.SerialNumber = serialNumberList.FirstOrDefault(sn => sn.Id == equip.SerialNumberId);
            }
        }

        /// <summary>
        /// This is the slowest and most intrusive method as it changes tracking on the object
        /// and thus causing a save again.
        /// This will be used sparingly.
        /// </summary>
        /// <param name="serviceTech"></param>
        /// <returns></returns>
        public static async Task LinkSingleEmployeeToServiceTechAsync(ServiceTech serviceTech)
        {
            // serviceTech must be non-null. Without an EmployeeId, the current Employee is left as
            // it is.
            if (!serviceTech.EmployeeId.HasValue)
            {
                return;
            }
            // Matches on Employee.UserId, the same rule the customer add check uses. The result is
            // null when no local employee matches.
            serviceTech.Employee = await Database.DM.CDB.FindWithQueryAsync<Employee>($"SELECT * FROM {nameof(Employee)} WHERE {nameof(Employee.UserId)} = {serviceTech.EmployeeId}");
        }

        /// <summary>
        /// This is the slowest and most intrusive method as it changes tracking on the object
        /// and thus causing a save again.
        /// This will be used sparingly.
        /// </summary>
        /// <param name="order"></param>
        /// <returns></returns>
        public static async Task LinkCustomerToOrderAsync(Order order)
        {
            // A null order is ignored rather than rejected, unlike the argument checks in
            // LinkSerialNumbers.
            if (order == null)
            {
                return;
            }
            // Overwrites Customer even when the lookup finds no row, leaving it null.
            order.Customer = await Database.DM.CDB.FindWithQueryAsync<Customer>($"SELECT * FROM {nameof(Customer)} WHERE {nameof(Customer.Id)} = {order.CustomerId}");
        }
    }
}
