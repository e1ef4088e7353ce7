/*
 * Builds a settings row with export and delete buttons, a hidden import button and a loading
 * spinner, all bound by property name to the binding context. Export and delete follow
 * IsNotLoading, and the spinner follows IsLoading. On Android, tapping the display name five times
 * reveals the import button.
 */
using Common.Helpers;
using Xamarin.Forms;
using static Xamarin.Forms.VisualElement;
using SettingsDataItem = Forms.ViewModels.DataCellViewModel;

namespace Forms.Views
{
    public class DataCell : SettingsCell
    {
        protected Button ExportButton;
        protected Button ImportButton;
        protected Button DeleteButton;
        protected StackLayout ButtonLayout;
        protected ActivityIndicator Indicator;

        /// <summary>
        /// Counts taps on the display name. It is never reset, so taps add up for the life of the
        /// cell.
        /// </summary>
        private int _tapCount = 0;
        public DataCell()
        {
            // The command uses ImportButton and ButtonLayout, which are assigned further down.
            // This works because the command only runs on a tap, after the constructor has
            // finished.
            var tapGestureRecognizer = new TapGestureRecognizer() 
            {
                Command = new Command(() =>
                {
                    // On other platforms, or once the import button is already shown, taps are
                    // ignored and the count stops growing.
                    if (Device.RuntimePlatform != Device.Android || ImportButton.IsVisible)
                        return;

                    _tapCount++;
                    // Taps one to four only raise the count. The fifth makes it 5 and reveals the
                    // button.
                    if(_tapCount >= 5)
                    {
                        ImportButton.IsVisible = true;
                        // Lays the stack out again so the newly visible button gets space.
                        ButtonLayout.ForceLayout();
                    }
                })
            };
            
            DisplayName.HorizontalOptions = LayoutOptions.Start;
            DisplayName.GestureRecognizers.Add(tapGestureRecognizer);
            ExportButton = new Button
            {
                Text = LLR.Instance.MobileExportData,
                StyleId = "export_data_button"                
            };
            ExportButton.SetDynamicResource(StyleProperty, "StandardButtonStyle");
            ExportButton.SetBinding(Button.CommandProperty, $"{nameof(SettingsDataItem.ExportDataCommand)}");
            ExportButton.SetBinding(IsVisibleProperty, $"{nameof(SettingsDataItem.IsNotLoading)}");

            ImportButton = new Button
            {
                Text = LLR.Instance.MobileImportData,
                IsVisible = false
            };
            // It has no IsNotLoading binding, so once revealed it stays visible while loading.
            ImportButton.SetBinding(Button.CommandProperty, $"{nameof(SettingsDataItem.ImportDataCommand)}");

            DeleteButton = new Button
            {
                Text = LLR.Instance.MobileDeleteLocalData,
                StyleId = "delete_data_button"
            };
            DeleteButton.SetDynamicResource(StyleProperty, "ImportantButtonStyle");
            DeleteButton.SetBinding(Button.CommandProperty, $"{nameof(SettingsDataItem.DeleteDataCommand)}");
            DeleteButton.SetBinding(IsVisibleProperty, $"{nameof(SettingsDataItem.IsNotLoading)}");

            ButtonLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = 0
            };
            ButtonLayout.Children.Add(ExportButton);
            ButtonLayout.Children.Add(ImportButton);
            ButtonLayout.Children.Add(DeleteButton);

            Indicator = new ActivityIndicator
            {
                IsVisible = false,
                IsRunning = false,
                Color = (Color)MobileApp.CurrentApp.Resources["ServiceProOrange"],
            };
            // Running and visibility both follow IsLoading, so the spinner shows and animates only
            // while that property is true.
            Indicator.SetBinding(ActivityIndicator.IsRunningProperty, nameof(SettingsDataItem.IsLoading));
            Indicator.SetBinding(ActivityIndicator.IsVisibleProperty, nameof(SettingsDataItem.IsLoading));

            AddChild(new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Children = { ButtonLayout, Indicator }
            });
        }
    }
}
