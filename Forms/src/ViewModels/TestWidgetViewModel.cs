/*
 * Test widget that simulates loading by waiting a chosen delay before changing view, and that
 * shows an alert with its number, name and state when tapped.
 */
using System.Threading.Tasks;
using Common.Models.Generated;
using Pelravel.MobileServices.Abstractions;

namespace Forms.ViewModels
{
    public class TestWidgetViewModel : BaseWidgetViewModel<Appointment>
    {
        public int WidgetNumber { get; set; }
        public TestWidgetViewModel(Common.Models.Generated.Widget widget, int widgetNumber) : base(widget)
        {
            WidgetNumber = widgetNumber;
        }

        /// <summary>
        /// randomDelay is given to Task.Delay in milliseconds. The other constructor leaves it at
        /// 0, so loading changes view right after the base load.
        /// </summary>
        public TestWidgetViewModel(Common.Models.Generated.Widget widget, int widgetNumber, int randomDelay) : base(widget)
        {
            _randomDelay = randomDelay;
            WidgetNumber = widgetNumber;
        }

        #region Propertys
        int _randomDelay;

        #endregion

        protected override async Task ExecuteTapAction()
        {
            await PerformSelectionAnimation();
            await ((IDialoger)FormsDialoger.Instance).DisplayAlert("Warning", $"You have tapped on widget: {WidgetNumber}\nNamed: {WidgetName}\nCurrent State: {ViewState}", "OK");
        }
        protected override async Task LoadDataAction()
        {
            await base.LoadDataAction();
            await Task.Delay(_randomDelay).ContinueWith(t => ExecuteChangeView(default));
        }
    }
}
