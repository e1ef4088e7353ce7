/*
 * Builds a collapsible order header from a grid: a location image in the left column, a ship-to
 * line in the first row, and address, order number, appointment date and site phone in four rows
 * below. The texts and tap commands are read from the ViewModelCache singleton each time the
 * binding context changes; the context itself only decides whether the header shows. Collapsing
 * sets rows one to four to zero height. The expand state is kept in
 * ViewModelCache.Instance.HeaderCollapsed, so it survives rebinding. When the navigation-button
 * setting is on, a third column carries a compass or copy-paste icon.
 */
using System.Collections.Generic;
using System.Linq;
using Common.Helpers;
using Forms.Controls;
using Forms.Helpers;
using Forms.ViewModels;
using Xamarin.Forms;

namespace Forms.Views
{
    public class OrderHeaderView : ContentView
    {
        private readonly string ViewModelCacheLocation = "ViewModelCache.Instance";

        /// <summary>
        /// Two-way bindable flag with default false; a change calls ChangeHeaderState with the
        /// negated value, so true collapses rows one to four and false expands them.
        /// </summary>
        public static readonly BindableProperty HeaderCollapsedProperty = BindableProperty.Create("HeaderCollapsedProperty", typeof(bool), typeof(OrderHeaderView), false, BindingMode.TwoWay, null, HeaderCollapsedPropertyChanged);

        protected Grid HeaderGrid;
        protected TapGestureRecognizer HeaderViewTapRecognizer;

        protected Image NavButtonImage;
        protected Image HeaderImage;
        protected Label ShipToNameLabel;
        protected TapGestureRecognizer NavButtonTapgestureRecognizer;

        protected StackLayout AddressLayout;
        protected TapGestureRecognizer AddressTapRecognizer;
        protected Label SiteAddressLabel;

        protected StackLayout NumberDateLayout;
        protected Label OrderNumberLabel;
        protected Label AppointmentDateLabel;
        protected Label SitePhoneNumberLabel;

        protected TapGestureRecognizer SitePhoneNumberTapRecognizer;

        /// <summary>
        /// Requested size shared by the location image and the icon built by PickImage.
        /// </summary>
        private const double _imageHeight = 40;
        private const double _imageWidth = 40;
        public OrderHeaderView()
        {
            
            HeaderImage = new Image
            {
                Source = ImagesHelper.Instance.Location,
                HeightRequest = _imageHeight,
                WidthRequest = _imageWidth,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Aspect = Aspect.AspectFit
            };
			// Tapping the location image runs the address command assigned in
			// OnBindingContextChanged.
			HeaderImage.GestureRecognizers.Add(AddressTapRecognizer = new TapGestureRecognizer());

            // PickImage also stores the new image's tap recognizer in
            // NavButtonTapgestureRecognizer, which OnBindingContextChanged later gives the
            // navigation command.
            NavButtonImage = PickImage(_imageHeight, _imageWidth);
            NavButtonImage = PickImage(_imageHeight, _imageWidth);
			


			ShipToNameLabel = new Label() { FontSize = 18, FontAttributes = FontAttributes.Bold, VerticalOptions = LayoutOptions.Center };
            ShipToNameLabel.Style = (Style)MobileApp.CurrentApp.Resources["HeaderLabelStyle"];

			AddressLayout = new StackLayout()
            {
				Orientation = StackOrientation.Vertical,
				HorizontalOptions = LayoutOptions.StartAndExpand,
				VerticalOptions = LayoutOptions.StartAndExpand,
                Children =
                {
                    (SiteAddressLabel = new Label
                    {
						VerticalOptions = LayoutOptions.StartAndExpand,
                    })
                },
				Style = (Style)MobileApp.CurrentApp.Resources["HeaderGridStyle"], Spacing = 0, Padding = 0
            };
			SiteAddressLabel.Style = (Style)MobileApp.CurrentApp.Resources["HeaderLabelStyle"];

            OrderNumberLabel = new Label();
            OrderNumberLabel.Style = (Style)MobileApp.CurrentApp.Resources["HeaderLabelStyle"];
            
            AppointmentDateLabel = new Label();
            AppointmentDateLabel.Style = (Style)MobileApp.CurrentApp.Resources["HeaderLabelStyle"];
            
			SitePhoneNumberLabel = new Label();
			SitePhoneNumberLabel.GestureRecognizers.Add(SitePhoneNumberTapRecognizer = new TapGestureRecognizer());
			SitePhoneNumberLabel.Style = (Style)MobileApp.CurrentApp.Resources["HeaderLabelStyle"];

            //Grid
			//calcutate the field size based on the collpase/expand state
			var collapseRowHeight = MobileApp.CurrentApp.OrderHeaderCollapsed ? new GridLength(0, GridUnitType.Absolute) : GridLength.Auto;

	        // Column 0 is 50 wide for the image and column 1 takes the rest; row 0 is star-sized
	        // for the ship-to line and rows 1 to 4 hold the collapsible fields.
	        HeaderGrid = new Grid
            {
                ColumnSpacing = 5,
                RowSpacing = 0,
                Padding = new Thickness(5, 5, 0, 5),
				RowDefinitions = new RowDefinitionCollection
				{
					new RowDefinition {Height = new GridLength (1, GridUnitType.Star)},
					new RowDefinition {Height = collapseRowHeight },
					new RowDefinition {Height = collapseRowHeight },
					new RowDefinition {Height = collapseRowHeight },
					new RowDefinition {Height = collapseRowHeight },
				},
				ColumnDefinitions = new ColumnDefinitionCollection
				{
					new ColumnDefinition {Width = new GridLength(50)},
					new ColumnDefinition {Width = new GridLength(1, GridUnitType.Star)}
				}
            };

            // This overload takes exclusive right and bottom ends, so the image spans only column
            // 0 and rows 0 to 3.
            HeaderGrid.Children.Add(HeaderImage, 0, 1, 0, 4);

            HeaderGrid.Children.Add(ShipToNameLabel, 1, 0);
            HeaderGrid.Children.Add(AddressLayout, 1, 1);
            HeaderGrid.Children.Add(OrderNumberLabel, 1, 2);
            HeaderGrid.Children.Add(AppointmentDateLabel, 1, 3);
            HeaderGrid.Children.Add(SitePhoneNumberLabel, 1, 4);

			// A tap anywhere on the grid toggles the header once OnBindingContextChanged has set
			// the command.
			HeaderGrid.GestureRecognizers.Add(HeaderViewTapRecognizer = new TapGestureRecognizer());
            HeaderGrid.Style = (Style)MobileApp.CurrentApp.Resources["HeaderGridStyle"];

            Content = HeaderGrid;
        }

