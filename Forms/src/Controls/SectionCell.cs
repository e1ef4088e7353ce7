/*
 * A collapsible section header without the primary and secondary buttons. It shows a bound
 * Subtitle and collapses through the binding context's IsCollapsed value and CollapseCommand.
 */
using Xamarin.Forms;

using Pelravel.CustomForms;


using ViewModels;

namespace Forms.Controls
{
    public class SectionCell : CollapsibleHeaderCell
    {
        public SectionCell()
        {
            // Meant to be the section (e.g., "Questions") with a subtitle (e.g., "1 of 12 answered").
            _gridLayout.Children.Remove(_primaryButton);
            _gridLayout.Children.Remove(_secondaryButton);
            _extraText.SetBinding(Label.TextProperty, "Subtitle");
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // Only an ISectionViewModel context gets the SecondaryTextColor resource. For any
            // other context, the title keeps the color it already had.
            if(!(BindingContext is ISectionViewModel))
            {
                return;
            }

            DisplayName.TextColor = (Color)MobileApp.CurrentApp.Resources["SecondaryTextColor"];
        }

        protected override void ImplementedCollapsibleTapGestures()
        {
            // Collapsed follows IsCollapsed. A tap on the cell's View runs CollapseCommand with
            // that View as the parameter, so the view model decides the collapse state.
            this.SetBinding(CollapsedProperty, "IsCollapsed");
            SectionTap = new TapGestureRecognizer() { CommandParameter = View };
            View.GestureRecognizers.Add(SectionTap);
            SectionTap.SetBinding(TapGestureRecognizer.CommandProperty, "CollapseCommand");
        }
    }
}
