/*
 * Value handler for the serial cell; it is built with the database helper, but HandleChange
 * finishes at once without acting on the change.
 */
using System.Threading.Tasks;
using ViewModels;

namespace Forms.ViewModels
{
    public class SerialNumberValueHandler : ValueHandler<string>
    {
        public SerialNumberValueHandler() : base(Forms.Helpers.DatabaseHelper.Instance)
        {
        }

        public override Task HandleChange<TInfo>(TInfo propertyInfo, string oldValue, string newValue, bool IsRequired)
        {
            return Task.CompletedTask;
        }
    }
}
