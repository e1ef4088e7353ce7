/*
 * Switches between two sync mechanisms from a settings cell. A change persists the flag and resets
 * the service's sync header. For a logged-in user it then stops periodic services, moves the menu
 * view model from one sync source's subscribers to the other, and restarts the services.
 */
using Common.Sync;
using Common.Extensions;
using Common.Helpers;
using Forms.Helpers;
using Common.WebService;

namespace Forms.ViewModels
{
    public class UseNewSyncCellViewModel : SettingsCellViewModel
    {
        bool _useNewSync;

        public UseNewSyncCellViewModel(IAppSettings appSettings) : base(appSettings)
        {
            LocalizationKey = LLR.Instance.MobileUseNewSyncHeaderKey;
            Subtitle = LLR.Instance.MobileUseNewSyncDescription;
            SortOrder = 2;
            _useNewSync = AppSettings.UseNewSync;
        }

        public bool UseNewSync
        {
            get => _useNewSync;
            set => SetProperty(ref _useNewSync, value, OnUseNewSyncChanged);
        }

        async void OnUseNewSyncChanged(bool newValue)
        {
            AppSettings.UseNewSync = newValue;

            //when the sync mode changes, reset the sync header
            RENTADEXService.Instance.ResetNewSyncHeader(AppSettings);

            if (AppSettings.IsLoggedIn())
            {
                // Rewiring happens while periodic services are stopped, and they are started again
                // only after the subscriptions change.
                await MobileApp.CurrentApp.StopPeriodicServices();

                //update dependent logic
                if (MobileApp.CurrentApp.GetMasterPage().BindingContext is MenuListViewModel vm)
                {
                    // Both unsubscribes run before the single subscribe, so the view model ends on
                    // the source that matches newValue.
                    SyncDataController.Instance.Unsubscribe(vm);
                    MainSync.Instance.Unsubscribe(vm);

                    if (newValue)
                    {
                        SyncDataController.Instance.Subscribe(vm);
                    }
                    else
                    {
                        MainSync.Instance.Subscribe(vm);
                    }
                }

                await MobileApp.CurrentApp.StartPeriodicServices(null);
            }
        }
    }
}
