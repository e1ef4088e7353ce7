/*
 * Extends EntityListPage by adding a payment section beneath the list: labelled rows for subtotal,
 * tax, previous payment and total, with a payment button under them. Every value comes from data
 * binding on the page's binding context rather than being set in code. Subtotal, tax and previous
 * payment are currency-formatted, the total is shown as a ready-made string, and the button's text
 * and command are bound as well. A single bound flag shows or hides the whole section. The section
 * is placed into the inherited ContentLayout grid at column 0, row 4.
 */
using Common.Helpers;
using Pelravel.CustomForms;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Forms.Views
{
    public class SummaryPage : EntityListPage
    {
        private PelravelButton _paymentButton;
        private Label _subtotalLabel, _subtotalAmountLabel;
        private Label _taxLabel, _taxAmountLabel;
        private Label _totalLabel, _totalAmountLabel;
        private Label _previousPaidLabel, _previousPaidAmountLabel;
        private Grid _bottomGrid;

        public SummaryPage(ListViewCachingStrategy cachingStrategy) : base(cachingStrategy)
        {
            #region Text

            // Captions take the 2-star column and amounts take the 3-star column, so captions get
            // two fifths of the width. The four auto rows hold subtotal, tax, previous payment and
            // total. The fixed 50-unit fifth row holds the button.
            _bottomGrid = new Grid
            {
                Padding = 6,
                ColumnSpacing = 4,
                RowSpacing = 10,
                ColumnDefinitions = new ColumnDefinitionCollection
                {
                    new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) }
                },
                RowDefinitions = new RowDefinitionCollection
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = 50 }
                },
                Style = (Style)MobileApp.CurrentApp.Resources["GroupHeaderStyle"]
            };

            _paymentButton = new PelravelButton
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Style = (Style)MobileApp.CurrentApp.Resources["StandardButtonStyle"]
            };
            // No Clicked handler is attached, so a tap only runs whatever CollectPaymentCommand
            // the binding context supplies, and the caption also comes from the context.
            _paymentButton.SetBinding(Button.TextProperty, "PaymentButtonText");
            _paymentButton.SetBinding(Button.CommandProperty, "CollectPaymentCommand");

            _subtotalLabel = new Label
            {
                Text = $"{LLR.Instance.MobileEstSubtotalTitle}:",
                HorizontalTextAlignment = TextAlignment.End,
                Style = (Style)MobileApp.CurrentApp.Resources["GroupHeaderLabelStyle"]
            };

            _subtotalAmountLabel = new Label
            {
                HorizontalTextAlignment = TextAlignment.End,
                Style = (Style)MobileApp.CurrentApp.Resources["GroupHeaderLabelStyle"]
            };
            // "{0:C}" formats with the current culture's currency symbol and decimals. For
            // example, 12.5 shows as "$12.50" under en-US.
            _subtotalAmountLabel.SetBinding(Label.TextProperty, "Subtotal", stringFormat: "{0:C}");

            _taxLabel = new Label
            {
                Text = $"{LLR.Instance.MobileEstTaxTitle}:",
                HorizontalTextAlignment = TextAlignment.End,
                Style = (Style)MobileApp.CurrentApp.Resources["GroupHeaderLabelStyle"]
            };

            _taxAmountLabel = new Label
            {
                HorizontalTextAlignment = TextAlignment.End,
                Style = (Style)MobileApp.CurrentApp.Resources["GroupHeaderLabelStyle"]
            };
            _taxAmountLabel.SetBinding(Label.TextProperty, "TaxTotal", stringFormat: "{0:C}");

            _totalLabel = new Label
            {
                Text = $"{LLR.Instance.MobileEstTotalTitle}:",
                HorizontalTextAlignment = TextAlignment.End,
                Style = (Style)MobileApp.CurrentApp.Resources["GroupHeaderLabelStyle"]
            };

            _totalAmountLabel = new Label
            {
                HorizontalTextAlignment = TextAlignment.End,
                Style = (Style)MobileApp.CurrentApp.Resources["GroupHeaderLabelStyle"]
            };
            // Unlike the other amounts, no string format is applied here, so the bound value is
            // displayed exactly as the context provides it.
            _totalAmountLabel.SetBinding(Label.TextProperty, "TotalAmountString");

            _previousPaidLabel = new Label
            {
                Text = $"{LLR.Instance.MobilePreviousPaymentTitle}:",
                HorizontalTextAlignment = TextAlignment.End,
                Style = (Style)MobileApp.CurrentApp.Resources["GroupHeaderLabelStyle"]
            };

            _previousPaidAmountLabel = new Label
            {
                HorizontalTextAlignment = TextAlignment.End,
                Style = (Style)MobileApp.CurrentApp.Resources["GroupHeaderLabelStyle"]
            };
            // Wrapping the currency in parentheses marks the amount as a deduction. For example,
            // 25 shows as "($25.00)" under en-US.
            _previousPaidAmountLabel.SetBinding(Label.TextProperty, "PreviousPaymentAmount", stringFormat: "({0:C})");
            #endregion

            #region Bind Logic
            // Visibility is bound on the grid itself, so hiding the section also hides the payment
            // button and every total.
            _bottomGrid.SetBinding(IsVisibleProperty, "ShouldDisplayPaymentSection");
            #endregion

            #region Logic

            _bottomGrid.Children.Add(_subtotalLabel, 0, 0);
            _bottomGrid.Children.Add(_subtotalAmountLabel, 1, 0);
            _bottomGrid.Children.Add(_taxLabel, 0, 1);
            _bottomGrid.Children.Add(_taxAmountLabel, 1, 1);
            // Previous payment sits in row 2 and total in row 3, so the total reads last, below
            // the amount already paid.
            _bottomGrid.Children.Add(_previousPaidLabel, 0, 2);
            _bottomGrid.Children.Add(_previousPaidAmountLabel, 1, 2);
            _bottomGrid.Children.Add(_totalLabel, 0, 3);
            _bottomGrid.Children.Add(_totalAmountLabel, 1, 3);
            // Uses the left, right, top, bottom overload. The button spans columns 0 up to 2,
            // meaning both columns, and occupies only row 4, the fixed-height row.
            _bottomGrid.Children.Add(_paymentButton, 0, 2, 4, 5);

            // This overload takes column first, so the section lands in column 0, row 4 of the
            // inherited layout.
            ContentLayout.Children.Add(_bottomGrid, 0, 4);

            #endregion
        }
    }
}
