/*
 * Header cell whose primary button becomes a ">" text button in the ServiceProBlue resource
 * colour, shown and wired to SelectLineCommand once bound to an OrderLineCellCollectionViewModel.
 */
using Forms.ViewModels;
using Xamarin.Forms;

namespace Forms.Views
{
    public partial class OrderLineSectionCell : Forms.Controls.HeaderCell
    {
        public OrderLineSectionCell()
        {
            InitializeComponent();
            // Clearing the image leaves only the text set below.
            _primaryButton.Image = null;
            _primaryButton.FontSize = 20;
            _primaryButton.Text = ">";
            _primaryButton.TextColor = (Color)MobileApp.CurrentApp.Resources["ServiceProBlue"];
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            var viewModel = BindingContext as OrderLineCellCollectionViewModel;
            // A null or other binding context leaves the button's visibility and command as they
            // were.
            if (viewModel == null)
            {
                return;
            }

            _primaryButton.IsVisible = true;
            _primaryButton.Command = viewModel.SelectLineCommand;
        }
    }
}
