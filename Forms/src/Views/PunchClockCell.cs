/*
 * Builds a list cell with an icon, up to four text lines and an action button on a four-row grid,
 * all bound by property name to the cell's view model. The grid and bindings are created once in
 * the constructor. Each time the binding context changes to an EntityCellViewModel, the context
 * menu is rebuilt so it holds a Delete item only when that model allows deletion. Context-menu
 * changes go through one private helper that either clears or appends.
 */
using System;
using Forms.Controls;
using Forms.Helpers;
using ViewModels;
using Xamarin.Forms;
using Pelravel.CustomForms;
using Xamarin.Forms.Internals;
using Common.Helpers;
using Forms.ViewModels;
using Plugin.Media;

namespace Forms.Views
{
    public class PunchClockCell : CustomViewCell
    {
        protected Xamarin.Forms.Grid GridLayout;
        protected PelravelImage CellImage;

        protected Label ValueLabel;
        protected Label DescriptionLabel;
        protected Label Line3;
        protected Label Line4;

        protected PelravelButton CellButton;

        public PunchClockCell()
        {
            // The columns end up as image, text (star, taking the remaining width) and button
            // (auto); the image column is inserted first below.
            var ColumnDefinitions = new ColumnDefinitionCollection()
                {
                    new ColumnDefinition {Width = new GridLength(1, GridUnitType.Star)},
                    new ColumnDefinition {Width = new GridLength(1, GridUnitType.Auto)},
                };
            
            if (Device.RuntimePlatform == Device.UWP)
            {
                // UWP gets a fixed 35-unit image column; other platforms size it to the image.
                ColumnDefinitions.Insert(0, new ColumnDefinition {Width = new GridLength(35, GridUnitType.Absolute)});
            }
            else
            {
                ColumnDefinitions.Insert(0, new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });
            }
 
      
            // Children.Add takes left, right, top and bottom, with right and bottom exclusive, so
            // the image (column 0) and the button (column 2) span rows 0 to 2, while the four
            // labels each take one row of column 1. The first two rows share the leftover height
            // equally. Rows 2 and 3, which hold the optional lines, size to their content.
            View = GridLayout = new Grid
            {
                InputTransparent = false,
                ColumnSpacing = 10,
                RowSpacing = 2,
                Padding = new Thickness(10, 5, 15, 5),
                RowDefinitions = new RowDefinitionCollection()
                {
                    new RowDefinition {Height = new GridLength(1, GridUnitType.Star)},
                    new RowDefinition {Height = new GridLength(1, GridUnitType.Star)},
                    new RowDefinition {Height = new GridLength(1, GridUnitType.Auto)},
                    new RowDefinition {Height = new GridLength(1, GridUnitType.Auto)},
                },

                ColumnDefinitions = ColumnDefinitions,                    
                Children =
                {
                    { 
                        (CellImage = new PelravelImage {
                            TintColor = (Color)MobileApp.CurrentApp.Resources["ServiceProBlue"],
                            InputTransparent = DeviceHelper.OnPlatform(true, true, false),
                            Aspect = Aspect.AspectFit}), 
                        0, 1, 0, 3
                    },
                    { (ValueLabel = new Label {
                            InputTransparent = DeviceHelper.OnPlatform(true, true, false),
                            VerticalTextAlignment = TextAlignment.Center,
                            TextColor = (Color)MobileApp.CurrentApp.Resources["ServiceProBlue"],
                            LineBreakMode = DeviceHelper.OnPlatform(LineBreakMode.TailTruncation, LineBreakMode.WordWrap, LineBreakMode.WordWrap),
                            FontSize = 14,
                            
                            
                        }), 1, 2, 0, 1 },
                    { (DescriptionLabel = new Label
                    {
                      InputTransparent = DeviceHelper.OnPlatform(true, true, false),
                            VerticalTextAlignment = TextAlignment.Center,
                            HorizontalTextAlignment = TextAlignment.Start,
                            HorizontalOptions = LayoutOptions.StartAndExpand,
                            LineBreakMode = DeviceHelper.OnPlatform(LineBreakMode.TailTruncation, LineBreakMode.WordWrap, LineBreakMode.WordWrap),
                            FontSize = 14,
                    }), 1, 2, 1, 2 },
                    { (CellButton = new PelravelButton
                    {
                        VerticalOptions = LayoutOptions.Center,
                            HorizontalOptions = LayoutOptions.Center,
                            FontSize = 12,
                    }), 2, 3, 0, 3 },
                    { (Line3 = new Label
                    {
                            InputTransparent = DeviceHelper.OnPlatform(true, true, false),
                            VerticalTextAlignment = TextAlignment.Center,
                            HorizontalTextAlignment = TextAlignment.Start,
                            HorizontalOptions = LayoutOptions.StartAndExpand,
                            LineBreakMode = DeviceHelper.OnPlatform(LineBreakMode.TailTruncation, LineBreakMode.WordWrap, LineBreakMode.WordWrap),
                            FontSize = 14,
                    }), 1, 2, 2, 3 },
                    { (Line4 = new Label
                        {
                            InputTransparent = DeviceHelper.OnPlatform(true, true, false),
                            VerticalTextAlignment = TextAlignment.Center,
                            HorizontalTextAlignment = TextAlignment.Start,
                            HorizontalOptions = LayoutOptions.StartAndExpand,
                            LineBreakMode = DeviceHelper.OnPlatform(LineBreakMode.TailTruncation, LineBreakMode.WordWrap, LineBreakMode.WordWrap),
                            FontSize = 14,
                        }), 1, 2, 3, 4 },
                }
            };

