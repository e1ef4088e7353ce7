/*
 * Image field cell: a horizontal row holds an image bound to Value, a button whose text and
 * command come from ButtonText and Command, and a column of annotate and revert icon buttons.
 * Those two buttons take their commands from AnnotateCommand and RevertCommand, and they appear
 * only when DisplayAnnotationButton or DisplayRevertButton is true. On each new
 * EntityImageCellViewModel context, the image height is recomputed from whether Value is set.
 */
using Common.Helpers;
using Forms.Controls;
using Forms.Helpers;
using Pelravel.Localization.Interfaces;
using ViewModels;
using Xamarin.Forms;

namespace Forms.Views
{
    public class EntityPropertyImageCell : CustomPropertyCellBase
    {
        protected Image Image;
        protected Button AttachmentButton;
        protected Pelravel.CustomForms.PelravelButton AnnotateButton;
        protected Pelravel.CustomForms.PelravelButton RevertButton;
        protected StackLayout CellLayout;

        public EntityPropertyImageCell()
        {
            Image = new Image
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Aspect = Aspect.AspectFit
            };
            // The attachment button is drawn in ServiceProBlue and sits centered at the top of its
            // slot in the row.
            AttachmentButton = new Button
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start,
                TextColor = (Color)MobileApp.CurrentApp.Resources["ServiceProBlue"]
            };
            // The annotate and revert buttons show the pencil and undo glyphs from FontIconHelper
            // in DefaultSelectableColor and sit at the bottom left of their column.
            AnnotateButton = new Pelravel.CustomForms.PelravelButton
            {
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions = LayoutOptions.Start,
                ImageSource = new FAFontImageSource()
                {
                    Glyph = FontIconHelper.Instance.Pencil,
                    Color = (Color)MobileApp.CurrentApp.Resources["DefaultSelectableColor"]
                }
            };

            RevertButton = new Pelravel.CustomForms.PelravelButton
            {
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions = LayoutOptions.Start,
                ImageSource = new FAFontImageSource()
                {
                    Glyph = FontIconHelper.Instance.Undo,
                    Color =  (Color)MobileApp.CurrentApp.Resources["DefaultSelectableColor"]
                }
            };

            // 300 is the starting height; OnBindingContextChanged replaces it for each
            // EntityImageCellViewModel context, and a context of any other type leaves it
            // unchanged.
            Image.HeightRequest = 300;
            Image.SetBinding(Image.SourceProperty, "Value");
            AttachmentButton.SetBinding(Button.TextProperty, "ButtonText");
            AttachmentButton.SetBinding(Button.CommandProperty, "Command");
            AnnotateButton.SetBinding(Button.CommandProperty, "AnnotateCommand");
            AnnotateButton.SetBinding(VisualElement.IsVisibleProperty, "DisplayAnnotationButton");
            RevertButton.SetBinding(Button.CommandProperty, "RevertCommand");
            RevertButton.SetBinding(VisualElement.IsVisibleProperty, "DisplayRevertButton");
            // The row fills the cell, and the image expands into the width left over by the
            // attachment button and the button column, keeping its aspect ratio within that space.
            AddChild(CellLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                Children = {
                    Image, 
                    AttachmentButton,
                    new StackLayout {
                        Orientation = StackOrientation.Vertical, 
                        Spacing = 5,
                        Children =
                        {
                            AnnotateButton,
                            RevertButton
                        } 
                    }
                },
                IsClippedToBounds = true //Editing is cut off if the field scrolls off.
            });
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            EntityImageCellViewModel vm = this.BindingContext as EntityImageCellViewModel;
            // With no image, the height collapses to 0 so the cell holds only the buttons instead
            // of a blank 300-high area. The height is set back to 300 when a later context has
            // an image.
            if (vm != null)
                Image.HeightRequest = vm.Value == null ? 0 : 300;
        }
    }
}
