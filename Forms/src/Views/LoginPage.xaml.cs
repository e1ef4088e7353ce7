/*
 * Sets up the login page after its XAML loads, filling named controls with localized text and
 * images, then makes a login view model, built over new app settings, the binding context for the
 * page title and settings command.
 */
using Common.Helpers;
using Forms.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Forms.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage
    {        
        public LoginPage(Xamarin.Forms.ListViewCachingStrategy cachingStrategy) : base()
        {
            InitializeComponent();

            // These bindings have no source yet; they resolve when BindingContext is assigned at
            // the end.
            this.SetBinding(Xamarin.Forms.Page.TitleProperty, "Title");

            SettingsItem.Text = LLR.Instance.Settings;
            SettingsItem.IconImageSource = (Xamarin.Forms.ImageSource)ImagesHelper.Instance.SettingTab;
            SettingsItem.SetBinding(Xamarin.Forms.MenuItem.CommandProperty, "ViewSettingsCommand");
            
            LogoImage.Source = (Xamarin.Forms.ImageSource)ImagesHelper.Instance.About;
            LoginButton.Text = LLR.Instance.Login;
            GoOnlineButton.Text = LLR.Instance.MobileGoOnline;
            BindingContext = new LoginPageViewModel(new AppSettings());
        }
    }
}
