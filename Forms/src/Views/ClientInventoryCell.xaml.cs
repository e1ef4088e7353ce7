/*
 * Lays out a list cell for an inventory item and builds its context menu from the bound
 * ClientInventoryCellViewModel. On each binding-context change, the grid is rearranged for phones
 * or other idioms. The menu is then rebuilt with a delete action when the item allows it, and a
 * make-repair-item action when the setting permits. AddContextAction adds each menu item.
 */
using Forms.ViewModels;
using Common.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Forms.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ClientInventoryCell : Controls.CustomViewCell
    {
        public ClientInventoryCell()
        {
            InitializeComponent();
            // On UWP the image gets a fixed 40 by 40 size, set once at construction.
            if (Device.RuntimePlatform == Device.UWP)
            {
                CellImage.WidthRequest = 40;
                CellImage.HeightRequest = 40;
            }
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            var context = this.BindingContext as ClientInventoryCellViewModel;
            // A null context, or one of another type, leaves the layout and menu untouched.
            if (context == null)
            {
                return;
            }

            if (Device.Idiom == TargetIdiom.Phone)
            {
                // On phones two auto-height rows are appended, the labels drop to rows 3 and 4 in
                // column 1, and the image spans all five rows.
                GridLayout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                GridLayout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                Grid.SetRow(ExtraTextLabel1, 3);
                Grid.SetColumn(ExtraTextLabel1, 1);
                Grid.SetRow(ExtraTextLabel2, 4);
                Grid.SetColumn(ExtraTextLabel2, 1);

                Grid.SetRowSpan(CellImage, 5);
            }
            else
            {
                // Other idioms place both labels in column 2 beside the content: label 2 in row 0,
                // label 1 from row 1 across three rows, both vertically centred.
                GridLayout.Padding = new Thickness(3, 3, 20, 3);

                Grid.SetRow(ExtraTextLabel2, 0);
                Grid.SetRow(ExtraTextLabel1, 1);
                Grid.SetRowSpan(ExtraTextLabel1, 3);
                Grid.SetColumn(ExtraTextLabel1, 2);
                Grid.SetColumn(ExtraTextLabel2, 2);

                ExtraTextLabel1.VerticalTextAlignment = TextAlignment.Center;
                ExtraTextLabel2.VerticalTextAlignment = TextAlignment.Center;

                // iOS gets an explicit layout pass after the row and column changes.
                if (Device.RuntimePlatform == Device.iOS)
                    GridLayout.ForceLayout();
            }

            // Clearing first keeps actions from a previously bound context from remaining on the
            // cell.
            ContextActions?.Clear();
            MenuItem deleteMenu;
            if (context.CanDelete)
            {
                deleteMenu = new MenuItem()
                {
                    Text = LLR.Instance.Delete,
                    IsDestructive = true,
                    Command = context.DeleteCommand
                };
                AddContextAction(deleteMenu);
            }

            CellImage.VerticalOptions = LayoutOptions.Center;
            // A disabled setting or an item already typed "repair item" ends here, keeping only
            // the delete action if one was added.
            if (!SettingsAbstraction.Instance.MobileAllowEquipmentRepairItemTransition || context.ItemTypeString == "repair item")
                return;

            MenuItem promoteMenu = GetPromoteContextAction(context);
            if (promoteMenu != null)
                AddContextAction(promoteMenu);

            // This also removes the delete action. It is reached only when the repair-item
            // transition is allowed and the item is not already a repair item, because the return
            // above skips it otherwise.
            if (context.IsDataMissing)
                ContextActions?.Clear();
        }

        MenuItem GetPromoteContextAction(ClientInventoryCellViewModel context)
        {
            // A null result is skipped by the caller.
            if (context == null)
                return null;
            return new MenuItem
            {
                Command = context.PromoteCommand,
                CommandParameter = context.EntityId,
                Text = LLR.Instance.MakeRepairItem
            };
        }

        /// <summary>
        /// A null menu is ignored, so callers may pass a possibly null item directly.
        /// </summary>
        void AddContextAction(MenuItem menu = null)
        {
            try
            {
                if (menu != null)
                    ContextActions?.Add(menu);
            }
            catch (System.NullReferenceException)
            {
                // This happens if we ending up attempting to add a promote menu item to the cell's ContextActions before the view is ready to do so.
            }
        }
    }
}
