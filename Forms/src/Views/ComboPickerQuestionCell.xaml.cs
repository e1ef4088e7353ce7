/*
 * Shows the selected choice title as text in an entry, coloured by ValueTextColor. A transparent
 * BoxView covers the entry so that a tap runs ChoiceListCommand instead of starting text input.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Pelravel.CustomForms;

namespace Forms.Views
{
    public class ComboPickerQuestionCell : InspectionQuestionCell
    {

        public PelravelEntry EntryItem;

        public ComboPickerQuestionCell()
        {
            EntryItem = new PelravelEntry();

            EntryItem.SetBinding(Entry.TextColorProperty, "ValueTextColor");
            EntryItem.SetBinding(Entry.TextProperty, "SelectedChoiceTitle");

            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, "ChoiceListCommand");

            var entryTapTarget = new BoxView
            {
                Color = (Color)MobileApp.CurrentApp.Resources["ServiceProTransparent"]
            };

            entryTapTarget.GestureRecognizers.Add(tapGestureRecognizer);

            // The BoxView is added after the entry, so it is drawn on top and receives the taps.
            var layout = new AbsoluteLayout() {
                BackgroundColor = (Color)MobileApp.CurrentApp.Resources["ServiceProTransparent"],
                Children = { EntryItem, entryTapTarget }
            };

            // The bounds 0,0,1,1 with proportional size place the view at the origin and make it
            // span the full width and height of the layout; the same bounds on the entry make both
            // views match exactly.
            AbsoluteLayout.SetLayoutBounds(entryTapTarget, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(entryTapTarget, AbsoluteLayoutFlags.SizeProportional);

            AbsoluteLayout.SetLayoutBounds(EntryItem, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(EntryItem, AbsoluteLayoutFlags.SizeProportional);

            AddChild(layout);
        }
    }
}
