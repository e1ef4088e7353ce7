/*
 * Builds an inspection results page that shows one page of questions at a time, with controls to
 * move between pages, collapse sections and complete the inspection. The constructor creates the
 * controls, lays them out and binds them by property name to the view model. When the binding
 * context becomes an InspectionResultViewModel, the page picker is filled from its page labels and
 * refilled each time the model raises InspectionPageListChanged. Page choice takes two routes: the
 * arrow buttons run the model's page commands, and the picker or a tap on the page title selects a
 * page by index.
 */
using Pelravel.CustomForms;
using Xamarin.Forms;
using Forms.Controls;
using Forms.Views;
using Common.Helpers;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Forms.ViewModels;
using System;

namespace Forms.Views
{
    /// <summary>
    /// List page whose rows come from the view model's CurrentPage, with a page switcher above the
    /// list and a Complete button in the base class's button layout.
    /// </summary>
    public class InspectionResultPage : EntityListPage
    {
        protected Grid PageLayout;
        protected Button LeftButton;
        protected Button RightButton;
        protected PelravelButton NoteButton;
        protected Button CompleteButton;
        protected Button DeleteSectionButton;

        protected PelravelPicker PagePicker;
        protected StackLayout PageLabelLayout;
        protected Xamarin.Forms.Frame PageFrame;
        protected Label PageLabel;
        protected ActivityIndicator ActivityIndicator;

        protected StackLayout InspectionLayout;
        protected PelravelListView InspectionListView;

        protected BoolToStringConverter collapseImageConverter;
        protected BoolToStringConverter faButtonTextConverter;

        protected Label CollapseButtonLabel;
        protected FAButton CollapseButtonImage;
        protected TapGestureRecognizer CollapseGestureRecognizer;

