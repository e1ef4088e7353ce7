/*
 * Builds an about screen whose text all comes from bindings on the page's BindingContext, with the
 * email label's taps routed to the bound EmailCommand. A six-row, two-column grid puts an image
 * across both columns in row 0, the email in row 3, the version caption and value side by side in
 * row 4, and the company text in row 5. The grid sits inside a ScrollView so it can scroll when it
 * does not fit. The back button is reported as handled.
 */
using Common.Helpers;
using Xamarin.Forms;

namespace Forms.Views
{
    public class AboutPage : BasePage
    {
        protected ToolbarItem SettingsItem;
        /// <summary>
        /// Assigned in the constructor when it is attached to the email label, so it is null until
        /// construction finishes.
        /// </summary>
        protected TapGestureRecognizer EmailLabelTapGestureRecognizer;
		
        public AboutPage(ListViewCachingStrategy cachingStrategy)
        {
            this.SetBinding(Page.TitleProperty, "Title");

            var grid = new Grid()
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = 0,
                RowDefinitions = new RowDefinitionCollection(),
                ColumnDefinitions = new ColumnDefinitionCollection()
            };

            // All six rows are Auto and size to their content. Rows 1 and 2 get no child, so only
            // grid spacing separates the image from the email.
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            // Two equal star columns. The version caption is placed with EndAndExpand in the left
            // column and its value with StartAndExpand in the right, so the pair meets at the
            // middle.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var image = new Image
            {
                Source = ImagesHelper.Instance.About,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
            };

            var versionLabelLabel = new Label();
            versionLabelLabel.SetBinding(Label.TextProperty, "VersionLabel");
            versionLabelLabel.HorizontalOptions = LayoutOptions.EndAndExpand;

            var versionTextLabel = new Label();
            versionTextLabel.SetBinding(Label.TextProperty, "VersionText");
            versionTextLabel.HorizontalOptions = LayoutOptions.StartAndExpand;

            var emailLabel = new Label { LineBreakMode = LineBreakMode.NoWrap, HorizontalOptions = LayoutOptions.FillAndExpand, HorizontalTextAlignment = TextAlignment.Center };
            emailLabel.GestureRecognizers.Add(EmailLabelTapGestureRecognizer = new TapGestureRecognizer());

            var companyTextLabel = new Label { LineBreakMode = LineBreakMode.NoWrap, HorizontalOptions = LayoutOptions.FillAndExpand, HorizontalTextAlignment = TextAlignment.Center };

            // The arguments are left, right, top, bottom with exclusive ends. For example, 0, 2,
            // 0, 1 spans columns 0 and 1 of row 0 only.
            grid.Children.Add(image, 0, 2, 0, 1);
            grid.Children.Add(emailLabel, 0, 2, 3, 4);
            grid.Children.Add(versionLabelLabel, 0, 1, 4, 5);
            grid.Children.Add(versionTextLabel, 1, 2, 4, 5);
            grid.Children.Add(companyTextLabel, 0, 2, 5, 6);

            EmailLabelTapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, "EmailCommand");

            emailLabel.SetBinding(Label.TextProperty, "EmailText");
            companyTextLabel.SetBinding(Label.TextProperty, "CompanyText");

            Content = new ScrollView
            {
                Content = grid,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
        }

        /// <summary>
        /// Calls the base handler but ignores its result and returns true. That marks the back
        /// press as handled, so the page is not popped by it.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            base.OnBackButtonPressed();
            return true;
        }
    }
}
