/*
 * Shows a multi-select question's chosen titles in a text entry and opens the choice list when the
 * cell is tapped. A transparent BoxView laid over the entry catches the tap and runs the view
 * model's ChoiceListCommand.
 */
using ViewModels;
using Forms.ViewModels;
using Xamarin.Forms;
using Pelravel.CustomForms;
using Forms.Views;

namespace Forms.Views
{
    public class MultiSelectQuestionCell : InspectionQuestionCell
    {
        public PelravelEntry EntryItem;


        public MultiSelectQuestionCell()
        {
            EntryItem = new PelravelEntry();

            EntryItem.SetBinding(Entry.TextColorProperty, "ValueTextColor");
            EntryItem.SetBinding(Entry.TextProperty, nameof(MultiSelectQuestionViewModel.SelectedChoiceTitles));

            var tap = new TapGestureRecognizer();
            tap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(MultiSelectQuestionViewModel.ChoiceListCommand));
            var gestBoxview = new BoxView
            {
                Color = (Color)MobileApp.CurrentApp.Resources["ServiceProTransparent"],


            };
            gestBoxview.GestureRecognizers.Add(tap);
            // The BoxView is added after the entry, so it is drawn on top and receives taps aimed
            // at the entry.
            var absolutelayout = new AbsoluteLayout
            {
                BackgroundColor = (Color)MobileApp.CurrentApp.Resources["ServiceProTransparent"],


                Children = {
                    EntryItem,
                    gestBoxview
                }
            };
            // Rectangle(0,0,1,1) with SizeProportional places both views at the origin and sizes
            // them to the whole layout; a 300-wide layout gives each a 300-wide box.
            AbsoluteLayout.SetLayoutBounds(gestBoxview, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(gestBoxview, AbsoluteLayoutFlags.SizeProportional);
            AbsoluteLayout.SetLayoutBounds(EntryItem, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(EntryItem, AbsoluteLayoutFlags.SizeProportional);
            AddChild(absolutelayout);
        }
    }
}