        /// <summary>
        /// Creates a 40 by 40 icon whose glyph depends on settings: copy-paste takes precedence
        /// over compass when both are on, and with neither set the image has no source.
        /// </summary>
        private Image PickImage(double heightRequest, double widthRequest)
        {
            var icon = new Image
            {
                HeightRequest = heightRequest,
                WidthRequest = widthRequest,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(0,0,0,0),
                Aspect = Aspect.AspectFit
            };

			icon.GestureRecognizers.Add(NavButtonTapgestureRecognizer = new TapGestureRecognizer());

            if (SettingsAbstraction.Instance?.AllowCopyPasteAddress == true)
            {
                icon.Source = new FAFontImageSource
                {
                    Glyph = FontIconHelper.Instance.CopyPaste
                };
            }
            else if (SettingsAbstraction.Instance?.MobileDisplayNavigationButton == true)
            { 
                icon.Source = new FAFontImageSource
                {
                    Glyph = FontIconHelper.Instance.Compass
                };
            }
            return icon;
        }

        /// <summary>
        /// On finalization, unapplies bindings and drops the commands held by the header and
        /// address recognizers.
        /// </summary>
        ~OrderHeaderView()
        {
            UnapplyBindings();

            if (HeaderViewTapRecognizer != null)
            {
                HeaderViewTapRecognizer.Command = null;
            }

            if (AddressTapRecognizer != null)
            {
                AddressTapRecognizer.Command = null;
            }
        }

        /// <summary>
        /// Property-changed callback that turns the collapsed flag into an expand flag by negation.
        /// </summary>
        private static void HeaderCollapsedPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = bindable as OrderHeaderView;

            view.ChangeHeaderState(!((bool?)newValue).Value);
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

			// The context must be an IEntityListViewModel with DisplayOrderHeader true; any other
			// context, including null, hides the header and leaves labels and commands as they
			// were.
			var entityPageListVM = (BindingContext as IEntityListViewModel);

			if (entityPageListVM == null || !entityPageListVM.DisplayOrderHeader) 
			{
				IsVisible = false;
				return;
			}

			IsVisible = entityPageListVM.DisplayOrderHeader;

