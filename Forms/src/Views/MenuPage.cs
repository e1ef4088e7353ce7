/*
 * Builds the side menu page: a header with a user icon, technician and company labels and a home
 * button, a list of menu entries drawn with MenuCell, and a footer with a sync icon and status
 * text. Everything binds to the page's binding context, so the view model supplies the items,
 * commands, labels and sync state. The IsAnimating property is bound to IsSyncing and spins the
 * footer's sync icon while it is true. Its change handler uses SyncImage, so GetFooterTemplate
 * must create that image before the binding can push a value.
 */
using Xamarin.Forms;
using Forms.Controls;
using Forms.Helpers;
using Pelravel.CustomForms;
using Common.Helpers;

namespace Forms.Views
{
    public class MenuPage:BasePage
    {
        #region Bindable Properties

        /// <summary>
        /// Defaults to false and runs IsAnimatingChanged when the value changes.
        /// </summary>
        public static readonly BindableProperty IsAnimatingProperty = BindableProperty.Create("IsAnimating", typeof(bool), typeof(MenuPage), false, BindingMode.OneWay, null, IsAnimatingChanged);

        public bool IsAnimating
        {
            get { return (bool)GetValue(IsAnimatingProperty); }
            set { SetValue(IsAnimatingProperty, value); }
        }

        /// <summary>
        /// On true, starts a repeating rotation. On false, stops it and puts the icon back upright.
        /// </summary>
        static void IsAnimatingChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var animatedPage = (MenuPage)bindable;
            if ((bool)newValue == true)
            {
                // Rotates from 0 to -360 degrees, one turn counterclockwise, over 1000 ms with an
                // 8 ms frame rate and linear easing. The repeat callback reads IsAnimating, so the
                // turn restarts until the property becomes false.
                animatedPage.SyncImage.Animate("rotate",
                    x => animatedPage.SyncImage.Rotation = x,
                    0,
                    -360,
                    8,
                    1000,
                    Easing.Linear,
                    null,
                    () => animatedPage.IsAnimating);
            }
            else
            {
                // Aborting only when the animation is running avoids acting on an animation that
                // was never started.
                if (animatedPage.SyncImage.AnimationIsRunning("rotate"))
                {
                    animatedPage.SyncImage.AbortAnimation("rotate");
                }
                // Resets any partial turn left by the aborted animation.
                animatedPage.SyncImage.Rotation = 0;
            }
        }
        #endregion

		#region UIControls
		/// <summary>
		/// Created by GetFooterTemplate; it stays null until the constructor has built the footer.
		/// </summary>
		public PelravelImage SyncImage;
		#endregion

		#region Constructor and destructor
		public MenuPage(ListViewCachingStrategy cachingStrategy)
		{
            // UWP shows a localized menu title, while other platforms get a single space.
            Title = Device.RuntimePlatform == Device.UWP ? LLR.Instance.MobileMenu : " ";

			Icon = (FileImageSource)ImagesHelper.Instance.LeftMenu;

            var menulist = new PelravelListView(ListViewCachingStrategy.RetainElement);
			menulist.HasUnevenRows = false;
            menulist.ItemTemplate = new DataTemplate(typeof(MenuCell));
            menulist.RowHeight = 50;
            
			// The two-way binding lets the view model set the selected entry and also see the
			// entry the user taps.
			menulist.SetBinding(ListView.SelectedItemProperty, new Binding("SelectedItem", mode: BindingMode.TwoWay));
			menulist.SetBinding(ItemsView<Cell>.ItemsSourceProperty, "Contents");

			// Rows are header, list, footer and a fourth row that only UWP fills below; the list
			// row takes the remaining height.
			var topStack = new Grid {RowSpacing = 5,
				RowDefinitions = new RowDefinitionCollection
                {
                    new RowDefinition{Height = GridLength.Auto},//Header
                    new RowDefinition{Height = GridLength.Star},//Content area
                    new RowDefinition{Height = GridLength.Auto},//Stack
                    new RowDefinition{Height = GridLength.Auto}
                },
                ColumnDefinitions = new ColumnDefinitionCollection
                {
                    new ColumnDefinition{Width = GridLength.Star},
                },

                Children =
                {
                    {GetHeaderTemplate(), 0, 0},
                    {menulist, 0, 1},
                    {GetFooterTemplate(), 0, 2},
                },
			
			
			};

            if (Device.RuntimePlatform == Device.UWP)
            {
                // On UWP a 3-unit transparent box fills the fourth row, and a second 3-unit column
                // is added.
                topStack.Children.Add(new BoxView { Color = (Color)MobileApp.CurrentApp.Resources["ServiceProTransparent"], WidthRequest = 3 }, 0, 3);
                topStack.ColumnDefinitions.Add(new ColumnDefinition { Width = 3 });
                // A bar-colored box goes in column 1 and spans rows 0 to 2, which draws a thin
                // vertical divider along the menu's right side.
                topStack.Children.Add(
                    new BoxView { Color = (Color)MobileApp.CurrentApp.Resources["DefaultBarBackgroundColor"], WidthRequest = 3 },
                    1,
                    2,
                    0,
                    3
                );
            }

			Content = topStack;
		}

