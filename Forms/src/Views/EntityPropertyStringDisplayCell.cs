/*
 * A read-only cell that shows a bound title and a string value whose font size comes from
 * "TextSize". When it gets its view model, the cell locks the Required and Editable options of the
 * view model's Info. When the entity type or property name is blank, it also takes itself out of
 * EditHelper's editing.
 */
using Forms.Controls;
using Forms.Helpers;
using ViewModels;
using Xamarin.Forms;

namespace Forms.Views
{
    public class EntityPropertyStringDisplayCell : CustomCellBase
    {
        protected Label DisplayStringLabel;

        protected override bool AllowFieldVisibilityEditing => true;

        
        public EntityPropertyStringDisplayCell()
        {
            DisplayStringLabel = new Label();

            DisplayName.SetBinding(Label.TextProperty, "Title");
            DisplayStringLabel.SetBinding(Label.FontSizeProperty, "TextSize");
            DisplayStringLabel.SetBinding(Label.TextProperty, "Value");


            AddChild(DisplayStringLabel);
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            if (!(BindingContext is EntityStringDisplayCellViewModel bindingContext))
            {
                return;
            }

            // The displayed text cannot be edited, so its field options may not be switched to
            // required or editable.
            bindingContext.Info.AllowRequiredToChange = false;
            bindingContext.Info.AllowEditableToChange = false;

            // Without both an entity type and a property name there is no field to edit, so the
            // cell leaves editing.
            if (string.IsNullOrWhiteSpace(bindingContext?.EntityType) || string.IsNullOrWhiteSpace(bindingContext?.PropertyName))
            {
                EditHelper.Instance.UnregisterEditing(this);
            }           
        }        
    }
}
