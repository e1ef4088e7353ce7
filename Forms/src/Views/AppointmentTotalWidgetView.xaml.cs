/*
 * Backs a Telerik list view template cell whose layout is defined in XAML and compiled at build
 * time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Telerik.XamarinForms.DataControls.ListView;

namespace Forms.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AppointmentTotalWidgetView : ListViewTemplateCell
	{
		public AppointmentTotalWidgetView()
		{
			// Builds the cell's content from its XAML markup.
			InitializeComponent();
		}
	}
}
