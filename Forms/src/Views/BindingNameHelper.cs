/*
 * Holds AttachmentListViewModel property names as constants, so binding paths follow renames of
 * those properties.
 */
namespace Forms.Views
{
    public class BindingNameHelper
    {
        public const string SelectedItem = nameof(ViewModels.AttachmentListViewModel.SelectedItem);
        public const string Contents = nameof(ViewModels.AttachmentListViewModel.Contents);

        public BindingNameHelper()
        {
        }
    }
}
