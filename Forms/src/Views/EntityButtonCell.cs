/*
 * Extends the entity cell with a trailing button whose image, command and visibility come from
 * bindings on ButtonImage, ButtonCommand and ShowButton. The base constructor calls these
 * overrides in order: first the child list is built with the button appended last, then a
 * four-column grid is created, and finally placement puts the labels in the content column and the
 * button in its own column.
 */
using Forms.ViewModels;
using Pelravel.CustomForms;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Forms.Views {
    public class EntityButtonCell : EntityCell {
        protected PelravelButton CellButton;

        /// <summary>
        /// Adds a fourth 40-wide column for the button, and has five auto rows for the five labels;
        /// the base row-collapsing logic only changes rows 1 to 4.
        /// </summary>
        protected override Grid DefineGrid() => new Grid {
            RowSpacing = 0,
            Padding = new Thickness(5),
            RowDefinitions = new RowDefinitionCollection {
                new RowDefinition {Height=GridLength.Auto},
                new RowDefinition {Height=GridLength.Auto},
                new RowDefinition {Height=GridLength.Auto},
                new RowDefinition {Height=GridLength.Auto},
                new RowDefinition {Height=GridLength.Auto}
            },
            ColumnDefinitions = new ColumnDefinitionCollection {
                new ColumnDefinition {Width=0}, // priority flag
                new ColumnDefinition {Width=40}, //icon column
                new ColumnDefinition {Width=new GridLength(1,GridUnitType.Star)}, //content column
                new ColumnDefinition {Width=40} //app button column
            }
        };

        protected override List<View> DefineGridChildren() {
            List<View> view = base.DefineGridChildren();

            CellButton = new PelravelButton {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                FontSize = 12,
            };

            CellButton.SetBinding(Button.ImageSourceProperty, "ButtonImage");
            CellButton.SetBinding(Button.CommandProperty, "ButtonCommand");
            CellButton.SetBinding(VisualElement.IsVisibleProperty, "ShowButton");

            view.Add(CellButton);

            return view;
        }

        protected override void PlaceChildren(List<View> children) {
            Grd.BatchBegin();
            Grd.Children.Add(PriorityFlagImage, 0, 1, 0, 5);
            Grd.Children.Add(DisplayImage, 1, 2, 0, 5);
            // Stops one short of the end because the button, added last by DefineGridChildren, is
            // placed on its own below; the five labels land in rows 0 to 4 of column 2.
            for (int ii = 0; ii < children.Count - 1; ii++) {
                Grd.Children.Add(children[ii], 2, ii);
            }
            // The bottom bound of 5 is exclusive, so the button spans rows 0 to 4 and centres
            // against the whole height of the text.
            Grd.Children.Add(CellButton, 3, 4, 0, 5);
            Grd.BatchCommit();
        }
    }
}
