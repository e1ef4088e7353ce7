using System.Threading.Tasks;
using ViewModels;
using ViewModels.Infos;

namespace Forms.ViewModels
{
    /// <summary>
    /// View model for a display cell that displays a string for an entity.
    /// The displayed string is updateable.
    /// </summary>
    public class EntityUpdateableStringDisplayCellViewModel : EntityStringDisplayCellViewModel
    {
        /// <summary>
        /// String display cell whose value can change after creation. Each update raises property
        /// changed so the view refreshes.
        /// </summary>
        public EntityUpdateableStringDisplayCellViewModel(string val, IValueHandler<string> valueHandler
              , IPropertyCellInfo<string> info) : base(val, valueHandler, info)
        {
			ShouldFirePropertyChangedOnUpdate = true;
		}

        /// <summary>
        /// Wrapper method for setting a value so descendant classes don't need to override base relaying methods.
        /// Setter for the value.
        /// </summary>
        /// <param name="value">The value.</param>
        protected override void SetValue(string value)
            => _value = value;

        /// <summary>
        /// Operations performed when the value is change asynchronously
        /// </summary>
        /// <param name="newValue">The new value.</param>
        /// <returns></returns>
        protected override Task OnValueChangedAsync(string newValue)
        {
            // Doing nothing here keeps a new value from being passed to the value handler's change
            // handling.
            return Task.CompletedTask;
        }
    }
}
