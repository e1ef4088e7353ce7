/*
 * Lays out a checkbox list cell each time its binding context becomes an EntityCellViewModel. It
 * moves the extra text label to suit phones or larger screens, and gives the cell a delete context
 * action only when the item allows deletion.
 */
using Common.Helpers;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Forms.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TaskLineCheckboxCell : Controls.CustomViewCell
    {
        public TaskLineCheckboxCell()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // Any other binding context, null included, leaves the layout and context actions as
            // they were.
            if (!(BindingContext is ViewModels.EntityCellViewModel item))
            {
                return;
            }
            if (Device.Idiom == TargetIdiom.Phone)
            {
                // On phones the extra text goes into a new third row under column 1, so the image
                // and checkbox span all three rows.
                GridLayout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                Grid.SetRow(ExtraTextLabel, 2);
                Grid.SetColumn(ExtraTextLabel, 1);
                Grid.SetRowSpan(CellImage, 3);
                Grid.SetRowSpan(CellCheckBox, 3);
            }
            else
            {
                // On other idioms column 2 takes the remaining width, and the extra text spans
                // both rows there.
                GridLayout.ColumnDefinitions[2].Width = GridLength.Star;
                Grid.SetRowSpan(ExtraTextLabel, 2);
                Grid.SetColumn(ExtraTextLabel, 2);
            }

            // Clearing first stops a reused cell from keeping the delete action of an item it was
            // bound to earlier.
            ContextActions?.Clear();
            if (item.CanDelete)
            {
                var menu = new MenuItem()
                {
                    Text = LLR.Instance.Delete,
                    IsDestructive = true,
                    Command = item.DeleteCommand
                };
                AddContextAction(menu);
            }

            CellCheckBox.VerticalOptions = LayoutOptions.Center;
        }

        /// <summary>
        /// A null menu adds nothing, and a NullReferenceException raised while adding is caught and
        /// ignored.
        /// </summary>
        private void AddContextAction(MenuItem menu = null)
        {
            try
            {
                if (menu != null)
                {
                    ContextActions?.Add(menu);
                }
            }
            catch (NullReferenceException)
            {
                // Things happen
            }
        }
    }
}
