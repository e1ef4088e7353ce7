/*
 * Base for cells that edit one property of a view model: the label shows the context's Title, the
 * required marker follows ShowRequired, and a context that can't support field-visibility editing
 * is unregistered from EditHelper.
 */
using Forms.Controls;
using Forms.Helpers;
using ViewModels;
using Xamarin.Forms;

namespace Forms.Views
{
    public class CustomPropertyCellBase : CustomCellBase
    {
        protected override bool AllowFieldVisibilityEditing => true;

        public CustomPropertyCellBase() : base()
        {
            DisplayName.InputTransparent = true;
            DisplayName.SetBinding(Label.TextProperty, "Title");
            RequiredBox.SetBinding(VisualElement.IsVisibleProperty, "ShowRequired");
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            var vm = BindingContext as IPropertyCellViewModel;
            if (vm == null) return;

            // Editing is dropped when the view model disallows it or when either the entity type
            // or the property name is blank.
            if (!vm.AllowFVSEditing || string.IsNullOrWhiteSpace(vm.EntityType) || string.IsNullOrWhiteSpace(vm.PropertyName))
            {
                EditHelper.Instance.UnregisterEditing(this, false, true);
            }
        }
    }
}
