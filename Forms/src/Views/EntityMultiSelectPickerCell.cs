/*
 * Shows a full-height editor that refuses focus: each time it gains focus it is unfocused again,
 * so it can be displayed but not typed into.
 */
using Pelravel.CustomForms;
using Pelravel.Localization.Interfaces;
using Xamarin.Forms;

namespace Forms.Views
{
    public class EntityMultiSelectPickerCell : CustomPropertyCellBase
    {
        protected PelravelEditor EditorItem;

        public EntityMultiSelectPickerCell()
        {
            EditorItem = new PelravelEditor
            {
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            AddChild(EditorItem);
        }

        private void EditorItem_Focused(object sender, FocusEventArgs e)
        {
            EditorItem.Unfocus();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The handler is attached only while the cell appears and is removed on disappearing,
            // so a hidden cell holds no handler on the editor.
            EditorItem.Focused += EditorItem_Focused;
        }

        protected override void OnDisappearing()
        {
            EditorItem.Focused -= EditorItem_Focused;
            base.OnDisappearing();
        }
    }
}
