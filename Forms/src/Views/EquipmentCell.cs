/*
 * Gives an equipment list cell a repair-item promotion menu entry when the setting allows it,
 * bound to the view model's promote command and the entity id.
 */
using Common.Extensions;
using Common.Helpers;
using Forms.ViewModels;
using Microsoft.AppCenter.Crashes;
using Xamarin.Forms;

namespace Forms.Views
{
	public class EquipmentCell : EntityCell
	{
        protected new EquipmentCellViewModel BindingContext 
		{
			get => base.BindingContext as EquipmentCellViewModel;
			set =>  base.BindingContext = value;
		} 
			
		protected override void OnBindingContextChanged()
		{
			base.OnBindingContextChanged();
			
			if (!SettingsAbstraction.Instance.MobileAllowEquipmentRepairItemTransition)
				return;

			MenuItem promote = GetPromoteContextAction(BindingContext);
			if (promote != null)
				AddContextAction(promote);

			// Clearing after the add also drops the promote item and any action already present,
			// so a cell with missing data shows no menu; when the setting is off this check is
			// never reached.
			if (BindingContext?.IsDataMissing ?? false)
				ContextActions?.Clear();
		}
		
		MenuItem GetPromoteContextAction(EquipmentCellViewModel context)
		{
			if (context == null)
				return null;
				
			return new MenuItem
			       {
				       Command = context.PromoteCommand,
				       CommandParameter = context.EntityId,
				       Text = LLR.Instance.MakeRepairItem
			       };
		}
	}
}
