/*
 * Backs a task row in a list. The row shows an open-checklist button only when its order line has
 * an inspection, and the button is styled differently when the task requires that checklist. The
 * constructor decides visibility and style once. Tapping the button checks the user's tap right,
 * builds an inspection page for the order line, and either pushes it or, when landing is bypassed,
 * opens the inspection first and slips the page beneath the current top page.
 */
using Common;
using Common.Helpers;
using Common.Models.Generated;
using ViewModels.Infos;
using Xamarin.Forms;
using Common.Factory;
using Pelravel.MobileServices;
using Forms.Views;
using ViewModels;

namespace Forms.ViewModels {
    public class TaskCellViewModel : EntityCellViewModel {
        Common.Models.Generated.Task CurrentTask;
        OrderLine _taskOrderline;
        bool _openChecklistButtonVisibility;
        string _buttonText;
        Style _openChecklistButtonStyle;
        Command _openChecklistButtonCommand;

        public TaskCellViewModel(Common.Models.Generated.Task task, OrderLine orderLine, IAppSettings appSettings) : base(DependencyManager.GetInfo<CellInfo>(x => x.CreateCell(null)), task.Id, appSettings) {
            CurrentTask = task;
            // Must be set before HasChecklist below, which reads its InspectionId.
            TaskOrderline = orderLine;
            ButtonText = LLR.Instance.OpenChecklist;
            if (Device.RuntimePlatform == Device.iOS)
            {
                // iOS replaces the default label with a single-line variant.
                ButtonText = LLR.Instance.OpenChecklistSingleLine;
            }
            if (HasChecklist())
            {
                // The style is chosen only when the button will be visible.
                IsChecklistRequired();
            }
        }

        public OrderLine TaskOrderline {
            get => _taskOrderline;
            set => SetProperty(ref _taskOrderline, value);
        }
        public bool OpenChecklistButtonVisibility
        {
            get => _openChecklistButtonVisibility;
            set => SetProperty(ref _openChecklistButtonVisibility, value);
        }
        public string ButtonText
        {
            get => _buttonText;
            set => SetProperty(ref _buttonText, value);
        }
        public Style OpenChecklistButtonStyle
        {
            get => _openChecklistButtonStyle;
            set => SetProperty(ref _openChecklistButtonStyle, value);
        }
        public Command OpenChecklistButtonCommand
        {
            get =>
                _openChecklistButtonCommand ?? (_openChecklistButtonCommand =
                    new Command(OpenChecklistButtonExecuteCommand));
        }

        public async void OpenChecklistButtonExecuteCommand()
        {
            // Returns without navigating when the user lacks the Checklist tap right.
            if (!await CheckHasTapRight(nameof(PageViewMode.Checklist)))
            {
                return;
            }

            var inspectionLineViewModel = new InspectionLineViewModel(TaskOrderline.Id, TaskOrderline.InspectionId, TaskOrderline.InspectionResultId, true, true);
            
                
            var inspectionPage = ViewFactory.CreatePage(inspectionLineViewModel);
            if (SettingsAbstraction.Instance.MobileBypassInspectionLanding)
            {
                // With the bypass setting on, the inspection opens directly. The landing page is
                // then inserted beneath the current top page of the stack, so going back reaches
                // it instead of the task list.
                await inspectionLineViewModel.OpenInspectionAsync();
               
                FormsNavigator.Instance.InsertPageBefore(
                    inspectionPage,
                    FormsNavigator.Instance.NavigationStack[FormsNavigator.Instance.NavigationStack.Count - 1]);
            }
            else
            {
                await FormsNavigator.Instance.PushAsync(inspectionPage, false);
            }
        }

        private bool HasChecklist()
        {
            var hasChecklist = false;
            // Sets button visibility as a side effect and returns whether the order line has an
            // inspection id.
            if (!TaskOrderline.InspectionId.HasValue)
            {
                OpenChecklistButtonVisibility = false;
            }
            else
            {
                OpenChecklistButtonVisibility = true;
                hasChecklist = true;
            }
            return hasChecklist;
        }
        private void IsChecklistRequired()   
        {
            // Only an explicit true selects the required style; any other value gets the normal
            // style.
            if (CurrentTask.IsChecklistInspectionRequired == true)
            {
                OpenChecklistButtonStyle = (Style)MobileApp.CurrentApp.Resources["OpenChecklitstRequieredButtonStyle"];
            }
            else
            {
                OpenChecklistButtonStyle = (Style)MobileApp.CurrentApp.Resources["OpenChecklitstButtonStyle"];
            }
        }
    }
}
