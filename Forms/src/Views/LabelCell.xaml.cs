/*
 * Binds this list cell to a LabelCellViewModel on each binding change: the edit button gets the
 * edit command, and a delete context action is rebuilt only when deletion is allowed.
 */
using Common.Helpers;
using Forms.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Forms.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LabelCell : Forms.Controls.CustomViewCell
    {
        /// <summary>
        /// The delete item this cell added, so the next rebind can remove it before adding another.
        /// </summary>
        MenuItem menuDeleteItem;

        public LabelCell()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // Any other binding context, null included, leaves the current wiring unchanged.
            var vm = BindingContext as LabelCellViewModel;
            if (vm == null)
            {
                return;
            }

            GridLayout.InputTransparent = false;
            EditButton.Command = vm.EditCommand;

            // Removing the old item first stops a reused cell from gaining duplicate delete
            // actions or keeping one after rebinding to an item that cannot be deleted.
            if (menuDeleteItem != null)
            {
                ContextActions?.Remove(menuDeleteItem);
                menuDeleteItem = null;
            }

            if (vm.CanDelete)
            {
                var menuDelete = new MenuItem()
                {
                    Text = LLR.Instance.Delete,
                    IsDestructive = true,
                    Command = vm.DeleteCommand
                };

                AddContextAction(menu: menuDelete);
                menuDeleteItem = menuDelete;
            }
        }

        void AddContextAction(MenuItem menu = null)
        {
            try
            {
                if (menu != null)
                {
                    ContextActions?.Add(menu);
                }
            }
            catch (System.NullReferenceException)
            {
                
            }
        }
    }
}
