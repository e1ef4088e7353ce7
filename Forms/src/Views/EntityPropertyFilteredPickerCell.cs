/*
 * Shows an entity property as a row of buttons, one for each item of the bound GenericItems list.
 * The chosen item's label appears in a status label above the buttons, and a loading row takes the
 * buttons' place while IsLoading is true. Every ItemsSource change rebuilds ButtonGrid from
 * scratch and labels each button with Item1 of SourceItemLabelConverter. A click maps the button
 * text back to an item and sets SelectedItem, whose change handler writes that item's label into
 * StatusLabel. StatusLabel moves from grid to grid across rebuilds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Common.Helpers;
using Forms.Helpers;
using Pelravel.CustomForms;
using Pelravel.Common.Visual;
using Xamarin.Forms;
using static Xamarin.Forms.VisualElement;

namespace Forms.Views
{
    public class EntityPropertyFilteredPickerCell : CustomPropertyCellBase
    {
        public static readonly BindableProperty ItemsSourceProperty
            = BindableProperty.Create(nameof(ItemsSource), typeof(IList), typeof(EntityPropertyFilteredPickerCell), propertyChanged: OnItemsSourceChanged, defaultBindingMode: BindingMode.OneWay);
        /// <summary>
        /// The default converter returns the item's ToString as the label and an empty subtext;
        /// this class only ever reads Item1.
        /// </summary>
        public static readonly BindableProperty SourceItemLabelConverterProperty
            = BindableProperty.Create(nameof(SourceItemLabelConverter), typeof(Func<object, (string,string)>), typeof(EntityPropertyFilteredPickerCell), defaultValue: new Func<object, (string, string)>(o => {
                return (o.ToString(), string.Empty);
            }), defaultBindingMode: BindingMode.OneWay);
        /// <summary>
        /// TwoWay lets a button click push the chosen item back to the bound SelectedItem source.
        /// </summary>
        public static readonly BindableProperty SelectedItemProperty
            = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(EntityPropertyFilteredPickerCell), propertyChanged: OnSelectedItemChanged, defaultBindingMode: BindingMode.TwoWay);

        public Func<object, (string, string)> SourceItemLabelConverter
        {
            get { return (Func<object, (string, string)>)GetValue(SourceItemLabelConverterProperty); }
            set { SetValue(SourceItemLabelConverterProperty, value); }
        }

        public IList ItemsSource
        {
            get { return (IList)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        protected StackLayout StatusLayout = null;
        protected Grid ButtonGrid = null;
        protected Grid LoadingGrid = null;
        protected Label StatusLabel = null;

        static void OnItemsSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            try
            {
                var picker = bindable as EntityPropertyFilteredPickerCell;
                var newList = newValue as IList;
                var converter = picker.SourceItemLabelConverter;

                // An empty or null list over a grid that already has buttons is handled in place.
                // The buttons are removed but StatusLabel is kept, and no new grid is built.
                if ((newList == null || newList.Count == 0) && picker.ButtonGrid?.ColumnDefinitions?.Count > 0)
                {
                    picker.CleanupButtonGrid(false);

                    // Row 1 holds the buttons; dropping it collapses the fixed 60-unit button row
                    // now that it is empty.
                    if (picker.ButtonGrid.RowDefinitions.Count > 1)
                    {
                        picker.ButtonGrid.RowDefinitions.RemoveAt(1);
                    }
                    return;
                }

                // Clearing every child also detaches StatusLabel, so it can be added to the grid
                // that SetupButtonGrid creates next.
                picker.CleanupButtonGrid(clearAllChildren: true);
                picker.RemoveView(picker.ButtonGrid);
                picker.SetupButtonGrid();

                // With a null list or converter, the freshly built grid is left with no columns
                // and no StatusLabel.
                if (newList == null || converter == null) { return; }

                Button newButton = null;
                int colCount = 0;
                // Batching defers layout until every column and button has been added.
                picker.ButtonGrid.BatchBegin();
                foreach (var item in newList)
                {
                    picker.ButtonGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
                    // The cell itself travels as CommandParameter, so the static click handler can
                    // find its ItemsSource and converter.
                    newButton = new PelravelButton { Text = converter(item).Item1, HorizontalOptions = LayoutOptions.FillAndExpand, FontSize = 12, CommandParameter = picker };
                    newButton.Clicked += Button_Clicked;
                    picker.ButtonGrid.Children.Add(newButton, colCount, 1);
                    colCount++;

                    newButton.SetDynamicResource(VisualElement.StyleProperty, "AppointmentButtonStyle");
                }

                if (newList.Count > 0)
                {
                    // StatusLabel sits in row 0 and spans every button column. With 3 items the
                    // buttons fill columns 0 to 2, and the label spans left 0 to right 3.
                    picker.ButtonGrid.Children.Add(picker.StatusLabel, 0, newList.Count, 0, 1);
                }
                else
                {
                    // This branch is reached only when the list is empty and the old grid had no
                    // columns, for example on the first assignment.
                    if (picker.ButtonGrid.RowDefinitions.Count > 1)
                    {
                        picker.ButtonGrid.RowDefinitions.RemoveAt(1);
                    }

                    picker.ButtonGrid.Children.Add(picker.StatusLabel);
                }

                picker.ButtonGrid.BatchCommit();
            }
            catch (NullReferenceException)
            {

            }
        }

        static void Button_Clicked(object sender, EventArgs e)
        {
            // Selection is found by matching the button text against each item's label. When
            // labels repeat, every match is assigned in turn, so the last matching item wins.
            if (sender is Button senderButton && senderButton != null && senderButton.CommandParameter is EntityPropertyFilteredPickerCell collection && collection != null)
            {
                foreach (var item in collection.ItemsSource)
                {
                    var (LabelText, SubText) = collection.SourceItemLabelConverter(item);
                    if (senderButton.Text == LabelText)
                    {
                        collection.SelectedItem = item;
                    }
                }
            }
        }

        /// <summary>
        /// Detaches Clicked and clears Command on each button before it is dropped. With
        /// clearAllChildren false only buttons are removed, so StatusLabel stays in the grid.
        /// Column definitions are always cleared.
        /// </summary>
        private void CleanupButtonGrid(bool clearAllChildren)
        {
            ButtonGrid?.BatchBegin();
            var buttonChildren = ButtonGrid?.Children
                ?.Where(x => x is Button).ToList() ?? new List<View>();
            foreach (var button in buttonChildren)
            {
                var buttonRef = (Button)button;
                buttonRef.Command = null;
                buttonRef.Clicked -= Button_Clicked;

                if (!clearAllChildren)
                {
                    ButtonGrid?.Children?.Remove(button);
                }
            }

            if (clearAllChildren)
            {
                ButtonGrid?.Children?.Clear();
            }

            ButtonGrid?.ColumnDefinitions?.Clear();
            ButtonGrid?.BatchCommit();
        }

        static void OnSelectedItemChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var picker = (EntityPropertyFilteredPickerCell)bindable;
            var converter = picker.SourceItemLabelConverter;
            // SelectedItem already holds the new value here. The label is cleared first, so a null
            // selection leaves it empty.
            var newSelectedItem = picker.SelectedItem;
            picker.StatusLabel.Text = "";
            if (newSelectedItem == null || converter == null) { return; }
            picker.StatusLabel.Text = converter(newSelectedItem).Item1;
        }

        public EntityPropertyFilteredPickerCell()
        {
            // StatusLabel is created before the bindings below, because OnSelectedItemChanged
            // writes its Text as soon as a bound value arrives.
            StatusLabel = new Label { TextColor = (Color)MobileApp.CurrentApp.Resources["DefaultTextColor"], HorizontalOptions = LayoutOptions.Center, FontSize = 20 };

            SetupLoadingGrid();
            SetupButtonGrid();

            this.SetBinding(SourceItemLabelConverterProperty, "GetDisplayString");
            this.SetBinding(ItemsSourceProperty, "GenericItems", BindingMode.OneWay);
            this.SetBinding(SelectedItemProperty, "SelectedItem", BindingMode.TwoWay);
        }

        void SetupButtonGrid()
        {
            ButtonGrid = new Grid { HorizontalOptions = LayoutOptions.FillAndExpand, ColumnSpacing = 5 };
            // Row 0 sizes to StatusLabel; row 1 is the fixed-height button row.
            ButtonGrid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            ButtonGrid.RowDefinitions.Add(new RowDefinition() { Height = 60 });
            // ButtonGrid shows only while IsLoading is false, the opposite of LoadingGrid, so the
            // two grids take turns.
            ButtonGrid.SetBinding(IsVisibleProperty, "IsLoading", converter: new BoolInversionConverter());

            AddChild(ButtonGrid);
        }
        void SetupLoadingGrid()
        {
            var loadingTextLabel = new Label
            {
                FontSize = 20,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };

            var loadingIndicator = new ActivityIndicator
            {
                IsRunning = true,
                Color = (Color)MobileApp.CurrentApp.Resources["ServiceProOrange"],
                HorizontalOptions = LayoutOptions.StartAndExpand
            };

            // LoadingGrid starts hidden; its IsLoading binding below decides visibility once a
            // context is set.
            LoadingGrid = new Grid
            {
                IsVisible = false,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ColumnSpacing = 5
            };

            // The loading grid uses the same two rows as ButtonGrid: an auto row and a 60-unit
            // row.
            LoadingGrid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            LoadingGrid.RowDefinitions.Add(new RowDefinition() { Height = 60 });
            // Two equal columns with the text end-aligned on the left and the spinner
            // start-aligned on the right put both items against the centre line.
            LoadingGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Star });
            LoadingGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Star });

            LoadingGrid.Children.Add(loadingTextLabel, 0, 0);
            LoadingGrid.Children.Add(loadingIndicator, 1, 0);

            loadingTextLabel.SetBinding(Label.TextProperty, "StatusText");
            LoadingGrid.SetBinding(VisualElement.IsVisibleProperty, "IsLoading");

            AddChild(LoadingGrid);
        }
    }
}
