/*
 * Builds a confirmation screen for an appointment status change on top of EntityListPage, reusing
 * the inherited ContentLayout grid, ButtonLayout and CancelButton. A colored bar in grid row 4
 * shows the old status, a right-arrow icon and the new status, bound to OldStatusValue and
 * NewStatusValue. Row 5 holds the cancel and confirm buttons, bound to CancelCommand and
 * ConfirmCommand. The cancel button's enabled state passes IsLoading through
 * BoolInversionConverter. Once the binding context is an AppointmentWrapUpViewModel, the confirm
 * button's enabled state follows its CanConfirm property.
 */
using Common.Helpers;
using Forms.Controls;
using Forms.Helpers;
using Forms.ViewModels;

using Microsoft.AppCenter.Crashes;

using Pelravel.CustomForms;


using Xamarin.Forms;


namespace Forms.Views
{
    public class AppointmentWrapUpPage : EntityListPage
    {
        private StackLayout StatusLabelLayout;
        private Label OldStatusLabel;
        private FALabel StatusChangeIconLabel;
        private Label NewStatusLabel;
        private PelravelButton ConfirmButton;

        public AppointmentWrapUpPage(ListViewCachingStrategy cachingStrategy)
            : base(cachingStrategy)
        {
            // Only the FontFamily of this large bold system font is used; the status labels fix
            // their size at 16 themselves.
            var fontSize = Font.SystemFontOfSize(NamedSize.Large, FontAttributes.Bold);
            this.ContentLayout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            this.StatusLabelLayout = new StackLayout
            {
                HeightRequest = 60,
                BackgroundColor = (Color)MobileApp.CurrentApp.Resources["DefaultBarBackgroundColor"],
                Padding = new Thickness(10, 0, DeviceHelper.OnPlatform(0, 10, 5), 0),
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                StyleId = "StatusLabelLayout"
            };
            // The old label expands to the left with right-aligned text and the new label expands
            // to the right with left-aligned text, so both hug the arrow in the middle of the bar.
            this.OldStatusLabel = new Label
            {
                FontSize = 16,
                FontFamily = fontSize.FontFamily,
                FontAttributes = FontAttributes.Bold,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                HorizontalTextAlignment = TextAlignment.End,
                TextColor = (Color)MobileApp.CurrentApp.Resources["SecondaryTextColor"],
            };
            StatusChangeIconLabel = new FALabel()
            {
                FontSize = 16,
                FontAttributes = FontAttributes.Bold,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = (Color)MobileApp.CurrentApp.Resources["SecondaryTextColor"],
                Text = FontIconHelper.Instance.ArrowRight
            };
            this.NewStatusLabel = new Label
            {
                FontSize = 16,
                FontFamily = fontSize.FontFamily,
                FontAttributes = FontAttributes.Bold,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                TextColor = (Color)MobileApp.CurrentApp.Resources["SecondaryTextColor"],
            };

            this.StatusLabelLayout.Children.Add(this.OldStatusLabel);
            this.StatusLabelLayout.Children.Add(this.StatusChangeIconLabel);
            this.StatusLabelLayout.Children.Add(this.NewStatusLabel);

            // The arguments are column 0 and row 4 of the inherited grid.
            this.ContentLayout.Children.Add(this.StatusLabelLayout, 0, 4);

            this.OldStatusLabel.SetBinding(Label.TextProperty, "OldStatusValue");
            this.NewStatusLabel.SetBinding(Label.TextProperty, "NewStatusValue");

            this.ConfirmButton = new PelravelButton
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Text = LLR.Instance.MobileChangeStatus,
                FontSize = GetDefaultNamedSizeForButton(),
                Style = (Style)MobileApp.CurrentApp.Resources["InnerButtonLayoutStyle"]
            };

            // IsEnabled is not bound straight to IsLoading; the value goes through
            // BoolInversionConverter first.
            this.CancelButton.SetBinding(Button.IsEnabledProperty, "IsLoading", converter: new BoolInversionConverter());
            this.CancelButton.SetBinding(Button.CommandProperty, "CancelCommand");
            this.ConfirmButton.SetBinding(Button.CommandProperty, "ConfirmCommand");

            // Cancel is added before confirm, so it comes first in ButtonLayout.
            this.ButtonLayout.Children.Add(this.CancelButton);

            this.ButtonLayout.Children.Add(this.ConfirmButton);

            this.ContentLayout.Children.Add(this.ButtonLayout, 0, 5);
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // The "as" cast yields null for a null context or any other type. In that case the
            // confirm button keeps its current enabled state and gets no CanConfirm binding.
            var vm = this.BindingContext as AppointmentWrapUpViewModel;

            if (vm != null)
            {
                // Copies CanConfirm right away, then binds to it so later change notifications
                // update IsEnabled. The binding resolves against the button's inherited
                // BindingContext, which is this view model.
                this.ConfirmButton.IsEnabled = vm.CanConfirm;
                this.ConfirmButton.SetBinding(Button.IsEnabledProperty, "CanConfirm");
            }
        }
    }
}
