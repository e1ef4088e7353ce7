/*
 * A serial-number cell: an entry bound two-way to "SerialNumberString", a check button that runs
 * "VerifySerialNumberCommand", and a scan button that runs "ScanCommand". Enabled and visible
 * states, the entry's border color and the check button's tint all come from view model
 * properties. When the binding context becomes an EntityParsableStringCellViewModel, the entry's
 * maximum length is set from it.
 */
using Common.Helpers;
using Forms.ViewModels;

using Pelravel.CustomForms;
using Xamarin.Forms;
using static Xamarin.Forms.VisualElement;

namespace Forms.Views
{
    public class EntitySerialNumberCell : CustomPropertyCellBase
    {
        protected PelravelEntry EntryItem;
        protected PelravelButton CellButton;
        protected PelravelButton ScanButton;

        /// <summary>
        /// Static, so the two resource colors are read once and this converter is shared by every
        /// cell. It maps "CellButtonEnabled" to one of the two hex colors for the check button's
        /// tint.
        /// </summary>
        static readonly BoolToColorConverter _disabledColorConverter = new BoolToColorConverter
        {
            NegativeColor = ((Color)MobileApp.CurrentApp.Resources["ServiceProLabelGray"]).ToHex(),
            PositiveColor = ((Color)MobileApp.CurrentApp.Resources["ServiceProBlue"]).ToHex()
        };

        public EntitySerialNumberCell()
        {
            EntryItem = new PelravelEntry
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            CellButton = new PelravelButton
            {
                HorizontalOptions = LayoutOptions.End,
                WidthRequest = Helpers.DeviceHelper.OnPlatform(40, 40, 50),
                Image = ImagesHelper.Instance.Check
            };

            ScanButton = new PelravelButton {Text = LLR.Instance.MobileScan, VerticalOptions = LayoutOptions.Center};

            EntryItem.SetBinding(VisualElement.IsEnabledProperty, "IsEnabled");
            // TwoWay pushes the typed text back into SerialNumberString, so the view model sees
            // each edit.
            EntryItem.SetBinding(Entry.TextProperty, "SerialNumberString", BindingMode.TwoWay);
            EntryItem.SetBinding(PelravelEntry.BorderColorProperty, "BorderColor");
            ScanButton.SetBinding(Button.CommandProperty, "ScanCommand");
            ScanButton.SetBinding(IsVisibleProperty, "ScanButtonVisible");

            CellButton.SetBinding(Button.CommandProperty, "VerifySerialNumberCommand");
            // The tint follows the same flag that enables the button, so a disabled check looks
            // different.
            CellButton.SetBinding(PelravelButton.ImageColorProperty, new Binding("CellButtonEnabled", converter: _disabledColorConverter));
            CellButton.SetBinding(VisualElement.IsEnabledProperty, "CellButtonEnabled");
            CellButton.SetBinding(IsVisibleProperty, "CellButtonVisible");

            // The entry fills the star column; each button sits in an auto-width column that takes
            // only the width it needs.
            Grid grid = new Grid
            {
                ColumnDefinitions = new ColumnDefinitionCollection {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Auto }
                },
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            // Entry, check button and scan button fill columns 0, 1 and 2 of the single row.
            grid.Children.Add(EntryItem, 0, 0);
            grid.Children.Add(CellButton, 1, 0);
            grid.Children.Add(ScanButton, 2, 0);

            AddChild(grid);
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            if (!(BindingContext is EntityParsableStringCellViewModel bindingContext))
            {
                return;
            }

            // MaxLength is applied only to an enabled cell with a positive limit; zero or less
            // means no limit is set. Otherwise the entry is reset to no limit, so a recycled cell
            // does not keep its old limit.
            if (bindingContext.IsEnabled && bindingContext.MaxLength > 0)
            {
                EntryItem.MaxLength = bindingContext.MaxLength;
            }
            else
            {
                EntryItem.MaxLength = int.MaxValue;
            }
        }
    }
}
