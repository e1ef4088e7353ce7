/*
 * Fills an inventory cell's labels, text colors and plus/minus commands from an
 * AddedInventoryCellViewModel each time the cell gets a new binding context. When the view model
 * has a LineFive text, an extra label and row are added to the grid. Before that, the row spans
 * and margin are saved so the next binding can undo the change. Each binding first removes any
 * extra line left by the previous one, so rows and labels do not pile up when the same cell is
 * bound again.
 */
using Forms.Controls;
using Forms.ViewModels;

using Common.Helpers;
using ViewModels.Infos;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Forms.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddedInventoryCell : CustomViewCell
    {
        /// <summary>
        /// Non-null only while a LineFive label is in the grid; it and the row below are the
        /// handles the next binding uses to remove it.
        /// </summary>
        private Label _lineFiveLabel;
        private RowDefinition _lineFiveRow;
        /// <summary>
        /// Margin and row spans captured just before the extra row is added, restored exactly when
        /// it is removed.
        /// </summary>
        private Thickness _descriptionMargin;
        private int _quantityRowSpan;
        private int _plusRowSpan;
        private int _minusRowSpan;

        #region Constructors

        public AddedInventoryCell()
        {
            InitializeComponent();
        }

        #endregion

        #region Overrides

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // Any other binding context, including null, leaves the labels and commands as they
            // were.
            if (!(BindingContext is AddedInventoryCellViewModel viewModel))
            {
                return;
            }
            ValueLabel.Text = viewModel.Title;
            ValueLabel.TextColor = GetColor(viewModel.TitleColor, ((Color)MobileApp.CurrentApp.Resources["ServiceProBlue"]).ToHex());

            // Assigning the subtitle first resets any LineFour suffix from an earlier binding
            // before it may be appended again.
            DescriptionLabel.Text = viewModel.Subtitle;
            // LineFour is appended only under the Vista setting and only when it has visible text.
            if (SettingsAbstraction.Instance.IsVista && !string.IsNullOrWhiteSpace(viewModel.LineFour))
            {
                DescriptionLabel.Text += " - " + viewModel.LineFour;
            }
            DescriptionLabel.TextColor = GetColor(viewModel.SubtitleColor, ((Color)MobileApp.CurrentApp.Resources["DefaultTextColor"]).ToHex());

            QuantityLabel.TextColor = GetColor(viewModel.ImageColor, ((Color)MobileApp.CurrentApp.Resources["ServiceProBlue"]).ToHex());

            // Commands are replaced on every binding so the buttons act on the current view model,
            // not a previous one.
            MinusButton.Command = viewModel.MinusCommand;
            PlusButton.Command = viewModel.PlusCommand;

            // Teardown runs before the LineFive check, so the grid is back in its base layout
            // whether or not the new view model has a fifth line.
            if (_lineFiveLabel != null)
            {
                GridLayout.Children.Remove(_lineFiveLabel);
                GridLayout.RowDefinitions.Remove(_lineFiveRow);
                Grid.SetRowSpan(QuantityLabel, _quantityRowSpan);
                Grid.SetRowSpan(PlusButton, _plusRowSpan);
                Grid.SetRowSpan(MinusButton, _minusRowSpan);
                DescriptionLabel.Margin = _descriptionMargin;
                _lineFiveLabel = null;
                _lineFiveRow = null;
            }

            // An extra line needs a third auto-height row, so the quantity and both buttons are
            // spread over all three rows.
            if (!string.IsNullOrWhiteSpace(viewModel.LineFive))
            {
                // Because teardown already ran, these reads capture the base spans and margin,
                // never the spans of 3 set below.
                _descriptionMargin = DescriptionLabel.Margin;
                _quantityRowSpan = Grid.GetRowSpan(QuantityLabel);
                _plusRowSpan = Grid.GetRowSpan(PlusButton);
                _minusRowSpan = Grid.GetRowSpan(MinusButton);
                var label = new Label
                {
                    Text = viewModel.LineFive,
                    Margin = new Thickness(0, 0, 0, 10),
                    VerticalTextAlignment = TextAlignment.Center,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    FontSize = 14,
                };
                _lineFiveRow = new RowDefinition { Height = GridLength.Auto };
                _lineFiveLabel = label;
                GridLayout.RowDefinitions.Add(_lineFiveRow);
                // Column 1, row 2, which is the zero-based third row just added.
                GridLayout.Children.Add(label, 1, 2);
                Grid.SetRowSpan(QuantityLabel, 3);
                Grid.SetRowSpan(PlusButton, 3);
                Grid.SetRowSpan(MinusButton, 3);
                // The new bottom label now carries the 10-unit bottom margin the description had.
                DescriptionLabel.Margin = new Thickness(0, 0, 0, 0);
            }
        }

        #endregion
    }
}
