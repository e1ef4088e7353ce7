/*
 * A read-only cell that shows its bound "DisplayValue" as an underlined link in the app's blue and
 * runs "ClickedCommand" when the link is tapped. The title label is bound to "Title". When the
 * view model arrives, its Info is locked against changes to Required and Editable. The cell leaves
 * EditHelper editing if the entity type or property name is blank.
 */
using Forms.Controls;
using Forms.ViewModels;

using Xamarin.Forms;
using Forms.Helpers;

namespace Forms.Views
{
    public class EntityUrlCell : CustomCellBase
    {
        protected Label DisplayStringLabel;

        
        public EntityUrlCell()
        {
            FormattedString link = new FormattedString();

            // Only this span carries the link style and the tap, so the link sits inside a label
            // as formatted text.
            Span linkSpan = new Span
            {
                ForegroundColor = (Color)MobileApp.CurrentApp.Resources["ServiceProBlue"],
                TextDecorations = TextDecorations.Underline
            };
            linkSpan.SetBinding(Span.TextProperty, "DisplayValue");

            TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
            // The gesture is bound by name and resolves against the cell's binding context, so
            // each cell runs its own view model's command.
            tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, "ClickedCommand");
            linkSpan.GestureRecognizers.Add(tapGestureRecognizer);

            link.Spans.Add(linkSpan);

            DisplayStringLabel = new Label { FormattedText = link };

            
            
            DisplayName.SetBinding(Label.TextProperty, "Title");

            AddChild(DisplayStringLabel);
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            if (!(BindingContext is EntityUrlCellViewModel bindingContext))
            {
                return;
            }

            // A link cannot be edited, so these field options stay fixed.
            bindingContext.Info.AllowRequiredToChange = false;
            bindingContext.Info.AllowEditableToChange = false;

            // Without an entity type and property name there is no field behind the cell to edit.
            if (string.IsNullOrWhiteSpace(bindingContext?.EntityType) || string.IsNullOrWhiteSpace(bindingContext?.PropertyName))
            {
                EditHelper.Instance.UnregisterEditing(this);
            }
        }
    }
}