            // UWP also points the image at the standard assets folder, as LaborCell does for its
            // minor image.
            if (Device.RuntimePlatform == "UWP")
            {
                CellImage.AssetsFolder = Common.Helpers.ImagesHelper.StandardAssetsFolder;
            }

            // Binding paths are plain strings resolved against whatever view model is bound; a
            // misspelled or absent property leaves the target at its default instead of throwing.
            ValueLabel.SetBinding(Label.TextProperty, "Title");
            DescriptionLabel.SetBinding(Label.TextProperty, "Subtitle");

            CellImage.SetBinding(Image.SourceProperty, "Icon");

            CellButton.SetBinding(Button.ImageProperty, "ButtonImage");
            CellButton.SetBinding(Button.CommandProperty, "ButtonCommand");
            // When ShowButton is false, the auto-sized button column has no visible content to
            // measure.
            CellButton.SetBinding(VisualElement.IsVisibleProperty, "ShowButton");
            
            Line3.SetBinding(Label.TextProperty, "LineThree");
            // Lines three and four show only when their visibility flags are true, which also lets
            // their auto rows shrink.
            Line3.SetBinding(VisualElement.IsVisibleProperty, "LineThreeVisible");

            Line4.SetBinding(Label.TextProperty, "LineFour");
            Line4.SetBinding(VisualElement.IsVisibleProperty, "LineFourVisible");
            
        }

        #region Events

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // Other context types leave the existing context actions untouched.
            if (!(BindingContext is EntityCellViewModel viewModel))
                return;

            // A cell can be rebound to a different item, so the previous item's menu entries are
            // removed before Delete is considered. Without this, Delete items would stack up, or
            // one would remain for an item that cannot be deleted.
            ClearContextActions();

            if (viewModel.CanDelete)
            {
                // The item runs the view model's DeleteCommand directly and is marked destructive.
                var delete = new MenuItem
                {
                    Text = LLR.Instance.Delete,
                    IsDestructive = true,
                    Command = viewModel.DeleteCommand
                };
                AddContextAction(delete);
            }
        }

        /// <summary>
        /// Both helpers funnel into UpdateContextActions, which treats a null item as a request to
        /// clear.
        /// </summary>
        protected void ClearContextActions()
        {
            UpdateContextActions(null);
        }

        protected void AddContextAction(MenuItem menu)
        {
            UpdateContextActions(menu);
        }

        /// <summary>
        /// A null menu clears all context actions and a non-null one is appended. A missing
        /// ContextActions collection is skipped through the null-conditional calls, and a
        /// NullReferenceException from either call is caught and ignored, so menu updates never
        /// interrupt binding.
        /// </summary>
        void UpdateContextActions(MenuItem menu = null)
        {
            try
            {
                if (menu == null)
                {
                    ContextActions?.Clear();
                }
                else
                {
                    ContextActions?.Add(menu);
                }
            }
            catch (NullReferenceException)
            {
            }
        }

        #endregion
    }
}
