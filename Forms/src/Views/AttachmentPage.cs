/*
 * Builds a scrollable attachment screen with a question label, the attachment image, a description
 * prompt and editor, and a row of done, annotate and revert buttons. Each control is created
 * inline in the constructor and also stored in a protected field, so subclasses can reach it. The
 * page keeps no data of its own. Text, image, enabled state, button visibility and commands all
 * come from string bindings to whatever BindingContext is set later, and user actions reach that
 * context only through the bound commands.
 */
using Autofac;
using Common.Helpers;
using Forms.Controls;
using Forms.Helpers;
using Pelravel.CustomForms;
using Pelravel.Localization.Interfaces;
using Xamarin.Forms;

namespace Forms.Views
{
    public class AttachmentPage : BasePage
    {
        protected ScrollView ContentScrollView;

        protected StackLayout ContentLayout;

        protected Label QuestionLabel;

        protected Image AttachmentImage;

        protected PelravelButton AnnotateButton;

        protected PelravelButton RevertButton;

        protected Button DoneButton;

        protected PelravelEditor DescriptionEditor;

        protected Label DescriptionLabel;

        public AttachmentPage(ListViewCachingStrategy cachingStrategy = ListViewCachingStrategy.RetainElement)
        {
            // The chained assignments build the visual tree and fill every field in one
            // expression, so the fields are non-null before the binding calls below run. The top
            // padding comes from DeviceHelper.OnPlatform: the first platform argument gets 30 and
            // the other two get 10. The two icon buttons take their glyph color from the
            // DefaultSelectableColor app resource. That value is read once here, so later changes
            // to the resource do not reach them.
            Content = ContentScrollView = new ScrollView
            {
                Orientation = ScrollOrientation.Vertical,
                Padding = new Thickness(20, DeviceHelper.OnPlatform(30, 10, 10), 20, 10),
                Content = ContentLayout = new StackLayout
                {
                    Spacing = 10,
                    Children =
                    {
                        (QuestionLabel = new Label
                        {
                            VerticalOptions = LayoutOptions.Start,
                            FontSize = 16
                        }),
                        (AttachmentImage = new Image
                        {
                            VerticalOptions = LayoutOptions.CenterAndExpand,
                            HorizontalOptions = LayoutOptions.CenterAndExpand
                        }),
                        (DescriptionLabel = new Label
                        {
                            VerticalOptions = LayoutOptions.Center,
                            FontSize = 12,
                            Text = LLR.Instance.MobileEnterDescription
                        }),
                        (DescriptionEditor = new PelravelEditor
                        {
                            Keyboard = Keyboard.Text,
                            MinimumHeightRequest = 90,
                            VerticalOptions = LayoutOptions.FillAndExpand
                        }),
                        new StackLayout
                        {
                            Orientation = StackOrientation.Horizontal,
                            Spacing = 5,
                            Children =
                            {
                                (DoneButton = new Button
                                {
                                    VerticalOptions = LayoutOptions.End,
                                    HorizontalOptions = LayoutOptions.Start,
                                    Text = ((ICommonLocalization) LLR.Instance).Done
                                }),
                                (AnnotateButton = new PelravelButton
                                {
                                    ImageSource = new FAFontImageSource
                                    {
                                        Glyph = FontIconHelper.Instance.Pencil,
                                        Color = (Color) MobileApp.CurrentApp.Resources["DefaultSelectableColor"]
                                    },
                                    VerticalOptions = LayoutOptions.End,
                                    HorizontalOptions = LayoutOptions.Start
                                }),
                                (RevertButton = new PelravelButton
                                {
                                    ImageSource = new FAFontImageSource
                                    {
                                        Glyph = FontIconHelper.Instance.Undo,
                                        Color = (Color) MobileApp.CurrentApp.Resources["DefaultSelectableColor"]
                                    },
                                    VerticalOptions = LayoutOptions.End,
                                    HorizontalOptions = LayoutOptions.Start
                                })
                            }
                        }
                    },
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                }
            };
            // Binding paths are plain strings, so renaming a view-model property still compiles
            // but leaves the control unbound.
            QuestionLabel.SetBinding(Label.TextProperty, "Title");
            AttachmentImage.SetBinding(Image.SourceProperty, "ImageSource");
            DoneButton.SetBinding(Button.CommandProperty, "DismissAttachmentCommand");
            // The localized prompt set above is only the initial text, and this binding can
            // replace it with the context's DescriptionLabel value.
            DescriptionLabel.SetBinding(Label.TextProperty, "DescriptionLabel");
            DescriptionEditor.SetBinding(Editor.TextProperty, "Description");
            // Only the editor follows IsEnabled. None of the buttons are bound to it, so their
            // commands stay reachable when the editor is disabled.
            DescriptionEditor.SetBinding(VisualElement.IsEnabledProperty, "IsEnabled");
            AnnotateButton.SetBinding(Button.CommandProperty, "AnnotateCommand");
            // Visibility and command come from separate properties, so hiding the button does not
            // by itself disable AnnotateCommand. RevertButton below follows the same pattern.
            AnnotateButton.SetBinding(VisualElement.IsVisibleProperty, "DisplayAnnotationButton");
            RevertButton.SetBinding(Button.CommandProperty, "RevertCommand");
            RevertButton.SetBinding(VisualElement.IsVisibleProperty, "DisplayRevertButton");
        }
    }
}
