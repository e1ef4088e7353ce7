/*
 * Entity list page for equipment that adds a make-repair-item button. The button is created the
 * first time an EquipmentViewModel becomes the binding context. Its style and command are bound to
 * that view model. Its layout is placed in ContentLayout only when no modal is showing and the
 * view model asks for the button. Later context changes reuse the same button and pick up the new
 * bindings.
 */
using System.Diagnostics.CodeAnalysis;
using Common.Database;
using Common.Extensions;
using Common.Models;
using Common.Models.Generated;
using Common.Helpers;
using Forms.ViewModels;
using Microsoft.AppCenter.Crashes;
using Xamarin.Essentials;
using Xamarin.Forms;
using Plugin.Media;
using Plugin.Media.Abstractions;

namespace Forms.Views.Equipment
{
    public class EquipmentPage : EntityListPage
    {
        protected Button MakeRepairItemButton;
        public EquipmentPage(ListViewCachingStrategy cachingStrategy) : base(cachingStrategy)
        {
        }

        /// <summary>
        /// Runs on every binding context change; the repair item button is built once and its bindings
        /// follow each new EquipmentViewModel that is bound.
        /// </summary>
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // Any other context type gives null and leaves the page without a button.
            var bindingContext = BindingContext as EquipmentViewModel;

            if (bindingContext == null)
            {
                return;
            }

            if (this.MakeRepairItemButton == null)
            {
                SetupButtonView();
            }
            // The Contains check stops ButtonLayout from being added a second time when the
            // binding context changes again.
            if ((!FormsNavigator.Instance.ShowingModal) && bindingContext.ShowRepairItemButtonView
                && !ContentLayout.Children.Contains(this.ButtonLayout))
            {
                ContentLayout.Children.Add(this.ButtonLayout, 0, 1, 4, 5);
            }
        }
        protected void SetupButtonView()
        {
            // This Style is only a starting value. The binding set below replaces it with
            // ServiceableItemSaveButton once an EquipmentViewModel is bound.
            this.MakeRepairItemButton = new Button
            {
                Text = LLR.Instance.MakeRepairItemFromEquipmentButton,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                FontSize = GetDefaultNamedSizeForButton(),
                Style = (Style)MobileApp.CurrentApp.Resources["InnerButtonLayoutStyle"],
            };
            this.MakeRepairItemButton.SetBinding(VisualElement.StyleProperty, nameof(EquipmentViewModel.ServiceableItemSaveButton));
            this.MakeRepairItemButton.SetBinding(Button.CommandProperty, nameof(EquipmentViewModel.MakeRepairItemCommand));
            this.ButtonLayout.Children.Add(this.MakeRepairItemButton);
            // The modal state is checked once, at setup. If a modal is showing then, ButtonLayout
            // never gets its visibility binding.
            if (!FormsNavigator.Instance.ShowingModal)
            {
                this.ButtonLayout.SetBinding(VisualElement.IsVisibleProperty, nameof(EquipmentViewModel.ShowRepairItemButtonView));
            }
        }
    }
}
