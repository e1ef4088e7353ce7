/*
 * Base cell for questions that carry an image attachment. It stacks a 160 by 160 thumbnail above a
 * row of icon buttons and binds each to a view model command by property name. Tapping the
 * thumbnail runs ViewAttachmentCommand. The attach and discard buttons follow IsEnabled, and the
 * edit and revert buttons follow their own flags. Subclasses supply NotFoundText, which is shown
 * under the title instead of a thumbnail when the question is disabled and has no image.
 */
using Forms.Controls;
using Forms.ViewModels;
using Pelravel.CustomForms;
using Xamarin.Forms;
using static Xamarin.Forms.VisualElement;
using Forms.Helpers;

namespace Forms.Views
{
    public abstract class AttachmentQuestionCell : InspectionQuestionCell
    {
        protected Grid AttachmentLayout;
        protected Image AttachmentImage;
        protected TapGestureRecognizer AttachmentRecognizer;
        protected PelravelButton DiscardButton;
        protected PelravelButton AttachmentButton;
        protected PelravelButton EditButton;
        protected PelravelButton RevertButton;

        /// <summary>
        /// Appended below the question title when the question is disabled and has no image; see
        /// OnBindingContextChanged.
        /// </summary>
        protected abstract string NotFoundText { get; }

        protected AttachmentQuestionCell()
            : base()
        {
            // The grid has two rows, thumbnail above and buttons below. Its first column takes the
            // spare width, which pushes the Auto columns holding the buttons to the right.
            AttachmentLayout =
                new Grid()
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    RowDefinitions =
                    {
                        new RowDefinition {Height = new GridLength(1, GridUnitType.Auto)},
                        new RowDefinition {Height = new GridLength(1, GridUnitType.Star)}
                    },
                    ColumnDefinitions =
                    {
                        new ColumnDefinition {Width = new GridLength(1, GridUnitType.Star)},
                        new ColumnDefinition {Width = new GridLength(1, GridUnitType.Auto)},
                        new ColumnDefinition {Width = new GridLength(1, GridUnitType.Auto)}
                    }
                };

            AttachmentImage =
                new Image()
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Aspect = Aspect.AspectFit,
                    HeightRequest = 160,
                    WidthRequest = 160
                };
            AttachmentImage.GestureRecognizers.Add(AttachmentRecognizer = new TapGestureRecognizer());

            // The attach and discard icons use the Large named button size, and the revert and
            // edit icons use Medium.
            double smallButtonFontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Button));
            double iconFontSize = Device.GetNamedSize(NamedSize.Large, typeof(Button));
            AttachmentButton =
                new FAPelravelButton()
                {
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    InputTransparent = false,
                    FontSize = iconFontSize,
                    TextColor = (Color)MobileApp.CurrentApp.Resources["DefaultSelectableColor"]
                };
            DiscardButton =
                new FAPelravelButton()
                {
                    Text = FontIconHelper.Instance.TrashCan,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    InputTransparent = false,
                    FontSize = iconFontSize,
                    TextColor = (Color)MobileApp.CurrentApp.Resources["DefaultSelectableColor"]
                };
            RevertButton =
                new FAPelravelButton()
                {
                    Text = FontIconHelper.Instance.Undo,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    InputTransparent = false,
                    FontSize = smallButtonFontSize,
                    TextColor = (Color)MobileApp.CurrentApp.Resources["DefaultSelectableColor"]
                };
            EditButton =
                new FAPelravelButton()
                {
                    Text = FontIconHelper.Instance.Edit,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    InputTransparent = false,
                    FontSize = smallButtonFontSize,
                    TextColor = (Color)MobileApp.CurrentApp.Resources["DefaultSelectableColor"]
                };

            // Children.Add takes left, right, top and bottom, with the right and bottom ends
            // exclusive. The thumbnail therefore spans columns 0 to 2 of row 0, and each button
            // takes one cell of row 1.
            AttachmentLayout.Children.Add(AttachmentImage, 0, 3, 0, 1);
            // Edit and revert share column 0 of row 1; whether each appears depends on
            // DisplayAnnotationButton and DisplayRevertButton.
            AttachmentLayout.Children.Add(EditButton, 0, 1, 1, 2);
            AttachmentLayout.Children.Add(RevertButton, 0, 1, 1, 2);
            AttachmentLayout.Children.Add(AttachmentButton, 1, 2, 1, 2);
            AttachmentLayout.Children.Add(DiscardButton, 2, 3, 1, 2);

            AttachmentRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, "ViewAttachmentCommand");
            AttachmentImage.SetBinding(Image.SourceProperty, "ThumbnailImageSource");
            AttachmentButton.SetBinding(Button.CommandProperty, "AttachmentCommand");
            // Attach and discard are hidden, not just disabled, whenever the view model's
            // IsEnabled is false.
            AttachmentButton.SetBinding(IsVisibleProperty, "IsEnabled");
            DiscardButton.SetBinding(Button.CommandProperty, "DeleteCommand");
            DiscardButton.SetBinding(IsVisibleProperty, "IsEnabled");
            RevertButton.SetBinding(Button.CommandProperty, "RevertCommand");
            RevertButton.SetBinding(IsVisibleProperty, "DisplayRevertButton");
            EditButton.SetBinding(Button.CommandProperty, "AnnotateCommand");
            EditButton.SetBinding(IsVisibleProperty, "DisplayAnnotationButton");

            AddChild(AttachmentLayout);
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // Only an AttachmentQuestionViewModel is handled. Any other or a null context returns
            // early and leaves the thumbnail size as it was.
            AttachmentQuestionViewModel aqvm = BindingContext as AttachmentQuestionViewModel;
            if (aqvm == null)
                return;

            // When the question is disabled and has no image, the thumbnail collapses to 0 by 0.
            // For a title of Photo, the label then reads Photo, a blank line, and then
            // NotFoundText.
            if (!aqvm.IsEnabled && !aqvm.HasImage)
            {
                // The else branch restores 160 when the context changes again, so a reused cell
                // shows its thumbnail.
                AttachmentImage.HeightRequest = 0;
                AttachmentImage.WidthRequest = 0;
                SetQuestionLabel(aqvm.Title + "\n\n" + NotFoundText);
            }
            else
            {
                AttachmentImage.HeightRequest = 160;
                AttachmentImage.WidthRequest = 160;
            }
        }
    }
}
