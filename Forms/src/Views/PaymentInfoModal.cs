/*
 * Builds a modal page that shows a payment status heading, then each detail string in its own
 * read-only row, then a Done button, all stacked in a single-column grid. The grid starts with one
 * auto-height row for the status, gains one row per detail inside the loop, and gains one more for
 * the button. So the button's row index is always the detail count plus one. Tapping Done
 * dismisses this modal, and also the next one on the stack when the constructor was told to.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Pelravel.CustomForms;

namespace Forms.Views
{
    internal class PaymentInfoModal : PelravelContentPage
    {
        public string _paymentStatus;
        public List<string> _responseDetails;
        /// <summary>
        /// Set once in the constructor and read only by DoneButtonClicked to decide whether a
        /// second modal is popped.
        /// </summary>
        private bool _shouldPopToSummary;
        public PaymentInfoModal(string paymentStatus, List<string> paymentAndResponseDetails, bool shouldPopToSummary = false)
        {
            _paymentStatus = paymentStatus;
            _responseDetails = paymentAndResponseDetails;
            _shouldPopToSummary = shouldPopToSummary;
            var mainDetailsLayout = new Grid()
            {
                BackgroundColor = (Color)MobileApp.CurrentApp.Resources["ServiceProDarkGray"],
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Margin = 5,
                RowSpacing = 5,
                ColumnDefinitions = new ColumnDefinitionCollection
                {
                    new ColumnDefinition { Width = GridLength.Star }
                },
                RowDefinitions = new RowDefinitionCollection
                {
                    new RowDefinition {Height = GridLength.Auto }
                }
            };
            var paymentStatusLabel = new Label
            {
                Text = paymentStatus ?? "",
                FontSize = 24,
                TextColor = (Color)MobileApp.CurrentApp.Resources["DefaultTextColor"],
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Start,
                Margin = new Thickness(0, 0, 0, 10)
            };
            mainDetailsLayout.Children.Add(paymentStatusLabel, 0, 0);
            // Row 0 holds the status label, so detail i goes in row i + 1. For example, two
            // details land in rows 1 and 2. A null detail string shows as empty text, while a null
            // list throws here on Count.
            for(var responseDetailIndex = 0; responseDetailIndex < paymentAndResponseDetails.Count; responseDetailIndex++)
            {
                mainDetailsLayout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                // The Entry is read-only, so the detail text cannot be edited in the modal.
                var entry = new Entry
                {
                    Text = paymentAndResponseDetails.ElementAt(responseDetailIndex) ?? "",
                    FontSize = 18,
                    TextColor = (Color)MobileApp.CurrentApp.Resources["DefaultTextColor"],
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Start,
                    IsReadOnly = true
                };
                mainDetailsLayout.Children.Add(entry, 0, responseDetailIndex + 1);
            }
            // This is the row for the Done button. With two details, the grid ends with four rows
            // and the button sits in row 3.
            mainDetailsLayout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto});
            var doneButton = new Button
            {
                Text = "Done",
                FontSize = 18,
                BackgroundColor = (Color)MobileApp.CurrentApp.Resources["ServiceProDimGray"],
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BorderWidth = 1,
                BorderColor = (Color)MobileApp.CurrentApp.Resources["ServiceProBlack"]
            };
            doneButton.Clicked += DoneButtonClicked;
            mainDetailsLayout.Children.Add(doneButton, 0, paymentAndResponseDetails.Count + 1);
            Content = mainDetailsLayout;
        }
        /// <summary>
        /// Each PopModalAsync is awaited before the flag is checked, so the second pop runs only
        /// after the first has finished and removes the modal that was beneath this one.
        /// </summary>
        private async void DoneButtonClicked(object sender, EventArgs eventArgs)
        {
            await FormsNavigator.Instance.PopModalAsync();
            // When true, one tap closes two modal pages in a row rather than one.
            if(_shouldPopToSummary)
            {
                await FormsNavigator.Instance.PopModalAsync();
            }
        }
    }
}
