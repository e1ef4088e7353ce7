/*
 * Defines three cells for a settings menu with sort orders 4, 5 and 6. The roles-and-rights cell
 * holds a boolean that starts from a stored option definition. Changing it commits the option,
 * reloads the settings, downloads roles and rights when it is turned on, sets PermissionManager to
 * the opposite mode and rebuilds the master page, in that order. The editor cell's LoadData
 * returns a completed task, and the viewer cell only sets its labels and sort order.
 */
using Common.Helpers;
using Common.Sync;
using Common.WebService;
using System.Threading;
using System.Threading.Tasks;

namespace Forms.ViewModels
{
    public class OptionsSettingsCellViewModel : SettingsCellViewModel
    {
        /// <summary>
        /// Looked up once in the constructor; when it is null the toggle still reloads settings and
        /// switches modes but commits nothing.
        /// </summary>
        private Common.Helpers.SettingOptionDefinition _rrDefinition;

        private bool _useOptionsAndSettings;

        public OptionsSettingsCellViewModel(IAppSettings appSettings) : base(appSettings)
        {
            LocalizationKey = LLR.Instance.RolesRightsConfigTitleKey;
            Subtitle = LLR.Instance.RolesRightsConfigSubtitle;
            SortOrder = 4;
            _rrDefinition = SettingsAbstraction.GetOptionDefinition("UseRolesAndRightsConfiguration", "boolean", false);
            // A null definition, or any stored value that is not true, starts the toggle as false.
            _useOptionsAndSettings = _rrDefinition?.ValueAsBool == true;
        }

        public bool UseOptionsAndSettings
        {
            get => _useOptionsAndSettings;
            // SetProperty runs OnUseOptionsAndSettingsChanged with the new value.
            set => SetProperty(ref _useOptionsAndSettings, value, OnUseOptionsAndSettingsChanged);
        }

        /// <summary>
        /// The stored value is committed and the settings reloaded before permissions are
        /// switched; roles and rights, which only a sign-in in that mode downloads, are downloaded
        /// when they are turned on, then the menu is rebuilt. Being async void, any exception
        /// thrown here is not observed by the caller.
        /// </summary>
        private async void OnUseOptionsAndSettingsChanged(bool newValue)
        {
            if (_rrDefinition != null)
                await _rrDefinition.CommitValue(newValue.ToString()).ConfigureAwait(true);
            await SettingsAbstraction.ReloadSettings(null, null).ConfigureAwait(true);
            if (newValue)
            {
                // A missing company id is sent as 0, and the download cannot be cancelled.
                await SyncDataController.Instance.CollectAndSaveRolesRights(RENTADEXService.Instance.CompanyId.GetValueOrDefault(), CancellationToken.None).ConfigureAwait(true);
            }
            // Permissions are the inverse of the toggle: turning roles and rights on switches
            // options off.
            PermissionManager.Instance.ShouldUseOptions = !newValue;
            // Runs last, so the rebuilt menu sees the permission mode set just above.
            MobileApp.CurrentApp.ReplaceMasterPage(true);
        }
    }

    public class OptionsSettingsEditorCellViewModel : SettingsCellViewModel
    {
        public OptionsSettingsEditorCellViewModel(IAppSettings appSettings) : base(appSettings)
        {
            LocalizationKey = LLR.Instance.OptionsSettingsEditor;
            Subtitle = LLR.Instance.MobileOptionsSettingsEditorDescription;
            SortOrder = 6;
        }

        /// <summary>
        /// Loads nothing and completes at once.
        /// </summary>
        public override Task LoadData()
        {
            return Task.FromResult(true);
        }
    }

    public class RolesRightsViewerCellViewModel : SettingsCellViewModel
    {
        public RolesRightsViewerCellViewModel(IAppSettings appSettings) : base(appSettings)
        {
            LocalizationKey = LLR.Instance.RolesRightsViewTitleKey;
            Subtitle = LLR.Instance.RolesRightsViewSubtitle;
            SortOrder = 5;
        }
    }
}
