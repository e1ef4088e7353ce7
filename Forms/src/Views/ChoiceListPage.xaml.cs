/*
 * Builds a page that lists the choices of a question. A bold title label wraps or truncates
 * according to WordWrap and runs LabelCommand when tapped. Below it a list shows ChoiceListName as
 * its header and renders each item of QuestionChoices as a ChoiceCell. The selected row is kept in
 * sync with SelectedChoice in both directions. While the navigator reports a modal presentation,
 * the inherited ButtonLayout is appended under the list.
 */
using Pelravel.CustomForms.Converters;
using Autofac;
using Common.Helpers;
using Pelravel.CustomForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Connectivity;
using Forms.Helpers;
using Forms.Controls;

namespace Forms.Views
{
    public class ChoiceListPage : BasePage
    {

        /// <summary>
        /// It is static, so one converter instance serves every page.
        /// </summary>
        private static BoolToLineBreakModeConverter _converter = new BoolToLineBreakModeConverter();
        /// <summary>
        /// The field captures the recognizer created inside the label initializer so that its
        /// command can be bound afterwards.
        /// </summary>
        private TapGestureRecognizer labelTap;

        public ChoiceListPage() 
        {

            Label filterLabel = new Label
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                FontSize = 17,
                FontAttributes = FontAttributes.Bold, 
                GestureRecognizers = { (labelTap = new TapGestureRecognizer()) }
            };

            // The boolean WordWrap goes through the converter because the LineBreakMode property
            // takes a mode, not a bool.
            filterLabel.SetBinding(Label.LineBreakModeProperty, "WordWrap", converter: _converter);
            filterLabel.SetBinding(Label.TextProperty, "Title");
            labelTap.SetBinding(TapGestureRecognizer.CommandProperty, "LabelCommand");

            StackLayout filterLayout = new StackLayout
            {
                Padding = 10,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Children = { filterLabel }
            };

            Label choiceListLabel = new Label
            {
                Margin = new Thickness(10, 0, 0, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                FontSize = 15
            };

            choiceListLabel.SetBinding(Label.TextProperty, "ChoiceListName");

            StackLayout listHeaderLayout = new StackLayout()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Children = { choiceListLabel }
            };

            // RetainElement keeps a cell for each item instead of recycling cells, and uneven rows
            // let each ChoiceCell size itself to its wrapped text.
            PelravelListView mainList = new PelravelListView(ListViewCachingStrategy.RetainElement)
            {
                Header = listHeaderLayout,
                HasUnevenRows = true,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = (Color)MobileApp.CurrentApp.Resources["ServiceProTransparent"]
            };

            // With TwoWay, tapping a row writes the item back to SelectedChoice, and setting
            // SelectedChoice in the binding context highlights the matching row.
            mainList.SetBinding(ListView.SelectedItemProperty, "SelectedChoice", BindingMode.TwoWay);
            mainList.SetBinding(ItemsView<Xamarin.Forms.Cell>.ItemsSourceProperty, "QuestionChoices");
            // A fresh ChoiceCell is created for each item, and its bindings resolve against that
            // item.
            mainList.ItemTemplate = new DataTemplate(typeof(ChoiceCell));

            StackLayout FullPageLayout = new StackLayout()
            {
                Spacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Children = { filterLayout, mainList }
            };

            // ButtonLayout is added only for modal presentation, so a pushed page shows just the
            // title and the list.
            if (FormsNavigator.Instance.ShowingModal)
            {
                FullPageLayout.Children.Add(ButtonLayout);
            }

            Content = FullPageLayout;
        }
    }
}