        public InspectionResultPage (ListViewCachingStrategy cachingStrategy) : base(cachingStrategy)
        {
            // The picker is shown only on UWP. On other platforms the page frame in the same grid
            // cell is shown instead, and a tap on it focuses this hidden picker, with
            // ShouldShowPickerDialogOnFocus set. Picker_OnClicked opens the searchable list in
            // ShowPickerList.
            PagePicker = new PelravelPicker () { VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center, HeightRequest = 5, RightImage = ImagesHelper.Instance.DownArrow, Title = LLR.Instance.MobileSelectAPage, IsVisible = Device.RuntimePlatform == "UWP", DisplaySearchDialog = false, IsDialogSearchEnabled = true, ShouldShowPickerDialogOnFocus = true, Picker_OnClicked = ShowPickerList };
            // On iOS the selection is committed only when the user finishes with the picker, not
            // on every scroll step, so CurrentPageIndex changes once per choice.
            PagePicker.On<iOS> ().SetUpdateMode (UpdateMode.WhenFinished);
            // Both converters key on SectionsCollapsed. When it is true, the icon is an up arrow
            // and the label offers to expand all sections; when it is false, the icon is a down
            // arrow and the label offers to collapse them.
            collapseImageConverter = new BoolToStringConverter { PositiveString = Forms.Helpers.FontIconHelper.Instance.CircleArrowUp, NegativeString = Forms.Helpers.FontIconHelper.Instance.CircleArrowDown };
            faButtonTextConverter = new BoolToStringConverter { PositiveString = LLR.Instance.MobileExpandAllSections, NegativeString = LLR.Instance.MobileCollapseAllSections };

            // The collapse controls must exist before PageSwitchLayout runs on the next lines,
            // because its grid adds them as children of its second row.
            CollapseButtonImage = new FAButton () { VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.End, FontSize = 14, HeightRequest = 25, TextColor = (Color) MobileApp.CurrentApp.Resources ["ServiceProBlue"], Padding = 0, Margin = 0 };
            CollapseButtonLabel = new Label () { VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Start, FontSize = 14, TextColor = (Color) MobileApp.CurrentApp.Resources ["ServiceProBlue"], Margin = new Thickness(0,0,0,0) };
            CollapseButtonLabel.GestureRecognizers.Add(CollapseGestureRecognizer = new TapGestureRecognizer());
            // PageSwitchLayout also creates LeftButton, RightButton, PagePicker's companions
            // PageLabel and NoteButton, so it must run before the bindings below, which would
            // otherwise hit null fields.
            ContentLayout.Children.Add (PageSwitchLayout (), 0, 1);

            // The button row is added only when no modal is showing. The Complete button is still
            // created and added to ButtonLayout, so in a modal it exists but is not placed on the
            // page.
            if (!FormsNavigator.Instance.ShowingModal) {
                ContentLayout.Children.Add (ButtonLayout, 0, 4);
            }

            CompleteButton = new Button { Text = LLR.Instance.MobileComplete, FontSize = GetDefaultNamedSizeForButton () };
            CompleteButton.SetDynamicResource (StyleProperty, "InnerButtonLayoutStyle");

            ButtonLayout.Children.Add (CompleteButton);

            this.SetBinding (TitleProperty, "Title");
            CollapseButtonImage.SetBinding (Button.CommandProperty, "CollapseCommand");
            CollapseButtonImage.SetBinding (Button.TextProperty, "SectionsCollapsed", converter: collapseImageConverter);
            CollapseButtonLabel.SetBinding (Label.TextProperty, "SectionsCollapsed", converter: faButtonTextConverter);
            CollapseGestureRecognizer.SetBinding (TapGestureRecognizer.CommandProperty, "CollapseCommand");
            CollapseButtonImage.SetDynamicResource (BackgroundColorProperty, "DefaultBackgroundColor");
            CollapseButtonLabel.SetDynamicResource (BackgroundColorProperty, "DefaultBackgroundColor");
            // The arrow buttons bind PageLeftVisible and PageRightVisible to IsEnabled, not to
            // visibility. Their visibility is set once from PagePickerEnabled in
            // OnBindingContextChanged.
            LeftButton.SetBinding (Button.CommandProperty, "PageLeftCommand");
            LeftButton.SetBinding (IsEnabledProperty, "PageLeftVisible");
            LeftButton.SetBinding (Button.TextColorProperty, "PageLeftColor");
            // Picker.SelectedIndex binds two-way by default, so picking a page writes
            // CurrentPageIndex back to the model.
            PagePicker.SetBinding (Xamarin.Forms.Picker.SelectedIndexProperty, "CurrentPageIndex");
            PagePicker.SetBinding (IsEnabledProperty, "PagePickerEnabled");
            PageLabel.SetBinding (Label.TextProperty, "CurrentPageTitle");
            RightButton.SetBinding (Button.CommandProperty, "PageRightCommand");
            RightButton.SetBinding (IsEnabledProperty, "PageRightVisible");
            RightButton.SetBinding (Button.TextColorProperty, "PageRightColor");
            EntityListView.SetBinding (Xamarin.Forms.ListView.ItemsSourceProperty, "CurrentPage");
            EntityListView.SeparatorVisibility = SeparatorVisibility.None;
            CompleteButton.SetBinding (Button.CommandProperty, "CompleteCommand");
            CompleteButton.SetBinding (IsVisibleProperty, "CompleteVisible");
 
            // A transparent selection color keeps tapped rows from being highlighted.
            EntityListView.SelectedColor = (Color) MobileApp.CurrentApp.Resources ["ServiceProTransparent"];

            ScrollToTopOnReload = true;
        }

        protected override void OnBindingContextChanged ()
        {
            base.OnBindingContextChanged ();
            // Any other binding context type leaves the picker items and button visibility as they
            // are.
            var castModel = BindingContext as InspectionResultViewModel;
            if (castModel == null) {
                return;
            }
            // Fills the picker once with the current labels and index, then subscribes so later
            // changes to the page list rebuild it. The arrows, note button and page label take
            // PagePickerEnabled only here, so later changes to that value do not reach them.
            BindPickerList (this, new PickerItemsChangedArgs (castModel.PageLabels, castModel.CurrentPageIndex));
            castModel.InspectionPageListChanged += BindPickerList;
            RightButton.IsVisible = castModel.PagePickerEnabled;
            LeftButton.IsVisible = castModel.PagePickerEnabled;
            NoteButton.IsVisible = castModel.PagePickerEnabled;
            PageLabel.IsVisible = castModel.PagePickerEnabled;
            // The note command is assigned directly rather than bound, so it points at this
            // model's NoteCommand.
            NoteButton.Command = castModel.NoteCommand;
        }

        /// <summary>
        /// Rebuilds the picker's items from scratch and selects args.SelectedIndex. The index is
        /// applied after the items are re-added, so it refers to the new list; for example, index 2
        /// with labels A, B, C selects C.
        /// </summary>
        private void BindPickerList (object sender, PickerItemsChangedArgs args)
        {
            if (PagePicker == null) {
                return;
            }
            PagePicker.Items.Clear ();
            foreach (var item in args.Items) {
                PagePicker.Items.Add (item);
            }
            PagePicker.SelectedIndex = args.SelectedIndex;
        }

