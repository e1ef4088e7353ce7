/*
 * Renders a pick-list question as a picker beside a tappable sub-link panel. Clicking the picker
 * calls ShowPickerList, which pushes a searchable modal page built around the same picker. The
 * panel shows an image from the view model, is visible only when SubLinkVisible is true, and runs
 * LoadSubCommand on tap. QuestionPicker fills its items from the view model's choice titles
 * whenever its binding context changes, while its SelectedIndex stays bound to
 * SelectedChoiceIndex.
 */
using Forms.Converters;
using ViewModels;
using Forms.ViewModels;
using Pelravel.CustomForms;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using System;
using Forms.Views;
using Common.Helpers;
using Forms.Helpers;
using Xamarin.Forms.PlatformConfiguration;
using Picker = Xamarin.Forms.Picker;
using VisualElement = Xamarin.Forms.VisualElement;

namespace Forms.Views
{
    public class PickListQuestionCell : InspectionQuestionCell
    {
        public StackLayout PickListLayout;
        public QuestionPicker Picklist;
        public StackLayout SubFrame2;
        public TapGestureRecognizer SubTapped;
        public Image SubInspectionImage;


        public PickListQuestionCell()
        {
            PickListLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = 0,
                Spacing = 20,

                Children = {
                    (
                        Picklist = new QuestionPicker
                        {
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                            RightImage = ImagesHelper.Instance.DownArrow,
                            Picker_OnClicked = ShowPickerList
                        }
                    ),

                    ( SubFrame2 = new StackLayout
                    {
                        HorizontalOptions = LayoutOptions.End,
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        BackgroundColor = (Color)MobileApp.CurrentApp.Resources["ServiceProLightBlue"],
                        Padding = new Thickness(30, 0, 20, 0),
                        InputTransparent = false,
                        GestureRecognizers = {(SubTapped = new TapGestureRecognizer())},
                        Children = {
                            (SubInspectionImage = new Image
                            {
                                HorizontalOptions = LayoutOptions.EndAndExpand,
                                VerticalOptions = LayoutOptions.CenterAndExpand,
                                BackgroundColor = (Color)MobileApp.CurrentApp.Resources["ServiceProTransparent"],
                                InputTransparent = false
                            })
                        }
                    })

                }
            };

            Picklist.SetBinding(VisualElement.IsEnabledProperty, "IsEnabled");
            Picklist.SetBinding(Picker.TextColorProperty, "ValueTextColor");
            Picklist.SetBinding(Picker.SelectedIndexProperty, nameof(PickListQuestionViewModel.SelectedChoiceIndex));
            // On iOS the selection is committed when the picker is dismissed, not while the user
            // scrolls through the items.
            Picklist.On<iOS>().SetUpdateMode(UpdateMode.WhenFinished);

            SubInspectionImage.SetBinding(Image.SourceProperty, nameof(PickListQuestionViewModel.SubLinkImage));
            SubFrame2.SetBinding(VisualElement.IsVisibleProperty, nameof(PickListQuestionViewModel.SubLinkVisible));
            SubTapped.SetBinding(TapGestureRecognizer.CommandProperty, nameof(PickListQuestionViewModel.LoadSubCommand));

            AddChild(PickListLayout);
        }

        public async void ShowPickerList(object sender, EventArgs e)
        {
            await FormsNavigator.Instance.PushModalAsync(new SearchablePickerListViewPage(Picklist, true));
        }
    }

    /// <summary>
    /// Picker for pick-list cells whose items are copied from the view model's ChoiceTitles instead
    /// of coming through an ItemsSource binding.
    /// </summary>
    public class QuestionPicker : PelravelPicker
    {
        public QuestionPicker() : base(null)
        {

        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // Any other context, including null, returns early and leaves the previous items in
            // place.
            if (!(BindingContext is PickListQuestionViewModel bindingContext)) return;

            // The index is read before Items.Clear(), because clearing resets SelectedIndex, and
            // the two-way default binding on SelectedIndex can carry that reset back to
            // SelectedChoiceIndex.
            var selectedChoiceIndex = bindingContext.SelectedChoiceIndex;
            Items.Clear();
            if (bindingContext != null)
            {
                foreach (var item in bindingContext.ChoiceTitles)
                {
                    Items.Add(item);
                }

                // Restores the saved selection after the items are rebuilt; titles ["A","B","C"]
                // with index 2 show "C" again.
                SelectedIndex = selectedChoiceIndex;
            }
        }
    }
}
