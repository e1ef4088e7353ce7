/*
 * Builds a list page whose grid stacks an order header, a search row and a list view bound to an
 * IEntityListViewModel. Modal pages also get a button row, and a busy overlay sits on top. The
 * constructor creates the views and binds them by property name, so they follow whatever
 * BindingContext is set later. Initalize then picks the item and group templates and the scroll,
 * separator and back-button behaviour; a second call throws, because ItemTemplate is already set.
 * OnBindingContextChanged clears and rebuilds the toolbar from the view model's flags, while
 * OnAppearing and OnDisappearing add or remove the shared offline, down-time and order-info items
 * from app-wide state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Helpers;
using Forms.Controls;
using Forms.Helpers;
using Forms.ViewModels;
using Pelravel.CustomForms;
using Telerik.XamarinForms.Primitives;
using ViewModels;
using Xamarin.Forms;
using CommonHelpers = Common.Helpers;
using CFH = Xamarin.Forms;



namespace Forms.Views
{
    public class EntityListPage : BasePage
    {
        #region Properties

        //Layout
        protected Grid ContentLayout;
        protected StackLayout SearchLayout;
        /// <summary>
        /// SetupSearchViews creates these while the constructor builds the search layout. The
        /// constructor binds both right afterwards, so any override of the search builders must
        /// still create them.
        /// </summary>
        protected SearchBar SearchBar;
        protected PelravelButton BarcodeButton;
        protected PelravelListView EntityListView;
        protected OrderHeaderView HeaderView;

        /// <summary>
        /// References to the five rows of ContentLayout, top to bottom: order header, a second row
        /// that gets no child in this class, search, list (star height) and buttons.
        /// </summary>
        protected RowDefinition OrderHeaderRD;
        protected RowDefinition SecondItemRD;
        protected RowDefinition SearchBarRD;
        protected RowDefinition EntityListViewRD;
        protected RowDefinition ButtonLayoutRD;


        /// <summary>
        /// Set by Initalize. OnAppearing adds the order-info item only when this is true.
        /// </summary>
        public bool AllowOrderInfoToolbar { get; protected set; }
        public bool IsMultiEntityPage { get; protected set; }
        /// <summary>
        /// When true, OnBackButtonPressed still runs the base handler but reports the press as
        /// handled.
        /// </summary>
        protected bool OverrideBackButton { get; set; }
        protected bool DisplayLogoutWarning { get; set; }

        private bool _showGoOnlineButton = true;

        #region Properties - Toolbar Items

        /// <summary>
        /// Created once in the constructor and reused, so the Contains checks in OnAppearing and
        /// OnBindingContextChanged can tell whether each one is already shown.
        /// </summary>
        protected ToolbarItem OfflineToolbarItem;
        protected ToolbarItem DownTimeToolbarItem;
        protected ToolbarItem OrderInfoToolbarItem;

        #endregion

        /// <summary>
        /// Transparent view laid over rows 0 to 3 while the view model reports IsRefreshing, so
        /// taps do not reach the header, search bar or list underneath.
        /// </summary>
        protected BoxView BoxViewToStopInput;
        protected ActivityIndicator activityIndicator;

        private bool _scrollToTopOnReload;

        public bool ScrollToTopOnReload
        {
            get => _scrollToTopOnReload;
            protected set
            {
                // On UWP the value is dropped: the field stays false and the list's
                // ScrollToOnItemSourceChange is not touched.
                if (Device.RuntimePlatform == CFH.Device.UWP)
                {
                    return;
                }

                _scrollToTopOnReload = value;
                EntityListView.ScrollToOnItemSourceChange =
                    _scrollToTopOnReload ? ScrollTo.Top : ScrollTo.None;
            }
        }

        #endregion

        /// <summary>
        /// Throws if anything assigned EntityListView.ItemTemplate first. The item template comes
        /// from itemType in three cases: a DataTemplateSelector subclass is created through its
        /// parameterless constructor and used directly; any other type becomes the cell type of a
        /// plain DataTemplate, one instance per row; null falls back to EntityDataTemplateSelector.
        /// Group headers follow the same three cases, with HeaderCell as the fallback, but only
        /// when isGrouped is true. HasUnevenRows is set to true whatever the arguments.
        /// </summary>
        public virtual void Initalize(Type itemType, Type headerType, bool shouldDisableRefresh, bool overrideBack, bool displayLogout, bool scrollToTop, bool isMultiEntityPage, bool isGrouped, bool shouldShowCellSeparator, bool allowOrderInfoToolbar)
        {
            if (EntityListView.ItemTemplate != null)
            {
                throw new ApplicationException($"You have set the value of {nameof(EntityListView.ItemTemplate)} before the {nameof(EntityListPage)}.{nameof(Initalize)} was performed.");
            }

            if (itemType != null && itemType.IsSubclassOf(typeof(DataTemplateSelector)))
            {
                EntityListView.ItemTemplate = (DataTemplate) Activator.CreateInstance(itemType);
            }
            else if (itemType != null)
            {
                EntityListView.ItemTemplate = new DataTemplate(itemType);
            }
            else
            {
                EntityListView.ItemTemplate = new EntityDataTemplateSelector();
            }

            // The GroupHeaderTemplate guard is checked only in this branch, so on an ungrouped
            // page a header template set earlier is left as it is.
            if (isGrouped)
            {
                if (EntityListView.GroupHeaderTemplate != null)
                {
                    throw new ApplicationException($"You have set the value of {nameof(EntityListView.GroupHeaderTemplate)} before the {nameof(EntityListPage)}.{nameof(Initalize)} was performed.");
                }

                EntityListView.IsGroupingEnabled = true;

                if (headerType != null && headerType.IsSubclassOf(typeof(DataTemplateSelector)))
                {
                    EntityListView.GroupHeaderTemplate = (DataTemplate) Activator.CreateInstance(headerType);
                }
                else if (headerType != null)
                {
                    EntityListView.GroupHeaderTemplate = new DataTemplate(headerType);
                }
                else
                {
                    EntityListView.GroupHeaderTemplate = new DataTemplate(typeof(HeaderCell));
                }
            }

            OverrideBackButton = overrideBack;
            DisplayLogoutWarning = displayLogout;
            // Goes through the property setter, which also changes the list view's scroll setting
            // except on UWP.
            ScrollToTopOnReload = scrollToTop;
            IsMultiEntityPage = isMultiEntityPage;
            AllowOrderInfoToolbar = allowOrderInfoToolbar;
            EntityListView.SeparatorVisibility =
                shouldShowCellSeparator ? SeparatorVisibility.Default : SeparatorVisibility.None;
            EntityListView.HasUnevenRows = true;
        }

        public EntityListPage(ListViewCachingStrategy caching = ListViewCachingStrategy.RetainElement) : base()
        {
            HeaderView = new OrderHeaderView();

            // The requested caching fills the first two platform slots of DeviceHelper.OnPlatform;
            // the third slot is fixed to RetainElement.
            EntityListView = new PelravelListView(Helpers.DeviceHelper.OnPlatform(caching, caching, ListViewCachingStrategy.RetainElement));

            Layout<View> searchLayout;
            // UseComplexSearchLayout is virtual and read during construction, so a derived
            // override runs before the derived constructor body and cannot rely on fields that
            // body sets.
            if (UseComplexSearchLayout)
            {
                searchLayout = GetSearchLayout();
            }
            else
            {
                searchLayout = GetSearchGrid();
            }

            searchLayout.StyleId = "SearchView";

            // Every row sizes to its content except row 3, so the list takes whatever height the
            // header, search and button rows leave.
            ContentLayout = new Grid {IsClippedToBounds = true, Padding = 0, RowSpacing = 0, RowDefinitions = new RowDefinitionCollection
                {
                    (OrderHeaderRD = new RowDefinition { Height = GridLength.Auto }),
                    (SecondItemRD = new RowDefinition{ Height = GridLength.Auto}),
                    (SearchBarRD = new RowDefinition{ Height = GridLength.Auto}),
                    (EntityListViewRD = new RowDefinition{ Height = GridLength.Star}),
                    (ButtonLayoutRD = new RowDefinition{ Height = GridLength.Auto}),
                }
            };

            ContentLayout.StyleId = nameof(ContentLayout);

            OfflineToolbarItem = new ToolbarItem { Order = ToolbarItemOrder.Primary, Icon = ImagesHelper.Instance.Web };
            DownTimeToolbarItem = new ToolbarItem { Order = ToolbarItemOrder.Primary, Icon = ImagesHelper.Instance.AlertTabActive };
            OrderInfoToolbarItem = new ToolbarItem { Order = ToolbarItemOrder.Primary, Icon = ImagesHelper.Instance.InfoMenu };

            ContentLayout.Children.Add(HeaderView, 0, 0);
            ContentLayout.Children.Add(searchLayout, 0, 2);
            ContentLayout.Children.Add(EntityListView, 0, 3);
            // ButtonLayout goes into row 4 only if the navigator is showing a modal when the page
            // is constructed; the check is not repeated later.
            if (FormsNavigator.Instance.ShowingModal)
            {
                ContentLayout.Children.Add(ButtonLayout, 0, 4);
            }

            activityIndicator = new ActivityIndicator
            {
                BackgroundColor = Color.Transparent,
                Color = (Color)MobileApp.CurrentApp.Resources["ServiceProOrange"],
                HeightRequest = 50,
                WidthRequest = 50
            };

            BoxViewToStopInput = new BoxView
            {
                BackgroundColor = Color.Transparent,
            };

            // The indicator's visibility and spinning follow IsRefreshing, and its
            // InputTransparent is bound to the same flag through BoolInversionConverter.
            activityIndicator.SetBinding(IsVisibleProperty, nameof(IEntityListViewModel.IsRefreshing));
            activityIndicator.SetBinding(ActivityIndicator.IsRunningProperty, nameof(IEntityListViewModel.IsRefreshing));
            activityIndicator.SetBinding(InputTransparentProperty, nameof(IEntityListViewModel.IsRefreshing), BindingMode.Default, new BoolInversionConverter());

            BoxViewToStopInput.SetBinding(IsVisibleProperty, nameof(IEntityListViewModel.IsRefreshing));

            // Grid.Add(view, left, right, top, bottom) here spans column 0 and rows 0 to 3, so the
            // overlay covers everything except the button row. Added after the other children,
            // both views sit above them, with the box view above the indicator.
            ContentLayout.Children.Add(activityIndicator, 0, 1, 0, 4);
            ContentLayout.Children.Add(BoxViewToStopInput, 0, 1, 0, 4);

            Content = ContentLayout;

            #region Bindings

            // These string paths resolve against whatever BindingContext is set later. Using
            // nameof on the interfaces keeps the paths in step with the property names.
            this.SetBinding(TitleProperty, nameof(IViewModel.Title));
            this.SetBinding(IconProperty, nameof(IViewModel.Icon));
            searchLayout.SetBinding(IsVisibleProperty, nameof(IEntityListViewModel.SearchEnabled));
            SearchBar.SetBinding(SearchBar.TextProperty, nameof(IEntityListViewModel.SearchText));
            SearchBar.SetBinding(SearchBar.SearchCommandProperty, nameof(IEntityListViewModel.SearchCommand));
            BarcodeButton.SetBinding(IsVisibleProperty, nameof(IEntityListViewModel.BarCodeScanEnabled));
            BarcodeButton.SetBinding(Button.CommandProperty, nameof(IEntityListViewModel.ScanCommand));

            #region EntityListView

            EntityListView.SetBinding(ListView.RefreshCommandProperty, nameof(IEntityListViewModel.RefreshCommand));
            EntityListView.SetBinding(ListView.IsRefreshingProperty, nameof(IEntityListViewModel.IsRefreshing));
            // TwoWay, so a tapped row is written back to the view model's SelectedItem.
            EntityListView.SetBinding(ListView.SelectedItemProperty, nameof(IEntityListViewModel.SelectedItem), BindingMode.TwoWay);
            EntityListView.SetBinding(ItemsView<Cell>.ItemsSourceProperty, nameof(IEntityListViewModel.Contents));
            EntityListView.SetBinding(ListView.IsPullToRefreshEnabledProperty, nameof(IEntityListViewModel.RefreshEnabled));

            #endregion EntityListView

            #region Toolbar Item - Bindings

            OfflineToolbarItem.SetBinding(MenuItem.CommandProperty, nameof(IEntityListViewModel.GoOnlineCommand));
            OfflineToolbarItem.SetBinding(MenuItem.TextProperty, nameof(IEntityListViewModel.GoOnlineButtonText));
            DownTimeToolbarItem.SetBinding(MenuItem.CommandProperty, nameof(IEntityListViewModel.CheckDownTimeCommand));
            DownTimeToolbarItem.SetBinding(MenuItem.TextProperty, nameof(IEntityListViewModel.CheckDownTimeText));
            OrderInfoToolbarItem.SetBinding(MenuItem.CommandProperty, nameof(IEntityListViewModel.OpenOrderInfoCommand));

            #endregion Toolbar Item - Bindings

            #endregion Bindings
        }

        #region Overriden

        /// <summary>
        /// A finalizer runs on the finalizer thread, so the list cleanup and UnapplyBindings are
        /// posted to the main thread instead of running here.
        /// </summary>
        ~EntityListPage()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                EntityListView?.EndRefresh();

                UnapplyBindings();
            });
        }

        /// <summary>
        /// Brings the shared items in line with app state each time the page shows. The offline
        /// item follows LoggedInOffline and ShowGoOnlineButton, and the down-time item follows
        /// ShouldDisplayDownTimeWarning. The order-info item is only ever added here, never
        /// removed. Each Setup method inserts at index 0, so an item added later lands ahead of
        /// those added earlier.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (MobileApp.CurrentApp.LoggedInOffline && ShowGoOnlineButton && !ToolbarItems.Contains(OfflineToolbarItem))
            {
                SetupGoOnlineToolbarItem();
            }
            else if (!MobileApp.CurrentApp.LoggedInOffline && ToolbarItems.Contains(OfflineToolbarItem))
            {
                ToolbarItems.Remove(OfflineToolbarItem);
            }

            if (ConnectivityHelper.Instance.ShouldDisplayDownTimeWarning() && !ToolbarItems.Contains(DownTimeToolbarItem))
            {
                SetupDownTimeToolbarItem();
            }
            else if (!ConnectivityHelper.Instance.ShouldDisplayDownTimeWarning() && ToolbarItems.Contains(DownTimeToolbarItem))
            {
                ToolbarItems.Remove(DownTimeToolbarItem);
            }

            // Skipped while the order-info page is displayed, which matches OnDisappearing
            // removing the item in that state.
            if(AllowOrderInfoToolbar && !ViewModels.ViewModelCache.Instance.IsOrderInfoTapPageDisplayed && !ToolbarItems.Contains(OrderInfoToolbarItem))
            {
                SetupOrderInfoToolbarItem();
            }
        }

        /// <summary>
        /// The condition reduces to "order-info page displayed or item present", and Remove on an
        /// absent item does nothing. OnAppearing puts the item back when it is allowed.
        /// </summary>
        protected override void OnDisappearing()
        {
            //Workaround for tab not clearing out
            if(ViewModels.ViewModelCache.Instance.IsOrderInfoTapPageDisplayed || !ViewModels.ViewModelCache.Instance.IsOrderInfoTapPageDisplayed && ToolbarItems.Contains(OrderInfoToolbarItem))
            {
                ToolbarItems.Remove(OrderInfoToolbarItem);                
            }

            base.OnDisappearing();
        }

        /// <summary>
        /// The press first cancels an active barcode scanner; if one was cancelled, the press is
        /// consumed and nothing else runs. With OverrideBackButton set, the base handler still
        /// runs, but its result is ignored and true is returned, which stops the default back
        /// handling.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            if (BarcodeScannerHelper.CancelActiveScanner())
            {
                return true;
            }

            if (OverrideBackButton)
            {
                base.OnBackButtonPressed();

                return true;
            }
            else
            {
                return base.OnBackButtonPressed();
            }
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // Clear drops every item, including the shared offline, down-time and order-info
            // instances. The Contains checks below therefore see none of them.
            ToolbarItems.Clear();
            IsAddVisible = false;
            IsDeleteVisible = false;
            ShowCancel = false;
            IsRefreshVisible = false;

            // Example for an offline session with a down-time warning and add, delete and cancel
            // enabled. Offline is inserted, giving [Offline]. Down-time goes in at index 0, giving
            // [DownTime, Offline]. Add and delete are appended after them, then cancel is inserted
            // at index 0. The result is Cancel, DownTime, Offline, Add, Delete.
            if (MobileApp.CurrentApp.LoggedInOffline && ShowGoOnlineButton && !ToolbarItems.Contains(OfflineToolbarItem))
            {
                SetupGoOnlineToolbarItem();
            }

            if (ConnectivityHelper.Instance.ShouldDisplayDownTimeWarning() && !ToolbarItems.Contains(DownTimeToolbarItem))
            {
                SetupDownTimeToolbarItem();
            }

            // A context that is not an IEntityListViewModel keeps only the offline and down-time
            // items. The order-info item is left for OnAppearing to add.
            if (!(BindingContext is IEntityListViewModel viewModel))
                return;

            Title = viewModel.Title;
            Icon = viewModel.Icon;
            SearchBar.IsVisible = viewModel.SearchEnabled;
            BarcodeButton.IsVisible = viewModel.BarCodeScanEnabled;
            HeaderView.IsVisible = viewModel.DisplayOrderHeader;
            // The add, delete, cancel and refresh setters add their item only when the value
            // changes to true. They were reset to false above, so each cleared item is re-added
            // for the new context.
            IsAddVisible = viewModel.AddEnabled;
            IsDeleteVisible = viewModel.DeleteEnabled;
            ShowCancel = viewModel.ShowCancel;
            // The refresh button appears only on UWP. Elsewhere refreshing goes through
            // pull-to-refresh, which is bound to RefreshEnabled in the constructor.
            IsRefreshVisible = viewModel.RefreshEnabled && Device.RuntimePlatform == CFH.Device.UWP;
        }

        #endregion Overriden

        #region Setup Search Views

        /// <summary>
        /// Read by the constructor to pick the search builder: false uses GetSearchGrid, true uses
        /// GetSearchLayout.
        /// </summary>
        protected virtual bool UseComplexSearchLayout => false;
        

        /// <summary>
        /// Both search builders call this, so each call replaces SearchBar and BarcodeButton with
        /// new views. The button starts hidden until the BarCodeScanEnabled binding shows it.
        /// </summary>
        protected void SetupSearchViews()
        {

            BarcodeButton = new PelravelButton
            {
                IsVisible = false,
                BorderRadius = 0,
                WidthRequest = 60,
                BorderWidth = 0.5,
                Image = ImagesHelper.Instance.Scan
            };

            SearchBar = new SearchBar()
            {
                Placeholder = Common.Helpers.LLR.Instance.Search,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            // Need to fix the expand not filling in
            if (Device.RuntimePlatform == CFH.Device.iOS)
            {
                SearchBar.WidthRequest = 1;
            }
        }

        /// <summary>
        /// On UWP the search bar comes first in a star column, with the button in an auto column
        /// after it. Elsewhere the button takes the first, auto-width column and the search bar
        /// fills the rest. The three app styles are added without keys, so they act as implicit
        /// styles for matching views inside this grid.
        /// </summary>
        protected virtual Grid GetSearchGrid()
        {
            SetupSearchViews();

            var searchLayout = new Grid
            {
                IsClippedToBounds = true,
                BackgroundColor = (Color)MobileApp.CurrentApp.Resources["SearchBackground"],
                Padding = 3,
                RowSpacing = 0,
                ColumnSpacing = 0,
                RowDefinitions = new RowDefinitionCollection
                    {
                        new RowDefinition
                        {
                            Height = new GridLength(1, GridUnitType.Auto)
                        }
                    },
                ColumnDefinitions = new ColumnDefinitionCollection
                    {
                        new ColumnDefinition
                        {
                            Width = GridLength.Auto
                        },
                        new ColumnDefinition
                        {
                            Width = GridLength.Star
                        }
                    },
                Resources = new ResourceDictionary
                    {
                        (Style) MobileApp.CurrentApp.Resources["SearchLayoutStyle"],
                        (Style) MobileApp.CurrentApp.Resources["SearchLayoutPelravelButtonStyle"],
                        (Style) MobileApp.CurrentApp.Resources["SearchLayoutPelravelBindablePickerStyle"]
                    }
            };

            if (Device.RuntimePlatform == CFH.Device.UWP)
            {
                searchLayout.ColumnDefinitions[0].Width = GridLength.Star;
                searchLayout.ColumnDefinitions[1].Width = GridLength.Auto;

                searchLayout.Children.Add(SearchBar, 0, 0);
                searchLayout.Children.Add(BarcodeButton, 1, 0);
            }
            else
            {
                searchLayout.Children.Add(BarcodeButton, 0, 0);
                searchLayout.Children.Add(SearchBar, 1, 0);
            }

            return searchLayout;
        }

        /// <summary>
        /// Uses the same platform ordering as GetSearchGrid, but with a horizontal StackLayout. The
        /// outer StackLayout holds the implicit styles, so they reach the views in the inner row.
        /// </summary>
        protected virtual StackLayout GetSearchLayout()
        {
            SetupSearchViews();

            var stackLayout = new StackLayout
            {
                IsClippedToBounds = true,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal
            };

            if (Device.RuntimePlatform == CFH.Device.UWP)
            {
                stackLayout.Children.Add(SearchBar);
                stackLayout.Children.Add(BarcodeButton);
            }
            else
            {
                stackLayout.Children.Add(BarcodeButton);
                stackLayout.Children.Add(SearchBar);
            }

            var searchLayout = new StackLayout
            {
                IsClippedToBounds = true,
                Children =
                {
                    stackLayout
                },
                Resources = new ResourceDictionary
                {
                    (Style) MobileApp.CurrentApp.Resources["SearchLayoutStyle"],
                    (Style) MobileApp.CurrentApp.Resources["SearchLayoutPelravelButtonStyle"],
                    (Style) MobileApp.CurrentApp.Resources["SearchLayoutPelravelBindablePickerStyle"]
                }
            };

            return searchLayout;
        }

        #endregion

        #region Toolbar Items

        /// <summary>
        /// Defaults to true. Only OnAppearing and OnBindingContextChanged read it, so a change
        /// takes effect the next time one of them runs.
        /// </summary>
        protected bool ShowGoOnlineButton { get => _showGoOnlineButton; set => _showGoOnlineButton = value; }

        /// <summary>
        /// Inserting at index 0 puts the item ahead of all current ones. Callers check Contains
        /// first so the shared instance is not inserted twice.
        /// </summary>
        protected void SetupGoOnlineToolbarItem()
        {
            ToolbarItems.Insert(0, OfflineToolbarItem);
        }

        protected void SetupDownTimeToolbarItem()
        {
            ToolbarItems.Insert(0, DownTimeToolbarItem);
        }

        protected void SetupOrderInfoToolbarItem()
        {
            ToolbarItems.Insert(0, OrderInfoToolbarItem);
        }

        #region Add

        /// <summary>
        /// Setting this to true adds an Add item through the property-changed callback, which runs
        /// only when the value actually changes. Setting it to false removes nothing; the item
        /// stays until OnBindingContextChanged clears the toolbar.
        /// </summary>
        public bool IsAddVisible
        {
            get => (bool) GetValue(IsAddVisibleProperty);
            set => SetValue(IsAddVisibleProperty, value);
        }

        public static BindableProperty IsAddVisibleProperty =
            BindableProperty.Create(
                nameof(IsAddVisible),
                typeof(bool),
                typeof(EntityListPage),
                defaultValue: false,
                defaultBindingMode: BindingMode.OneWay,
                propertyChanged: IsAddVisiblePropertyChanged);

        private static void IsAddVisiblePropertyChanged(BindableObject bindable,
            object oldObj,
            object newObj)
        {
            if (!(bindable is EntityListPage e))
                return;

            if (e.IsAddVisible)
            {
                e.SetupAddToolbarItem();
            }
        }

        /// <summary>
        /// Each call builds a new item whose command binds by name to AddCommand on the current
        /// BindingContext, and appends it after the existing items.
        /// </summary>
        private void SetupAddToolbarItem()
        {
            var addToolbarItem = new ToolbarItem
            {
                Text = CommonHelpers.LLR.Instance.MobileAdd,
                IconImageSource = ImagesHelper.Instance.Add,
                Order = ToolbarItemOrder.Primary,
            };
            addToolbarItem.SetBinding(MenuItem.CommandProperty, nameof(IEntityListViewModel.AddCommand));

            ToolbarItems.Add(addToolbarItem);
        }

        #endregion

        #region Delete

        /// <summary>
        /// Follows the same pattern as IsAddVisible: a change to true appends a new Delete item,
        /// and false leaves any added item in place.
        /// </summary>
        public bool IsDeleteVisible
        {
            get => (bool) GetValue(IsDeleteVisibleProperty);
            set => SetValue(IsDeleteVisibleProperty, value);
        }

        public static BindableProperty IsDeleteVisibleProperty =
            BindableProperty.Create(
                nameof(IsDeleteVisible),
                typeof(bool),
                typeof(EntityListPage),
                defaultValue: false,
                defaultBindingMode: BindingMode.OneWay,
                propertyChanged: IsDeleteVisiblePropertyChanged);

        private static void IsDeleteVisiblePropertyChanged(BindableObject bindable,
            object oldObj,
            object newObj)
        {
            if (!(bindable is EntityListPage e))
                return;

            if (e.IsDeleteVisible)
            {
                e.SetupDeleteToolbarItem();
            }
        }

        private void SetupDeleteToolbarItem()
        {
            var deleteToolbarItem = new ToolbarItem
            {
                Text = CommonHelpers.LLR.Instance.MobileDelete,
                Icon = ImagesHelper.Instance.Trash,
                Order = ToolbarItemOrder.Primary,
            };
            deleteToolbarItem.SetBinding(MenuItem.CommandProperty, nameof(IEntityListViewModel.DeleteCommand));

            ToolbarItems.Add(deleteToolbarItem);
        }

        #endregion

        #region Refresh

        public bool IsRefreshVisible
        {
            get => (bool) GetValue(IsRefreshButtonVisibleProperty);
            set => SetValue(IsRefreshButtonVisibleProperty, value);
        }

        /// <summary>
        /// Registered under the name IsRefreshVisible, which matches the CLR wrapper above rather
        /// than this field's name.
        /// </summary>
        public static BindableProperty IsRefreshButtonVisibleProperty =
            BindableProperty.Create(
                "IsRefreshVisible",
                typeof(bool),
                typeof(EntityListPage),
                defaultValue: false,
                defaultBindingMode: BindingMode.OneWay,
                propertyChanged: IsRefreshButtonVisiblePropertyChanged);

        private static void IsRefreshButtonVisiblePropertyChanged(BindableObject bindable, object oldObj, object newObj)
        {
            var page = bindable as EntityListPage;
            if (page == null)
                return;

            if (page.IsRefreshVisible)
            {
                page.SetupRefreshToolbarItem();
            }
        }

        /// <summary>
        /// Binds to the same RefreshCommand as the list's pull-to-refresh, so both routes run one
        /// command.
        /// </summary>
        private void SetupRefreshToolbarItem()
        {
            var refreshToolbarItem = new ToolbarItem
            {
                Text = "Refresh",
                IconImageSource = ImagesHelper.Instance.SyncTab,
                Order = ToolbarItemOrder.Primary
            };
            refreshToolbarItem.SetBinding(MenuItem.CommandProperty, nameof(IEntityListViewModel.RefreshCommand));

            ToolbarItems.Add(refreshToolbarItem);
        }

        #endregion Refresh

        #region Cancel

        /// <summary>
        /// Follows the same pattern as the other flags: a change to true adds an item, and false
        /// removes nothing.
        /// </summary>
        public static readonly BindableProperty ShowCancelProperty =
            BindableProperty.Create(
                "ShowCancel",
                typeof(bool),
                typeof(EntityListPage),
                default(bool),
                propertyChanged: ShowCancelPropertyChanged,
                defaultBindingMode: BindingMode.OneWay);

        private static void ShowCancelPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var showing = bindable as EntityListPage;
            if (showing == null)
                return;

            if (showing.ShowCancel)
            {
                showing.SetupCancelToolbarItem();
            }
        }

        public bool ShowCancel
        {
            get => (bool) GetValue(ShowCancelProperty);
            set => SetValue(ShowCancelProperty, value);
        }

        /// <summary>
        /// Inserted at index 0, unlike the appended add, delete and refresh items, so Cancel ends
        /// up first after OnBindingContextChanged. Its command binds by name to
        /// IPageViewModel.CancelCommand on the current context.
        /// </summary>
        private void SetupCancelToolbarItem()
        {
            var cancelToolbarItem = new ToolbarItem
            {
                Text = Common.Helpers.LLR.Instance.Cancel,
                Icon = ImagesHelper.Instance.Exit,
                Order = ToolbarItemOrder.Primary
            };
            cancelToolbarItem.SetBinding(MenuItem.CommandProperty, nameof(IPageViewModel.CancelCommand));

            ToolbarItems.Insert(0, cancelToolbarItem);
        }

        #endregion

        #endregion
    }
}
