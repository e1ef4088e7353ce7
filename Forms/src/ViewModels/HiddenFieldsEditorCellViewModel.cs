using Common.Helpers;

namespace Forms.ViewModels
{
    /// <summary>
    /// Settings row that opens the hidden fields editor (SettingsViewModel pushes the page on tap).
    /// </summary>
    public class HiddenFieldsEditorCellViewModel : SettingsCellViewModel
    {
        public HiddenFieldsEditorCellViewModel(IAppSettings appSettings) : base(appSettings)
        {
            LocalizationKey = LLR.Instance.MobileHiddenFieldsPage;
            Subtitle = LLR.Instance.MobileHiddenFieldsPageDescription;
            SortOrder = 8;
        }
    }
}
