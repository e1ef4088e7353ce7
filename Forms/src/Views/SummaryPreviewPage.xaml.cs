/*
 * Shows a summary preview page whose loading indicator, content and buttons are bound to a view
 * model's IsLoading and CalculatedTotal, with captions taken from LLR.Instance. Page lifecycle and
 * back-button events are forwarded to whichever binding context implements IPage. When the binding
 * context changes, handlers are detached from the previous context before being attached to the
 * new one.
 */
using System;
using Common.Helpers;
using Forms.ViewModels;
using Pelravel.CustomForms;
using Pelravel.MobileServices.Abstractions;
using Xamarin.Forms;
using ViewModels;
using Xamarin.Forms.Xaml;

namespace Forms.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SummaryPreviewPage : PelravelContentPage
    {
        public SummaryPreviewPage()
        {
            NavigationPage.SetHasBackButton(this, false);

            InitializeComponent();

            LoadingIndicator.Color = (Color)MobileApp.CurrentApp.Resources["ServiceProOrange"];
            // These bindings have no explicit source, so they resolve against the page's
            // BindingContext. While IsLoading is true, the indicator shows, DisplayView is hidden
            // and all three buttons are disabled.
            LoadingIndicator.SetBinding(IsVisibleProperty, nameof(SummaryPreviewViewModel.IsLoading));
            DisplayView.SetBinding(IsVisibleProperty, new Binding(nameof(SummaryPreviewViewModel.IsLoading), converter: new BoolInversionConverter()));

            RecalculateButton.SetBinding(IsEnabledProperty, new Binding(nameof(SummaryPreviewViewModel.IsLoading), converter: new BoolInversionConverter()));
            PayNowButton.SetBinding(IsEnabledProperty, new Binding(nameof(SummaryPreviewViewModel.IsLoading), converter: new BoolInversionConverter()));
            CancelButton.SetBinding(IsEnabledProperty, new Binding(nameof(SummaryPreviewViewModel.IsLoading), converter: new BoolInversionConverter()));

            // CalculatedTotal uses the current culture's currency format, so 12.5 under en-US
            // shows the title followed by $12.50.
            TotalLabel.SetBinding(Label.TextProperty, nameof(SummaryPreviewViewModel.CalculatedTotal), stringFormat: "▼  " + LLR.Instance.MobileTotalTitle + "  {0:C}");

            SubtotalLabel.Text = LLR.Instance.MobileSubtotalTitle + ":";
            TaxCostLabel.Text = LLR.Instance.MobileTaxTitle + ":";
            DiscountLabel.Text = LLR.Instance.MobileDiscountTitle + ":";
            PreviouslyPaidLabel.Text = LLR.Instance.MobilePreviousPaymentTitle + ":";
            CancelButton.Text = LLR.Instance.Cancel;
            RecalculateButton.Text = "↺";
            PayNowButton.Text = LLR.Instance.PayNow;
        }

	    public SummaryPreviewPage(ListViewCachingStrategy cachingStrategy) : this()
	    {
			
	    }

        private IPageViewModel BaseViewModel { get; set; }
        protected override void OnBindingContextChanged()
        {
            // Remove the subscriptions of the prevous BindingContext
            var oldVm = BaseViewModel as Pelravel.MobileServices.Abstractions.IPage;
            if (oldVm != null)
            {
                Appearing -= oldVm.OnViewAppearing;
                PageAppearing -= oldVm.OnViewAppearing;
                Disappearing -= oldVm.OnViewDisappearing;
                PageDisappearing -= oldVm.OnViewDisappearing;
                BackButtonPressed -= oldVm.OnBackButtonPressed;
            }

            // Add the subscriptions of the new BindingContext
            var newVm = BindingContext as Pelravel.MobileServices.Abstractions.IPage;
            if (newVm != null)
            {
                // Appearing and PageAppearing both route to the same view-model handler, as do the
                // two disappearing events.
                Appearing += newVm.OnViewAppearing;
                PageAppearing += newVm.OnViewAppearing;
                Disappearing += newVm.OnViewDisappearing;
                PageDisappearing += newVm.OnViewDisappearing;
                BackButtonPressed += newVm.OnBackButtonPressed;
            }

            // This must run after the detach and attach steps above, since the next change
            // detaches handlers from this stored reference.
            BaseViewModel = BindingContext as IPageViewModel;
            base.OnBindingContextChanged();
        }


        public event EventHandler PageAppearing;
        public void OnPageAppearing()
        {
            base.OnPageAppearing();
            // PageAppearing is raised only after the base handling has run.
            PageAppearing?.Invoke(this, new EventArgs());
        }

        public event EventHandler PageDisappearing;

        public void OnPageDisappearing()
        {
            PageDisappearing?.Invoke(this, new EventArgs());
        }

        public event EventHandler BackButtonPressed;
        private void OnPageBackButtonPressed()
        {
            BackButtonPressed?.Invoke(this, new EventArgs());
        }
        protected override bool OnBackButtonPressed()
        {
            // Subscribers are notified first, and the return value comes only from the base
            // handling, so subscribers cannot change it.
            OnPageBackButtonPressed();
            return base.OnBackButtonPressed();
        }
    }
}