            // On Vista the first line merges job number, ship-to and customer names; otherwise
            // only the ship-to name shows. A null IsJobTypeWorkOrder counts as false.
            ShipToNameLabel.Text = SettingsAbstraction.Instance.IsVista ? 
                GetOrderHeaderCellFirstLineString(ViewModelCache.Instance.ShipToName, ViewModelCache.Instance.CustomerName, ViewModelCache.Instance.CustomerNumber, ViewModelCache.Instance.CurrentOrder.IsJobTypeWorkOrder ?? false ) :
                ViewModelCache.Instance.ShipToName;
			AddressTapRecognizer.Command = ViewModelCache.Instance.AddressCommand;
			SiteAddressLabel.Text = ViewModelCache.Instance.SiteLocation;
            // The order number shows unless Vista is on and the order has no
            // LastIntegratedDateTime, in which case a localized new-order text replaces it.
            OrderNumberLabel.Text = !SettingsAbstraction.Instance.IsVista || ViewModelCache.Instance.CurrentOrder.LastIntegratedDateTime != null ? ViewModelCache.Instance.OrderNumber : LLR.Instance.MobileNewOrder;
            AppointmentDateLabel.Text = ViewModelCache.Instance.AppointmentScheduledDateTime;
			SitePhoneNumberLabel.Text = ViewModelCache.Instance.SitePhoneNumber;
			SitePhoneNumberTapRecognizer.Command = ViewModelCache.Instance.SitePhoneNumberCommand;


			// Replaced on each rebinding, so a tap always runs the parameterless toggle.
			HeaderViewTapRecognizer.Command = new Command(ChangeHeaderState);

            // Passes the cached flag as the expand argument, reapplying the last state
            // ChangeHeaderState stored instead of the constructor's
            // MobileApp.CurrentApp.OrderHeaderCollapsed.
            ChangeHeaderState(ViewModelCache.Instance.HeaderCollapsed);


            // Runs on every binding context change; the column and nav image are added only the
            // first time.
            if (SettingsAbstraction.Instance?.MobileDisplayNavigationButton == true)
            {
                if (!HeaderGrid.Children.Contains(NavButtonImage))
                {
                    (HeaderGrid.ColumnDefinitions).Add(new ColumnDefinition {Width = new GridLength(50)});
                    HeaderGrid.Children.Add(NavButtonImage, 2, 3, 0, 4);
                }
                // Reassigned on each rebinding even when the column already exists.
                NavButtonTapgestureRecognizer.Command = ViewModelCache.Instance.NavigationCommand;
            }
			
        }

        /// <summary>
        /// Joins the non-blank parts with " - " after removing exact duplicates. Example: a work
        /// order with number "42", ship-to "Main St" and customer "Main St" gives the job number
        /// label, ": 42 - Main St". A non-work order skips the number, and all-blank input gives an
        /// empty string.
        /// </summary>
        public virtual string GetOrderHeaderCellFirstLineString(string shipToName, string customerName, string customerNumber, bool isJobTypeWorkOrder)
        {
            var items = new List<string>();
            if (isJobTypeWorkOrder && !string.IsNullOrWhiteSpace(customerNumber))
            {
                items.Add(LLR.Instance.JobNumberLabel + ": " + customerNumber);
            }
            if (!string.IsNullOrWhiteSpace(shipToName))
            {
                items.Add(shipToName);
            }
            if (!string.IsNullOrWhiteSpace(customerName))
            {
                items.Add(customerName);
            }

            return string.Join(" - ", items.Distinct());
        }

        /// <summary>
        /// Toggle used by the grid tap: it negates the cached flag and passes that as expand, which
        /// stores the negated value back. Starting from false, the first tap expands and stores
        /// true, and the next collapses and stores false.
        /// </summary>
        public void ChangeHeaderState()
        {
            var expand = !ViewModelCache.Instance.HeaderCollapsed;
            ChangeHeaderState(expand);
        }

        public void ChangeHeaderState(bool expand)
        {
            // Only the list's count is used, giving four rows to resize.
            var fields = new List<VisualElement>
            {
                AddressLayout,
                OrderNumberLabel,
                AppointmentDateLabel,
                SitePhoneNumberLabel
            };

			// Rows 1 to 4 get Auto height to expand or zero height to collapse; row 0 with the
			// ship-to line never changes.
			if (expand)
			{
				for (int i = 0; i < fields.Count; i++)
				{
					HeaderGrid.RowDefinitions[i + 1].Height = GridLength.Auto;
				}
			}
			else
			{
				for (int i = 0; i < fields.Count; i++)
				{
					HeaderGrid.RowDefinitions[i + 1].Height = new GridLength (0, GridUnitType.Absolute);
				}
			}

			// Stores the expand value under HeaderCollapsed, which the toggle and rebinding read
			// back.
			ViewModelCache.Instance.HeaderCollapsed = expand;
        }

    }
}
