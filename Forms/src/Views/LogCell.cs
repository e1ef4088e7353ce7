/*
 * Settings row for the logs. Under the title from SettingsCell, it stacks vertically a label bound
 * to LogCount and a button bound to SendLogsCommand, both styled through dynamic resources that
 * update if the resource is replaced.
 */
using Common.Helpers;
using Xamarin.Forms;
using static Xamarin.Forms.VisualElement;

namespace Forms.Views
{
    public class LogCell : SettingsCell
    {
        protected Label LogCount;
        protected Button SendButton;
        protected Button DeleteButton;

        public LogCell()
        {
            LogCount = new Label
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                FontSize = 14
            };
            LogCount.SetBinding(Label.TextProperty, "LogCount");
            LogCount.SetDynamicResource(StyleProperty, "BaseLabelStyle");

            SendButton = new Button
            {
                Text = Device.RuntimePlatform == "UWP" ? LLR.Instance.MobileGenerateLogs : LLR.Instance.SendLogs
            };
            SendButton.SetDynamicResource(StyleProperty, "StandardButtonStyle");
            SendButton.SetBinding(Button.CommandProperty, "SendLogsCommand");

            StackLayout lg = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Children =
                {
                    LogCount,
                    SendButton
                }
            };

            AddChild(lg);
        }
    }
}
