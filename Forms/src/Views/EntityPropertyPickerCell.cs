/*
 * Shows an entity property as a picker whose items and selected index are bound two-way to the
 * view model. A tap opens a searchable modal list instead of the native picker. When
 * MobileIsAlnodor is off, only the picker is added. Otherwise a grid places the picker beside a
 * navigation button whose command comes from NavigationAction and whose parameter comes from
 * ItemFormNavigate.
 */
using System;
using Common.Extensions;
using Common.Helpers;
using Forms.Helpers;
using Pelravel.CustomForms;
using Pelravel.Common.Visual;
using Xamarin.Forms;
using static Xamarin.Forms.VisualElement;

namespace Forms.Views
{
    /// <summary>
    /// Drop-down list bound to GenericItems and SelectedIndex. When MobileIsAlnodor is set, a
    /// button beside it navigates to the chosen record.
    /// </summary>
    public class EntityPropertyPickerCell : CustomPropertyCellBase
    {
        protected PelravelPicker EntityPicker = null;
        protected PelravelButton ImageButton = null;

        public EntityPropertyPickerCell() : base()
        {
            DisplayName.SetBinding(Label.TextColorProperty, "TitleColor");

            // Picker_OnClicked routes taps to ShowPickerList, so selection happens in the modal
            // page that wraps this picker.
            EntityPicker = new PelravelPicker(null)
            {
                ConvertToDisplayItemFunction = DisplayStringHelper.Instance.Convert,
                MinItemsBeforeDialogSearchEnabled = 15,
                RightImage = ImagesHelper.Instance.DownArrow,
                ItemDisplayBinding = new Binding("Title"),
                Picker_OnClicked = ShowPickerList,
            };

            //Bind to the ViewModel
            EntityPicker.SetBinding(Picker.ItemsSourceProperty, "GenericItems", BindingMode.OneWay);
            EntityPicker.SetBinding(Picker.SelectedIndexProperty, "SelectedIndex", BindingMode.TwoWay);
            EntityPicker.SetBinding(VisualElement.IsEnabledProperty, "IsEnabled");

            // On iOS, WhenFinished makes the selected index update only once the user finishes
            // with the picker, not on every scroll.
            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Picker.SetUpdateMode(EntityPicker.On<Xamarin.Forms.PlatformConfiguration.iOS>(), Xamarin.Forms.PlatformConfiguration.iOSSpecific.UpdateMode.WhenFinished);

            // Without MobileIsAlnodor, ImageButton stays null and the picker is the only child.
            if (!SettingsAbstraction.Instance.MobileIsAlnodor)
            {
                AddChild(EntityPicker);
                return;
            }

            // The button is 50 wide on the first two platforms and 70 on the third; the same value
            // is used for the grid column.
            var imageButtonWidth = DeviceCompat.OnRuntimePlatform(50, 50, 70);

            ImageButton = new PelravelButton
            {
                WidthRequest = imageButtonWidth,
                HeightRequest = 50
            };

            ImageButton.SetBinding(PelravelButton.ImageSourceProperty, "ImageNavigate");
            ImageButton.SetBinding(IsVisibleProperty, "ShouldDisplay");
            ImageButton.SetBinding(PelravelButton.CommandParameterProperty, "ItemFormNavigate");
            // NavigationAction is turned into a command by the converter, and ItemFormNavigate
            // becomes that command's parameter.
            ImageButton.SetBinding(PelravelButton.CommandProperty, "NavigationAction", converter: new ActionToCommandConverter());

            // The picker takes the star column and the button the auto column; Auto sizing follows
            // the button's WidthRequest.
            var layout = new Grid
            {
                RowDefinitions = new RowDefinitionCollection()
                {
                    new RowDefinition {Height = new GridLength(1, GridUnitType.Auto)}
                },
                ColumnDefinitions = new ColumnDefinitionCollection()
                {
                    new ColumnDefinition {Width = new GridLength(1, GridUnitType.Star)},
                    new ColumnDefinition {Width = new GridLength(imageButtonWidth, GridUnitType.Auto) },
                },
                IsClippedToBounds = true,
                ColumnSpacing=0,
                Children =
                {
                    {EntityPicker, 0, 0},
                    {ImageButton, 1, 0},
                }
            };

            AddChild(layout);
        }

        protected override void OnBindingContextChanged()
        {
            // The picker's bindings are removed before base propagation runs, so the picker is not
            // re-evaluated against the null context.
            if (this.BindingContext == null)
            {
                EntityPicker.RemoveBinding(Picker.ItemsSourceProperty);
                EntityPicker.RemoveBinding(Picker.SelectedIndexProperty);
                EntityPicker.RemoveBinding(VisualElement.IsEnabledProperty);
            }

            base.OnBindingContextChanged();
        }

        /// <summary>
        /// This is async void because it serves as a click callback. It pushes a modal
        /// SearchablePickerListViewPage built around EntityPicker.
        /// </summary>
        public async void ShowPickerList(object sender, EventArgs e)
        {
            await FormsNavigator.Instance.PushModalAsync(new SearchablePickerListViewPage(EntityPicker, true));
        }
    }
}
