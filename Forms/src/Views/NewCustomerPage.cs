/*
 * Customer creation page built on the entity list page. It hides the navigation back button and
 * adds a Create button, bound to CreateCustomerCommand, to the inherited button bar.
 */
using System;
using Common.Helpers;
using Forms.Controls;
using Xamarin.Forms;

namespace Forms.Views
{
    public class NewCustomerPage : EntityListPage
    {
        protected Button CreateCustomerButton;

        public NewCustomerPage(ListViewCachingStrategy caching)
            : base(caching)
        {
            NavigationPage.SetHasBackButton(this, false);
            CreateCustomerButton = new Button
            {
                Text = LLR.Instance.Create,
                FontSize = GetDefaultNamedSizeForButton()
            };
            // A dynamic resource, so the style follows later changes to InnerButtonLayoutStyle,
            // unlike the one-time lookup in BasePage.
            CreateCustomerButton.SetDynamicResource(StyleProperty, "InnerButtonLayoutStyle");
            ButtonLayout.Children.Add(CreateCustomerButton);
            // The bar may already be in ContentLayout, so it is added only if missing, at position
            // 0, 4.
            if (!ContentLayout.Children.Contains(ButtonLayout))
            {
                ContentLayout.Children.Add(ButtonLayout, 0, 4);
            }
            CreateCustomerButton.SetBinding(Button.CommandProperty, "CreateCustomerCommand");
        }
    }
}
