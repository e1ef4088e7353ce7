/*
 * Supplies the string value handler for the purchase order item inventory cell; it is built on the
 * shared database helper, and its change callback does nothing and completes at once.
 */
using Common.Database;
using Common.Models;
using Common.Models.Generated;
using Forms.Helpers;
using Pelravel.MobileServices;
using System.Threading.Tasks;
using ViewModels;

namespace Forms.ViewModels
{
    public class POItemInventoryValueHandler : ValueHandler<string>
    {
        public POItemInventoryValueHandler() : base(DatabaseHelper.Instance)
        {
        }

        public override Task HandleChange<TInfo>(TInfo propertyInfo, string oldValue, string newValue, bool IsRequired)
        {
            return Task.CompletedTask;
        }
    }
}
