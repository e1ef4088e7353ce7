/*
 * Builds a reusable list cell that shows a priority flag strip, a tinted icon and up to five text
 * lines, and refreshes them from an EntityCellViewModel whenever the binding context changes.
 * Construction runs the virtual hooks in a fixed order so subclasses can add views and columns:
 * children first, then the images and grid, then placement. On each new context the cell clears
 * and rebuilds its context actions, sets colours and text, and collapses the rows of hidden lines,
 * all inside one grid batch.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Forms.Converters;
using Common.Helpers;
using ViewModels;
using ViewModels.Infos;
using Forms.ViewModels;
using Pelravel.CustomForms;
using Pelravel.Localization.Interfaces;

namespace Forms.Views {
    public class EntityCell : Forms.Controls.CustomViewCell {

        /// <summary>
        /// The constructor fills these fields: DefineGridChildren creates the labels, DefineGrid
        /// creates the grid, and the constructor creates the images itself.
        /// </summary>
        protected Grid Grd;
        protected Label TitleLabel;
        protected Label Line2;
        protected Label Line3;
        protected Label Line4;
        protected Label Line5;
        protected PelravelImage DisplayImage;
        protected PelravelImage PriorityFlagImage;

        public EntityCell() {
            // DefineGridChildren runs before Grd and the images exist, so overrides should only
            // create views there; PlaceChildren, which uses all of them, runs last.
            List<View> children = DefineGridChildren();

            PriorityFlagImage = new PelravelImage();
            DisplayImage = new PelravelImage {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                TintColor = (Color)MobileApp.CurrentApp.Resources["ServiceProBlue"]
            };
            Grd = DefineGrid();

            if (Device.RuntimePlatform == "UWP") {
                DisplayImage.HeightRequest = 30;
                DisplayImage.WidthRequest = 30;
                DisplayImage.AssetsFolder = ImagesHelper.StandardAssetsFolder;
                Grd.BackgroundColor = (Color)MobileApp.CurrentApp.Resources["ServiceProTransparent"];
            }
            PlaceChildren(children);

            View = Grd;
        }

        protected override void OnBindingContextChanged() {
            try {
                base.OnBindingContextChanged();
                // Contexts of any other type leave the cell as it was.
                if (!(BindingContext is EntityCellViewModel ecvm)) {
                    return;
                }

                // Clearing first means a reused cell does not keep a Delete item left over from
                // the item it showed before.
                ClearContextActions();

                // A blank Icon leaves the current Source in place rather than clearing it.
                if (!string.IsNullOrWhiteSpace(ecvm.Icon)) {
                    DisplayImage.Source = ecvm.Icon;
                }

                DisplayImage.TintColor = GetColor(ecvm.ImageColor, ((Color)MobileApp.CurrentApp.Resources["ServiceProBlue"]).ToHex());

                Grd.BatchBegin();
                // A width of zero hides the flag column entirely, and a positive width shows the
                // PriorityFlagColor strip.
                Grd.ColumnDefinitions[0].Width = (double)ecvm.PriorityFlagColumnWidth;
                PriorityFlagImage.BackgroundColor = ecvm.PriorityFlagColor;
                SetCellContents(ecvm);

                if (ecvm.CanDelete) {
                    MenuItem d = new MenuItem {
                        Text = LLR.Instance.Delete,
                        IsDestructive = true,
                        Command = ecvm.DeleteCommand
                    };
                    AddContextAction(d);
                }

                ModifyGridRowDefinitions(ecvm);

                Grd.BatchCommit();
            } catch (Exception) { }
        }

        protected void ClearContextActions() => UpdateContextActions();

        protected void AddContextAction(MenuItem menu) => UpdateContextActions(menu);

        /// <summary>
        /// A null menu clears all actions and any other menu is appended; both steps do nothing
        /// when ContextActions is null, and a NullReferenceException thrown inside is swallowed.
        /// </summary>
        void UpdateContextActions(MenuItem menu = null) {
            try {
                if (menu is null) {
                    ContextActions?.Clear();
                } else {
                    ContextActions?.Add(menu);
                }
            } catch (NullReferenceException) {
            }
        }

        /// <summary>
        /// Title text comes from the binding set in DefineGridChildren, and the other lines are
        /// assigned here; their visibility flags also drive ModifyGridRowDefinitions.
        /// </summary>
        protected virtual void SetCellContents(EntityCellViewModel ecvm) {
            TitleLabel.TextColor = GetColor(ecvm.TitleColor, ((Color)MobileApp.CurrentApp.Resources["ServiceProBlue"]).ToHex());

            Line2.Text = ecvm.Subtitle;

            Line3.Text = ecvm.LineThree;
            Line3.IsVisible = ecvm.LineThreeVisible;

            Line4.Text = ecvm.LineFour;
            Line4.IsVisible = ecvm.LineFourVisible;

            Line5.Text = ecvm.LineFive;
            Line5.IsVisible = ecvm.LineFiveVisible;
            Line5.TextColor = GetColor(ecvm.LineFiveColor, ((Color)MobileApp.CurrentApp.Resources["DefaultTextColor"]).ToHex());

            // Only inspection lines change the title weight: complete ones get bold and incomplete
            // ones plain.
            if (ecvm is InspectionLineCellViewModel ilcvm) {
                TitleLabel.FontAttributes = (ilcvm.IsComplete) ? FontAttributes.Bold : FontAttributes.None;
            }

        }

        /// <summary>
        /// Gives a zero-width priority flag column, a 40-wide icon column and a star column for the
        /// text.
        /// </summary>
        protected virtual Grid DefineGrid() => new Grid {
            RowSpacing = 0,
            Padding = new Thickness(5),
            RowDefinitions = new RowDefinitionCollection {
                new RowDefinition {Height=GridLength.Auto},
                new RowDefinition {Height=GridLength.Auto},
                new RowDefinition {Height=GridLength.Auto},
                new RowDefinition {Height=GridLength.Auto},
                new RowDefinition {Height=GridLength.Auto},
                new RowDefinition {Height=GridLength.Auto}
            },
            ColumnDefinitions = new ColumnDefinitionCollection {
                new ColumnDefinition {Width=0},
                new ColumnDefinition {Width=40},
                new ColumnDefinition {Width=new GridLength(1,GridUnitType.Star)}
            }
        };

        protected virtual List<View> DefineGridChildren() {
            List<View> output = new List<View>();

            TitleLabel = new Label {
                FontSize = 16,
                FontAttributes = FontAttributes.None,
                Style = (Style)MobileApp.CurrentApp.Resources["BaseLabelStyle"],
            };

            TitleLabel.SetBinding(Label.TextProperty, "Title");
            output.Add(TitleLabel);

            Line2 = new Label();
            output.Add(Line2);

            Line3 = new Label();
            output.Add(Line3);

            Line4 = new Label();
            output.Add(Line4);

            Line5 = new Label();
            output.Add(Line5);

            return output;
        }

        protected virtual void PlaceChildren(List<View> children) {
            Grd.BatchBegin();
            Grd.Children.Add(PriorityFlagImage, 0, 1, 0, 5);
            Grd.Children.Add(DisplayImage, 1, 2, 0, 5);
            // Each child goes in column 2 at the row equal to its index, so the title sits in row
            // 0 and Line5 in row 4. The images span rows 0 to 4 because the bottom bound of 5 is
            // exclusive.
            for (int ii = 0; ii < children.Count; ii++) {
                Grd.Children.Add(children[ii], 2, ii);
            }
            Grd.BatchCommit();
        }

        /// <summary>
        /// Row 0, the title, keeps its auto height, while rows 1 to 4 drop to zero height when
        /// their line is hidden, so empty lines take no space. For example, a Subtitle of only
        /// spaces gives row 1 a height of 0 even though Line2 stays visible.
        /// </summary>
        protected virtual void ModifyGridRowDefinitions(EntityCellViewModel ecvm) {
            Grd.RowDefinitions[1].Height = (!string.IsNullOrWhiteSpace(ecvm.Subtitle)) ? new GridLength(1, GridUnitType.Auto) : new GridLength(0);
            Grd.RowDefinitions[2].Height = (ecvm.LineThreeVisible) ? new GridLength(1, GridUnitType.Auto) : new GridLength(0);
            Grd.RowDefinitions[3].Height = (ecvm.LineFourVisible) ? new GridLength(1, GridUnitType.Auto) : new GridLength(0);
            Grd.RowDefinitions[4].Height = (ecvm.LineFiveVisible) ? new GridLength(1, GridUnitType.Auto) : new GridLength(0);
        }
    }
}
