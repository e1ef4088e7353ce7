/*
 * Punch clock list page that, when bound to a PunchClockViewModel, builds start, stop and
 * delete-timer buttons in the inherited button layout. It shows that bar on the page unless a
 * modal is showing. Button visibility and commands come from bindings by property name, so the
 * view model decides which buttons appear.
 */
using Common.Helpers;
using Forms.Controls;
using Forms.ViewModels;
using Pelravel.CustomForms;
using Xamarin.Forms;

namespace Forms.Views
{
    public class PunchClockPage : EntityListPage
    {
        protected Button StartButton;
        protected Button StopButton;
        protected Button DeleteButton;
        
        public PunchClockPage(ListViewCachingStrategy cachingStrategy)
            : base(cachingStrategy)
        {
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            if (!(BindingContext is PunchClockViewModel viewModel))
                return;
            // The buttons are created before the layout is inserted, so the bar already holds them
            // when it is added.
            SetupButtonView();

            // Both conditions are checked here. When no modal is showing, ShowButtonBar is also
            // bound to the bar's visibility, so later changes hide or show it.
            if (!FormsNavigator.Instance.ShowingModal && viewModel.ShowButtonBar)
            {
                ContentLayout.Children.Add(ButtonLayout, 0, 4);
            }
        }

        protected void SetupButtonView()
        {
            // All three buttons share the InnerButtonLayoutStyle resource, with green for start
            // and red for stop and delete. The explicit FontSize is a local value, so it takes
            // precedence over any font size the style sets.
            StartButton = new Button
            {
                BackgroundColor = (Color)MobileApp.CurrentApp.Resources["ServiceProLightGreen"],
                Text = LLR.Instance.MobileStartTimerPunchClock,
                Style = (Style)MobileApp.CurrentApp.Resources["InnerButtonLayoutStyle"],
                FontSize = GetDefaultNamedSizeForButton()
                
            };
            StopButton = new Button
            {
                BackgroundColor = (Color)MobileApp.CurrentApp.Resources["ServiceProLightRed"],
                Text = LLR.Instance.MobileStopTimerPunchClock,
                Style = (Style)MobileApp.CurrentApp.Resources["InnerButtonLayoutStyle"],
                 FontSize = GetDefaultNamedSizeForButton()
                
            };
            DeleteButton = new Button
            {
                BackgroundColor = (Color)MobileApp.CurrentApp.Resources["ServiceProLightRed"],
                Text = LLR.Instance.MobileDeleteTimerPunchClock,
                Style = (Style)MobileApp.CurrentApp.Resources["InnerButtonLayoutStyle"],
                FontSize = GetDefaultNamedSizeForButton()
            };
            
            StartButton.SetBinding(VisualElement.IsVisibleProperty, "StartButtonVisible");
            StartButton.SetBinding(Button.CommandProperty, "StartCommand");

            StopButton.SetBinding(VisualElement.IsVisibleProperty, "StopButtonVisible");
            StopButton.SetBinding(Button.CommandProperty, "StopCommand");


            // Delete is bound to StartButtonVisible, so it appears exactly when the start button
            // does.
            DeleteButton.SetBinding(VisualElement.IsVisibleProperty, "StartButtonVisible");
            DeleteButton.SetBinding(Button.CommandProperty, "DeleteTimerButtonCommand");

            ButtonLayout.Children.Add(StartButton);
            ButtonLayout.Children.Add(StopButton);
            ButtonLayout.Children.Add(DeleteButton);

            if (!FormsNavigator.Instance.ShowingModal)
            ButtonLayout.SetBinding(VisualElement.IsVisibleProperty, "ShowButtonBar");
        }
    }
}
