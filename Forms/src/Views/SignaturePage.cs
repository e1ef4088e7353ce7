/*
 * Builds a scrolling page with a title, an attachment image, full-name and email entry fields and
 * a Done button, all bound by name to the binding context. Each control is created inside the
 * layout initializer and stored in a field at the same time, so bindings can be set on those
 * fields once the tree exists.
 */
using Common.Helpers;
using Forms.Helpers;
using Forms.ViewModels;
using Pelravel.CustomForms;
using Xamarin.Forms;

namespace Forms.Views
{
    public class SignaturePage : BasePage
    {
        protected ScrollView ScrollViewer;
        protected StackLayout ContentLayout;
        protected Image AttachmentImage;
        protected Button DoneButton;
        protected Label TitleLabel;
        protected Label EmailLabel;
        protected Label FullNameLabel;
        protected PelravelEntry EmailEntry;
        protected PelravelEntry FullNameEntry;

		public SignaturePage()
        {
            ScrollViewer = new ScrollView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Content = new StackLayout
                {
                    Padding = new Thickness(30, DeviceHelper.OnPlatform(50, 30, 30), 30, 30),
                    Spacing = 10,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Children = {
                        (TitleLabel = new Label
                        {
                            VerticalOptions = LayoutOptions.Start,
                            FontSize = 16
                        }),
                        (AttachmentImage = new Image
                        {
                            VerticalOptions = LayoutOptions.CenterAndExpand,
                            HorizontalOptions = LayoutOptions.CenterAndExpand,
                        }),
                        (FullNameLabel = new Label
                        {
                            VerticalOptions = LayoutOptions.Center,
                            FontSize = 14,
                            Text = LLR.Instance.FullName
                        }),
                        (FullNameEntry = new PelravelEntry
                        {
                            Keyboard = Keyboard.Text,
                            VerticalOptions = LayoutOptions.FillAndExpand
                        }),
                         (EmailLabel = new Label
                         {
                             VerticalOptions = LayoutOptions.Center,
                             FontSize = 14,
                             Text = LLR.Instance.Email
                         }),
                        (EmailEntry = new PelravelEntry
                        {
                            Keyboard = Keyboard.Text,
                            VerticalOptions = LayoutOptions.FillAndExpand
                        }),
                        (DoneButton = new Button
                        {
                            VerticalOptions = LayoutOptions.End,
                            HorizontalOptions = LayoutOptions.End,
                            Text = LLR.Instance.Done,
                            TextColor = (Color)MobileApp.CurrentApp.Resources["ServiceProBlue"]
                        })
                    }
                }
            };
            Content = ScrollViewer;
            // These bindings use the fields, which hold controls only after the initializer above
            // has run.
            TitleLabel.SetBinding(Label.TextProperty, "Title");
            AttachmentImage.SetBinding(Image.SourceProperty, "ImageSource");
            // Done has no click handler of its own; pressing it runs DismissAttachmentCommand from
            // the binding context.
            DoneButton.SetBinding(Button.CommandProperty, "DismissAttachmentCommand");
            // Entry.Text binds two-way by default, so the typed name and email are written back to
            // the view model.
            FullNameEntry.SetBinding(Entry.TextProperty, "FullName");
            EmailEntry.SetBinding(Entry.TextProperty, "Email");
        }
    }
}
