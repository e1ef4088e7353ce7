/*
 * Loads the page's compiled XAML, then sets its list view's grid item length from a
 * platform-chosen value.
 */
using Forms.ViewModels;
using Forms.Helpers;
using Xamarin.Forms;
using Xamarin.Essentials;
using System.Runtime.CompilerServices;
using Xamarin.Forms.Xaml;

namespace Forms.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DashboardSlotPage : BasePage
    {
        public DashboardSlotPage()
        {
            InitializeComponent();

            // Sizing is skipped when the list view is null or its layout is not a grid.
            if (EntityListView?.LayoutDefinition is Telerik.XamarinForms.DataControls.ListView.ListViewGridLayout layoutDefinition) {
                // A platform value of 32 gives 32 * 6 = 192.
                layoutDefinition.ItemLength = DeviceHelper.OnPlatform(32, 32, 34) * 6;
            }
        }

        public DashboardSlotPage(ListViewCachingStrategy cachingStrategy) : this()
        {
        }
    }
}
