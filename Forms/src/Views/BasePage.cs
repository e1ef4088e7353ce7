/*
 * Base page that lazily builds a bottom button bar and a cancel icon button. It adds the cancel
 * button to the bar only when the navigator is showing a modal. It forwards appearing,
 * disappearing and back-button events to a binding context that implements IPage. An app-wide
 * picker flag skips those forwarded lifecycle calls, so a trip to a picker screen and back is not
 * reported as the page leaving and reappearing.
 */
using System;
using Forms.Controls;
using Forms.Helpers;
using Pelravel.CustomForms;
using Pelravel.MobileServices.Abstractions;
using Xamarin.Forms;

namespace Forms.Views
{
    public abstract class BasePage : PelravelContentPage
    {
        /// <summary>
        /// The bar is created on first access of ButtonLayout and reads its background color from
        /// app resources at that moment, not at construction.
        /// </summary>
        private Lazy<StackLayout> _buttonLayout;

        private Lazy<FAPelravelButton> _cancelButton;

        protected StackLayout ButtonLayout => _buttonLayout.Value;

        protected FAPelravelButton CancelButton => _cancelButton.Value;

        protected BasePage()
        {
            _buttonLayout = new Lazy<StackLayout>(() => new StackLayout
            {
                BackgroundColor = (Color) MobileApp.CurrentApp.Resources["DefaultBarBackgroundColor"],
                Padding = 5,
                Spacing = 10,
                Orientation = StackOrientation.Horizontal,
                StyleId = "ButtonLayout"
            });
            _cancelButton = new Lazy<FAPelravelButton>(() => new FAPelravelButton
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Text = FontIconHelper.Instance.Cancel,
                TextColor = (Color) MobileApp.CurrentApp.Resources["ServiceProRed"],
                FontSize = GetDefaultNamedSize<FAPelravelButton>(NamedSize.Large, NamedSize.Large, NamedSize.Small),
                Style = (Style) MobileApp.CurrentApp.Resources["InnerButtonLayoutStyle"]
            });
            // A null navigator counts as not modal. The bar itself is never placed on the page
            // here, so a derived page has to add ButtonLayout to its own layout, as
            // NewCustomerPage does.
            if (FormsNavigator.Instance?.ShowingModal ?? false)
            {
                CancelButton.SetBinding(Button.CommandProperty, "CancelCommand");
                ButtonLayout.Children.Add(CancelButton);
            }
        }

        protected override bool OnBackButtonPressed()
        {
            if (FormsNavigator.Instance?.ShowingModal ?? false)
            {
                // Returning true consumes the back press: inside a modal, hardware back does
                // nothing and the view model is not notified.
                return true;
            }
            (BindingContext as Pelravel.MobileServices.Abstractions.IPage)?.OnBackButtonPressed(this, EventArgs.Empty);
            return base.OnBackButtonPressed();
        }

        protected override void OnAppearing()
        {
            // The flag is cleared and both the base call and the notification are skipped. One
            // return from a picker therefore swallows exactly one appearing event.
            if (MobileApp.CurrentApp.IsPickerScreenShowing)
            {
                MobileApp.CurrentApp.IsPickerScreenShowing = false;
                return;
            }
            base.OnAppearing();
            (BindingContext as Pelravel.MobileServices.Abstractions.IPage)?.OnViewAppearing(this, EventArgs.Empty);
        }

        protected override void OnDisappearing()
        {
            // The flag stays set here so the matching OnAppearing can see and clear it. The
            // notification runs before base.OnDisappearing, which is the reverse of the order in
            // OnAppearing.
            if (MobileApp.CurrentApp.IsPickerScreenShowing)
            {
                return;
            }
            (BindingContext as Pelravel.MobileServices.Abstractions.IPage)?.OnViewDisappearing(this, EventArgs.Empty);
            base.OnDisappearing();
        }

        /// <summary>
        /// This static helper is fixed to Button and picks Medium for the first two platforms and
        /// Micro for the third.
        /// </summary>
        public static double GetDefaultNamedSizeForButton()
        {
            return Device.GetNamedSize(DeviceHelper.OnPlatform(NamedSize.Medium, NamedSize.Medium, NamedSize.Micro), typeof(Button));
        }

        public double GetDefaultNamedSize<T>(NamedSize android, NamedSize ios, NamedSize windows) where T : Element
        {
            return Device.GetNamedSize(DeviceHelper.OnPlatform(android, ios, windows), typeof(T));
        }

        /// <summary>
        /// Lets outside code run the protected handlers, which still honor the picker flag.
        /// </summary>
        public void OnPageAppearing()
        {
            OnAppearing();
        }

        public void OnPageDisappearing()
        {
            OnDisappearing();
        }
    }
}
