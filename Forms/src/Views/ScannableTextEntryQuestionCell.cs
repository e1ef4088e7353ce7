/*
 * Renders a text question that can also be filled by scanning. The constructor only builds and
 * binds the entry and the scan button. The layout is chosen each time the binding context changes,
 * based on platform and on whether the question is enabled. Enabled questions get the entry with
 * the scan button beside it and disabled ones just the entry. On UWP, a disabled question with a
 * value is shown as a colored label instead.
 */
using ViewModels;
using Forms.ViewModels;
using Pelravel.CustomForms;
using Xamarin.Forms;
using Common.Helpers;
using Forms.Converters;
using Forms.Views;

namespace Forms.Views
{
    public class ScannableTextEntryQuestionCell : InspectionQuestionCell
    {
        protected PelravelEntry EntryItem;

        protected PelravelButton ScanButton;

        public ScannableTextEntryQuestionCell()
        {
            EntryItem = new PelravelEntry { Keyboard = Keyboard.Text, Text = "GOTCHA", HorizontalOptions = LayoutOptions.FillAndExpand };
            EntryItem.SetBinding(Entry.TextProperty, "ValueAsString");
            EntryItem.SetBinding(VisualElement.IsEnabledProperty, "IsEnabled");

            ScanButton = new PelravelButton { Text = LLR.Instance.MobileScan, VerticalOptions = LayoutOptions.Center, WidthRequest = 70, HorizontalOptions = LayoutOptions.End };
            ScanButton.SetBinding(Button.CommandProperty, "ScanCommand");
            ScanButton.SetBinding(VisualElement.IsVisibleProperty, "ScanButtonVisible");
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // Contexts of any other type add none of the views built here.
            if (!(BindingContext is ScannableTextEntryQuestionViewModel bindingContext)) return;

            EntryItem.CaseSensitivity = StringToCaseSensitivityConverter.Convert(bindingContext.CaseSensitivity);
            // A null MaxStringLength becomes int.MaxValue, which leaves the length effectively
            // unlimited.
            EntryItem.MaxLength = bindingContext.MaxStringLength ?? int.MaxValue;

            if (Device.RuntimePlatform == Device.UWP && !string.IsNullOrEmpty(bindingContext.ValueAsString) && !bindingContext.IsEnabled)
            {
                // The label's color comes from ValueTextColor, parsed as a hex string.
                var label = new Label { TextColor = Color.FromHex(bindingContext.ValueTextColor), Text = bindingContext.ValueAsString, VerticalOptions = LayoutOptions.FillAndExpand };
                AddChild(label);
                return;
            }

            if (!bindingContext.IsEnabled)
            {
                AddChild(EntryItem);
                return;
            }

            var stack = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.FillAndExpand };
            stack.Children.Add(EntryItem);
            stack.Children.Add(ScanButton);
            AddChild(stack);
        }
    }
}
