/*
 * Base cell for question rows. It adds an Auto-width column to the layout and binds the title
 * label's text, line wrapping and tap command, plus the required marker's visibility, to view
 * model properties by name. Field-visibility editing is always off, while subclasses can set label
 * editing.
 */
using Pelravel.CustomForms.Converters;
using Forms.Controls;
using Xamarin.Forms;
using static Xamarin.Forms.VisualElement;
using Pelravel.CustomForms;
using Forms.ViewModels;
using Forms.Helpers;

namespace Forms.Views
{
    public abstract class AbstractQuestionCell : CustomCellBase
    {
        static BoolToLineBreakModeConverter _converter = new BoolToLineBreakModeConverter();

        protected override bool AllowFieldVisibilityEditing
        {
            get
            {
                return false;
            }
        }

        protected override bool AllowLabelEditing
        {
            get;
            set;
        }

        protected TapGestureRecognizer LabelTapGesture;

        protected AbstractQuestionCell()
        {
            ViewLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });
            DisplayName.GestureRecognizers.Add(LabelTapGesture = new TapGestureRecognizer());

            // The bool WordWrap is turned into a LineBreakMode through one converter shared by
            // every cell.
            DisplayName.SetBinding(Label.LineBreakModeProperty, "WordWrap", converter: _converter);
            DisplayName.SetBinding(Label.TextProperty, "Title");
            RequiredBox.SetBinding(IsVisibleProperty, "ShowRequired");
            LabelTapGesture.SetBinding(TapGestureRecognizer.CommandProperty, "LabelCommand");
        }
    }
}
