/*
 * Backs a list cell for one inventory part and its order line, exposing bindable state for an
 * open-checklist button and a command that opens the linked inspection. The constructor picks the
 * button label by platform, shows the button only when the order line has an inspection id, and
 * then styles it from the inventory's checklist-required flag. The command checks the tap right,
 * builds an inspection view model and page, and either opens the inspection directly or pushes the
 * page.
 */
using Autofac;
using Common.Factory;
using Common.Helpers;
using Forms;
using Forms.Views;
using System;
using Xamarin.Forms;
using Common.Models.Generated;

namespace Forms.ViewModels
            {
    public class PartCellViewModel : EntityCellViewModel
    {
        Inventory CurrentInvenotry;
        OrderLine _inventoryOrderline;
        public OrderLine InventoryOrderline
        {
            get => _inventoryOrderline;
            set => SetProperty(ref _inventoryOrderline, value);
        }

        bool _openChecklistButtonVisibility;
        public bool OpenChecklistButtonVisibility
        {
            get => _openChecklistButtonVisibility;
            set => SetProperty(ref _openChecklistButtonVisibility, value);
        }

        string _buttonText;
        public string ButtonText
        {
            get => _buttonText;
            set => SetProperty(ref _buttonText, value);
        }

        Style _openChecklistButtonStyle;
        public Style OpenChecklistButtonStyle
        {
            get => _openChecklistButtonStyle;
            set => SetProperty(ref _openChecklistButtonStyle, value);
        }

        Command _openChecklistButtonCommand;
        /// <summary>
        /// Created on first access and reused afterwards, so bindings keep seeing the same command
        /// instance.
        /// </summary>
        public Command OpenChecklistButtonCommand => 
            _openChecklistButtonCommand ??
            (_openChecklistButtonCommand = new Command(OpenChecklistButtonExecuteCommand));

        public async void OpenChecklistButtonExecuteCommand()
        {
            // Returns without navigating when the tap right check fails; past this point the ids
            // are read from the current order line, so it must be set.
            if(!await CheckHasTapRight("Checklist"))
            {
                return;
            }
            InspectionLineViewModel _inspectionLineViewModel =
                           new InspectionLineViewModel(InventoryOrderline.Id, InventoryOrderline.InspectionId, InventoryOrderline.InspectionResultId, true, true);
            Page inspectionPage = ViewFactory.CreatePage(_inspectionLineViewModel);

            if (SettingsAbstraction.Instance.MobileBypassInspectionLanding)
            {
                await _inspectionLineViewModel.OpenInspectionAsync();
                // Puts the inspection page just below whichever page is on top of the stack after
                // opening, so the stack must not be empty here.
                FormsNavigator.Instance.InsertPageBefore(inspectionPage, FormsNavigator.Instance.NavigationStack[FormsNavigator.Instance.NavigationStack.Count - 1]);
            }
            else                
            {
                // Without the bypass setting the page is pushed with animation turned off.
                await FormsNavigator.Instance.PushAsync(inspectionPage, false);
            }
        }

        public PartCellViewModel(Inventory inventory, OrderLine orderLine, IAppSettings appSettings) : base(DependencyManager.GetInfo<global::ViewModels.Infos.CellInfo>(x => x.CreateCell()), inventory.Id, appSettings)
        {
            CurrentInvenotry = inventory;
            InventoryOrderline = orderLine;
            ButtonText = LLR.Instance.OpenChecklist;

            // On iOS the single-line label replaces the default one set above.
            if (Device.RuntimePlatform == Device.iOS)
            {
                ButtonText = LLR.Instance.OpenChecklistSingleLine;
            }

            if (HasChecklist())
            {
                IsChecklistRequired();
            }
        }

        /// <summary>
        /// Sets visibility and returns the same answer, so a null inspection id hides the button
        /// and skips choosing a style.
        /// </summary>
        bool HasChecklist()
        {
            bool userPart = false;

            if (!InventoryOrderline.InspectionId.HasValue)
            {
                OpenChecklistButtonVisibility = false;
            }
            else
            {
                OpenChecklistButtonVisibility = true;
                userPart = true;
            }

            return userPart;
        }

        void IsChecklistRequired()
        {
            // Any value other than true selects the standard button style.
            if (CurrentInvenotry.IsChecklistInspectionRequired == true)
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
