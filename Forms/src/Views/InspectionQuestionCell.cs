/*
 * Shows one inspection question as a list cell, with a question label, a required marker, an info
 * button and a comment editor inside a framed grid. The constructor sets bindings and theme colors
 * once. OnBindingContextChanged copies per-question values from an
 * InspectionQuestionResultViewModel each time the cell gets a new item. Subclasses add their
 * answer control with AddChild and may replace the label text with SetQuestionLabel.
 */
using Pelravel.CustomForms.Converters;
using Forms.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Forms.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InspectionQuestionCell : ViewCell
    {
        protected const int DefaultControlHeight = 35;

        /// <summary>
        /// This converter is static, so every cell shares one instance; it turns the view model's
        /// WordWrap flag into a line break mode.
        /// </summary>
        private static BoolToLineBreakModeConverter _wrapConverter = new BoolToLineBreakModeConverter();

        private TapGestureRecognizer _labelTap;

        protected Grid Grid => GridLayout;

        public InspectionQuestionCell()
        {
            InitializeComponent();

            RequiredBox.SetBinding(BoxView.IsVisibleProperty, "ShowRequired");

            InfoButton.Margin = new Thickness(0, 10, 0, 0);

            // The two-way binding writes typed comments back to CommentValue.
            Comment.SetBinding(Editor.TextProperty, nameof(InspectionQuestionResultViewModel.CommentValue), BindingMode.TwoWay);
            Comment.SetBinding(VisualElement.IsEnabledProperty, nameof(InspectionQuestionResultViewModel.IsEnabled), BindingMode.TwoWay);

            QuestionLabel.Margin = new Thickness(0, 10, 10, 0);
            QuestionLabel.SetBinding(Label.LineBreakModeProperty, nameof(InspectionQuestionResultViewModel.WordWrap), 
            converter: _wrapConverter);

            FrameLayout.Margin = new Thickness(10, 0, 10, 0);
            FrameLayout.Padding = new Thickness(10, 0, 10, 0);
            // Dynamic resources let a runtime theme change recolor existing cells without
            // rebinding them.
            QuestionLabel.SetDynamicResource(Label.TextColorProperty, nameof(StyleTemplates.DefaultTextColor));
            GridLayout.SetDynamicResource(VisualElement.BackgroundColorProperty, nameof(StyleTemplates.DefaultQuestionBackgroundColor));
            FrameLayout.SetDynamicResource(VisualElement.BackgroundColorProperty, nameof(StyleTemplates.DefaultQuestionBackgroundColor));
            FrameLayout.SetDynamicResource(Frame.BorderColorProperty, nameof(StyleTemplates.QuestionBorderColor));

            // On UWP the frame's content becomes the cell's view and FrameLayout is set to null,
            // so later code must not assume the frame exists there.
            if (Device.RuntimePlatform == "UWP")
            {
                var content = FrameLayout.Content;
                FrameLayout.Content = null;
                View = content;
                FrameLayout = null;
            }
            
        }

        protected void AddChild(View view)
        {
            view.Margin = new Thickness(
                left: 0,
                top: 0,
                right: 10,
                bottom: 0);
            // Places the view in row 1, starting at column 1 and spanning two columns, up to
            // column 3.
            GridLayout.Children.Add(view, 1, 3, 1, 2);
            GridLayout.IsClippedToBounds = true;
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // These are one-time assignments, not bindings, so they refresh only when the context
            // changes. A context of any other type leaves the previous values in place.
            if (BindingContext is InspectionQuestionResultViewModel viewModel)
            {
                QuestionLabel.Text = viewModel.Title;

                InfoButton.Command = viewModel.NoteCommand;

                Comment.IsVisible = viewModel.HasComment;
                Comment.Placeholder = viewModel.InspectionQuestion.CommentLabel;

                // One tap recognizer is kept per cell; its command follows the current view model.
                if (_labelTap == null)
                {
                    _labelTap = new TapGestureRecognizer();
                    QuestionLabel.GestureRecognizers.Add(_labelTap);
                }
                _labelTap.Command = viewModel.LabelCommand;
            }
        }

        protected void SetQuestionLabel(string text)
        {
            // Blank or whitespace text is ignored, so the current title stays.
            if (QuestionLabel != null && !string.IsNullOrWhiteSpace(text))
            {
                QuestionLabel.Text = text;
            }
        }
    }
}
