/*
 * A review cell that shows an inspection question or label with its answer on the first row and a
 * comment on the second. A blue bar sits to their left, and its width grows with the Depth
 * property so nested items are indented. Label texts and visibility are bound to the view model.
 * On each binding change the cell sizes the bar from Depth and sets comment visibility before the
 * base handling runs. Editing is unregistered for the cell when it is built.
 */
using Common.Helpers;
using Forms.Helpers;
using Forms.ViewModels;
using Xamarin.Forms;
using static Xamarin.Forms.VisualElement;

namespace Forms.Views
{
    public class InspectionReviewCell : CustomPropertyCellBase
    {
        /// <summary>
        /// Depth defaults to 1 and binds two-way. The bar width is Depth times 20, so the default
        /// gives 20 units.
        /// </summary>
        public static readonly BindableProperty DepthProperty =
            BindableProperty.Create(
                "Depth",
                typeof(int),
                typeof(InspectionReviewCell),
                1,
                BindingMode.TwoWay
            );

        protected Label QuestionOrLabel;
        protected Label Answer;
        protected Label Comment;
        protected Grid CellGrid;
        protected BoxView boxView;

        public int Depth
        {
            get { return (int)GetValue(DepthProperty); }
            set { SetValue(DepthProperty, value); }
        }

        public InspectionReviewCell() : base()
        {
            // Binds Depth to the binding context's property of the same name, so each item
            // supplies its own nesting level.
            this.SetBinding(DepthProperty, nameof(Depth));

            QuestionOrLabel = new Label()
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.Start,
                FontSize = 16,
                Margin = new Thickness(10, 0, 0, 0),
                FontAttributes = FontAttributes.Bold,
                LineBreakMode = LineBreakMode.WordWrap
            };

            Answer = new Label()
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                FontSize = 16,
                Margin = new Thickness(5, 0, 0, 0),
                LineBreakMode = LineBreakMode.WordWrap
            };

            Comment = new Label()
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                FontSize = 10,
                Margin = new Thickness(10, 0, 0, 0),
                LineBreakMode = LineBreakMode.WordWrap
            };

            boxView = new BoxView()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Fill,
                BackgroundColor = (Color)MobileApp.CurrentApp.Resources["ServiceProBlue"]
            };


            CellGrid = new Grid()
            {
                VerticalOptions = LayoutOptions.Start,
                Margin = 0,
                Padding = 0,
                ColumnSpacing = 0,
                RowSpacing = 0
            };

            CellGrid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            CellGrid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            
            // Column 0 sizes itself to the bar, and columns 1 and 2 split the remaining width
            // equally between the question and the answer.
            CellGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });
            CellGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Star });
            CellGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Star });

            // The bar spans both rows in column 0. The question and answer share row 0, and the
            // comment spans columns 1 and 2 in row 1.
            CellGrid.Children.Add(boxView, 0, 1, 0, 2);
            CellGrid.Children.Add(QuestionOrLabel, 1, 2, 0, 1);
            CellGrid.Children.Add(Answer, 2, 3, 0, 1);
            CellGrid.Children.Add(Comment, 1, 3, 1, 2);

            //Bindings
            QuestionOrLabel.SetBinding(Label.TextProperty, nameof(InspectionReviewCellViewModel.QuestionOrLabel));
            Answer.SetBinding(Label.TextProperty, nameof(InspectionReviewCellViewModel.Answer));
            Answer.SetBinding(IsVisibleProperty, nameof(InspectionReviewCellViewModel.AnswerVisible));
            Comment.SetBinding(IsVisibleProperty, nameof(InspectionReviewCellViewModel.CommentVisible));
            Comment.SetBinding(Label.TextProperty, nameof(InspectionReviewCellViewModel.Comment));

            EditHelper.Instance.UnregisterEditing(this, true, true);

            View = CellGrid;
        }

        protected override void OnBindingContextChanged()
        {
            var vm = BindingContext as InspectionReviewCellViewModel;

            // Without a matching view model the method returns before calling the base, so the bar
            // width and comment visibility keep their earlier values.
            if(vm == null)
            {
                return;
            }

            // For example, Depth 3 gives a bar 60 units wide.
            boxView.WidthRequest = Depth * 20;
            Comment.IsVisible = vm.CommentVisible;

            base.OnBindingContextChanged();
        }
    }
}