        /// <summary>
        /// Returns a three-column grid with auto, star and auto widths. Row 0 holds the left arrow,
        /// the picker and page frame stacked in the middle cell, and the right arrow. Row 1 holds
        /// the collapse icon and its label.
        /// </summary>
        Grid PageSwitchLayout ()
        {
            LeftButton = new FAButton () { Text = Forms.Helpers.FontIconHelper.Instance.CircleArrowLeft, FontSize = Device.GetNamedSize (NamedSize.Large, typeof (Button)), VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.StartAndExpand };
            RightButton = new FAButton () { Text = Forms.Helpers.FontIconHelper.Instance.CircleArrowRight, FontSize = Device.GetNamedSize (NamedSize.Large, typeof (Button)), VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.EndAndExpand };

            LeftButton.SetDynamicResource (StyleProperty, "InspectionButtonStyle");
            RightButton.SetDynamicResource (StyleProperty, "InspectionButtonStyle");

            NoteButton = new FAPelravelButton () {
                Text = Forms.Helpers.FontIconHelper.Instance.InfoCircle,
                WidthRequest = 40,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                InputTransparent = false,
                BackgroundColor = (Color) MobileApp.CurrentApp.Resources ["ServiceProTransparent"],
                FontSize = Device.GetNamedSize (NamedSize.Medium, typeof (Button)),
                TextColor = (Color) MobileApp.CurrentApp.Resources ["DefaultSelectableColor"]
            };

            PageLabel = new Label { HorizontalOptions = LayoutOptions.StartAndExpand, VerticalTextAlignment = TextAlignment.Center, HorizontalTextAlignment = TextAlignment.Center, LineBreakMode = LineBreakMode.WordWrap, VerticalOptions = LayoutOptions.Center };
            PageLabel.GestureRecognizers.Add (
                new TapGestureRecognizer {
                    Command = new Command (PageTapped),
                }
            );

            // The note button takes its own width and the page title takes the rest of the frame's
            // inner grid.
            var PageLabelGrid = new Grid {
                HorizontalOptions = LayoutOptions.Center,
                Padding = 0,
                ColumnDefinitions = {
                    new ColumnDefinition { Width = GridLength.Auto},
                    new ColumnDefinition { Width = GridLength.Star}
                },
                RowDefinitions = {
                    new RowDefinition{ Height = GridLength.Auto },
                },
                Children = {
                    { NoteButton, 0, 0 },
                    { PageLabel, 1, 0 }
                }
            };
            // Tapping either the frame or the title label runs PageTapped, so the whole title area
            // opens page selection.
            PageFrame = new Xamarin.Forms.Frame { Padding = new Thickness(0, 0, 10, 0), OutlineColor = (Color) MobileApp.CurrentApp.Resources ["ServiceProBlue"], Content = PageLabelGrid, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.Center };
            PageFrame.GestureRecognizers.Add (
                new TapGestureRecognizer {
                    Command = new Command (PageTapped),
                }
            );
            PageFrame.SetDynamicResource (BackgroundColorProperty, "DefaultBackgroundColor");

            PageLayout = new Grid {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = 2,
                ColumnSpacing = 2,
                RowSpacing = 0,
                StyleId = "SecondItemRD", // UI Testing only,
                ColumnDefinitions = {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star) },
                    new ColumnDefinition { Width = GridLength.Auto }
                },
                RowDefinitions = {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                },
                Children = {
                     { LeftButton, 0, 0 },
                     { PagePicker, 1, 0 },
                     { PageFrame, 1, 0 },
                     { RightButton, 2, 0 },
                     { CollapseButtonImage, 0, 1 },
                     { CollapseButtonLabel, 1, 1 }
                }
            };

            return PageLayout;
        }

        /// <summary>
        /// Focuses the picker even where it is not visible, so the title frame can act as the
        /// picker's trigger on platforms that hide it.
        /// </summary>
        void PageTapped ()
        {
            this.PagePicker.Focus ();
        }

        /// <summary>
        /// Opens a modal searchable list built on the same picker instance, so it works from the
        /// picker's current items.
        /// </summary>
        public async void ShowPickerList (object sender, EventArgs e)
        {
            await FormsNavigator.Instance.PushModalAsync (new SearchablePickerListViewPage (PagePicker, true));
        }
    }
}
