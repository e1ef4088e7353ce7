/*
 * Value handler with no logic of its own: HandleChange awaits the base entity handler's
 * HandleChange with the same four arguments.
 */
using System;
using System.Threading.Tasks;
using ViewModels;
using ViewModels.Infos;

namespace Forms.ViewModels
{
	public class OptionsSettingsValueHandler<T> : EntityValueHandler<T>
	{
		public OptionsSettingsValueHandler()
		{
		}

		public override async Task HandleChange<TInfo>(TInfo propertyInfo, T oldValue, T newValue, bool IsRequired)
		{
			await base.HandleChange(propertyInfo, oldValue, newValue, IsRequired);
		}
	}
}
