/*
 * Displays one customer contact as a list cell with name, customer, site and phone text, plus call
 * and email buttons. The constructor sets the fixed image and icon glyphs once.
 * OnBindingContextChanged fills the text and picks each button's command from the bound view model
 * each time the binding context changes.
 */
using Common.Helpers;
using Forms.Controls;
using Forms.Helpers;
using Forms.ViewModels;
using Xamarin.Forms;

namespace Forms.Views
{
    public partial class ContactCell : CustomViewCell
    {
        public ContactCell()
        {
            InitializeComponent();

            CellImage.Source = ImagesHelper.Instance.ContactMenu;
            CallButton.ImageSource = new FAFontImageSource()
            {
                Glyph = FontIconHelper.Instance.Phone
            };
            EmailButton.ImageSource = new FAFontImageSource()
            {
                Glyph = FontIconHelper.Instance.Email
            };
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // Any binding context that is not a CustomerContactCellViewModel, including null,
            // leaves the cell's current contents unchanged.
            if (!(BindingContext is CustomerContactCellViewModel viewModel))
            {
                return;
            }

            NameLabel.Text = viewModel.Title;
            CustomerLabel.Text = viewModel.Subtitle;
            SiteLabel.Text = viewModel.LineThree;
            PhoneNumber.Text = viewModel.PhoneText;

            // A null, empty or whitespace-only phone number such as "  " routes the call button to
            // NoContactCommand and greys it with a transparent border.
            if (string.IsNullOrWhiteSpace(viewModel.PhoneText))
            {
                CallButton.Command = viewModel.NoContactCommand;
                CallButton.ImageColor = (Color)MobileApp.CurrentApp.Resources["ServiceProDarkGray"];
                CallButton.TextColor = (Color)MobileApp.CurrentApp.Resources["ServiceProDarkGray"];
                CallButton.BorderColor = (Color)MobileApp.CurrentApp.Resources["ServiceProTransparent"];
            }
            else
            {
                CallButton.Command = viewModel.PhoneCommand;
            }

            // The label comes from EmailLabelText, while the check below uses EmailText to choose
            // the command.
            EmailButton.Text = viewModel.EmailLabelText;

            if (string.IsNullOrWhiteSpace(viewModel.EmailText))
            {
                EmailButton.Command = viewModel.NoContactCommand;
                EmailButton.ImageColor = (Color)MobileApp.CurrentApp.Resources["ServiceProDarkGray"];
                EmailButton.TextColor = (Color)MobileApp.CurrentApp.Resources["ServiceProDarkGray"];
                EmailButton.BorderColor = (Color)MobileApp.CurrentApp.Resources["ServiceProTransparent"];
            }
            else
            {
                EmailButton.Command = viewModel.EmailCommand;
            }

            // On UWP the image and both buttons get a 50 by 50 size request; other platforms are
            // not resized here.
            if (Device.RuntimePlatform == "UWP")
            {
                CellImage.WidthRequest = 50;
                CellImage.HeightRequest = 50;
                CallButton.WidthRequest = 50;
                CallButton.HeightRequest = 50;
                EmailButton.WidthRequest = 50;
                EmailButton.HeightRequest = 50;
            }
        }
    }
}