        /// <summary>
        /// On iOS, setting the title to another value and then back to a space forces the page
        /// header to redraw its icon; other platforms return at once.
        /// </summary>
        public void ForceIconRedraw()
        {
            if (Device.RuntimePlatform != Device.iOS)
            {
                return;
            }
            Title = "New";
            Title = " ";
        }
        #endregion

        /// <summary>
        /// The user icon spans both rows on the left, the technician name sits above the company
        /// name in the middle, and the home button fills the fixed 60-unit right column across both
        /// rows.
        /// </summary>
        Grid GetHeaderTemplate()
        {
            var user = new PelravelImage
            {
                Source = ImagesHelper.Instance.User,
                TintColor = (Color)MobileApp.CurrentApp.Resources["ServiceProBlue"],
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
            };
            if (Device.RuntimePlatform == Device.UWP)
            {
                user.AssetsFolder = ImagesHelper.StandardAssetsFolder;
                user.WidthRequest = 25;
                user.HeightRequest = 25;
            }

            var techLabel = new Label
            {
                FontAttributes = FontAttributes.Bold,
                VerticalOptions = LayoutOptions.FillAndExpand,
                FontSize = 14,
            };
            techLabel.SetBinding(Label.TextProperty, new Binding("CurrentTech"));
            techLabel.SetDynamicResource(VisualElement.StyleProperty, "BaseLabelStyle");
            var compLabel = new Label
            {
                FontSize = 10,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };
            compLabel.SetBinding(Label.TextProperty, new Binding("CurrentComp"));
            compLabel.SetDynamicResource(VisualElement.StyleProperty, "BaseLabelStyle");

            var gotomainbutn = new FAPelravelButton
            {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                Text = FontIconHelper.Instance.Home,
                TextColor = (Color)MobileApp.CurrentApp.Resources["ServiceProBlue"],
                FontSize = 16,
                FontAttributes = FontAttributes.Bold,
                Margin = new Thickness(5, 0, 5, 0),
            };
            gotomainbutn.SetDynamicResource(VisualElement.StyleProperty, "DiscreteButton");
            gotomainbutn.SetBinding(Button.CommandProperty, "GoHomeCommand");

            var headerTemplate = new Grid
            {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(20, 30, 0, 0),
				ColumnSpacing = 15,
				RowSpacing = 5,
                ColumnDefinitions =
                {
                    new ColumnDefinition{Width = GridLength.Auto},
                    new ColumnDefinition{Width = GridLength.Star},
                    new ColumnDefinition{Width = new GridLength(60)},
                },
                RowDefinitions =
                {
                    new RowDefinition{Height=GridLength.Auto},
                    new RowDefinition{Height=GridLength.Auto},

                },
                Children =
                {
                    {user, 0,1,0,2},
                    {techLabel, 1,0},
                    {compLabel, 1,1},
                    {gotomainbutn, 2,3,0,2 },
                },
            };

            return headerTemplate;
        }
        /// <summary>
        /// Must run before any IsSyncing value reaches the page, because the IsAnimating handler
        /// uses SyncImage.
        /// </summary>
        Grid GetFooterTemplate()
        {
            SyncImage = new PelravelImage
            {
                Source = ImagesHelper.Instance.SyncTab,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
            };
			// Bound here, after SyncImage exists, so a value applied at once by the binding finds
			// the image.
			this.SetBinding(IsAnimatingProperty, "IsSyncing");

            if (Device.RuntimePlatform == Device.UWP)
            {
                SyncImage.WidthRequest = 25;
                SyncImage.HeightRequest = 25;
                SyncImage.AssetsFolder = ImagesHelper.StandardAssetsFolder;
            }

            var syncStatus = new Label
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalTextAlignment = TextAlignment.Center,
				LineBreakMode = LineBreakMode.WordWrap
            };
			 syncStatus.SetDynamicResource(VisualElement.StyleProperty, "BaseLabelStyle");

			// The tap recognizer is attached to the whole footer grid, so a tap on the icon or the
			// text runs SyncCommand.
			var tap = new TapGestureRecognizer();
			tap.SetBinding(TapGestureRecognizer.CommandProperty, "SyncCommand");
			syncStatus.SetBinding(Label.TextProperty, "SyncStatus");
			// BoolToColorConverter turns the NewDataIsAvailable flag into the status label's
			// background color.
			syncStatus.SetBinding(VisualElement.BackgroundColorProperty, "NewDataIsAvailable",converter: new BoolToColorConverter());
			SyncImage.SetBinding(PelravelImage.TintColorProperty, "SyncColor");

			// Padding and the icon column width come from DeviceHelper.OnPlatform, so the footer's
			// spacing differs per platform.
			var stack = new Grid
			{
				HeightRequest = 40,
				Padding = new Thickness(DeviceHelper.OnPlatform(10, 20, 20), DeviceHelper.OnPlatform(10, 5, 10), 10, DeviceHelper.OnPlatform(20, 5, 10)),
				ColumnDefinitions =
				{
					new ColumnDefinition { Width = new GridLength(DeviceHelper.OnPlatform(50, 50, 35)) },
					new ColumnDefinition { Width = GridLength.Star }
				}
			};
			stack.GestureRecognizers.Add(tap);

			stack.Children.Add(SyncImage, 0, 0);
			stack.Children.Add(syncStatus, 1, 0);

			return stack;
		}
    }
}
