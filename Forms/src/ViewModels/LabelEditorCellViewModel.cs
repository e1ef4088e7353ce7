using Common.Helpers;

namespace Forms.ViewModels
{
    /// <summary>
    /// Settings row that opens the label editor (SettingsViewModel pushes the page on tap).
    /// </summary>
    public class LabelEditorCellViewModel : SettingsCellViewModel
    {
        public LabelEditorCellViewModel(IAppSettings appSettings) : base(appSettings)
        {
            LocalizationKey = LLR.Instance.LabelEditor;
            Subtitle = LLR.Instance.MobileLabelEditorDescription;
            SortOrder = 4;
        }
    }
}
