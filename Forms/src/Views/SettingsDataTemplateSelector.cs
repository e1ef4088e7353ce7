/*
 * Chooses the cell type for each settings row from the runtime type of the row's view model. The
 * selector creates one DataTemplate per cell type when it is built and returns that same instance
 * every time, so the list can reuse cells made from the same template. The checks run in order and
 * the first match wins. An item that matches none of them throws NotSupportedException naming its
 * type.
 */
using System;
using Forms.ViewModels;
using Xamarin.Forms;

namespace Forms.Views
{
    public class SettingsDataTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Each template only records a cell type; the list view creates a cell from it when a row
        /// needs one.
        /// </summary>
        private readonly DataTemplate _dataTemplate = new DataTemplate(typeof(DataCell));
        private readonly DataTemplate _analyticsTemplate = new DataTemplate(typeof(AnalyticsCell));
        private readonly DataTemplate _useNewSyncTemplate = new DataTemplate(typeof(UseNewSyncCell));
        private readonly DataTemplate _notificationTemplate = new DataTemplate(typeof(NotificationsCell));
        private readonly DataTemplate _syncIntervalTemplate = new DataTemplate(typeof(SyncIntervalCell));
        private readonly DataTemplate _logTemplate = new DataTemplate(typeof(LogCell));
        private readonly DataTemplate _urlTemplate = new DataTemplate(typeof(UrlCell));
        private readonly DataTemplate _labelEditorTemplate = new DataTemplate(typeof(LabelEditorCell));
        private readonly DataTemplate _optionsSettingsEditorTemplate = new DataTemplate(typeof(OptionsSettingsEditorCell));
        private readonly DataTemplate _appointmentStatusEditorTemplate = new DataTemplate(typeof(AppointmentStatusEditorCell));
        private readonly DataTemplate _optionsSettingsTemplate = new DataTemplate(typeof(OptionsSettingsCell));
        private readonly DataTemplate _hiddenFieldsEditorTemplate = new DataTemplate(typeof(HiddenFieldsEditorCell));
        private readonly DataTemplate _rolesRightsViewerTemplate = new DataTemplate(typeof(RolesRightsViewerCell));
        private readonly DataTemplate _developerModeTemplate = new DataTemplate(typeof(DeveloperModeCell));
        private readonly DataTemplate _testerModeTemplate = new DataTemplate(typeof(TesterModeCell));
        private readonly DataTemplate _invalidInspectionTemplate = new DataTemplate(typeof(InvalidInspectionSimulationCell));
        private readonly DataTemplate _messageSimulationTemplate = new DataTemplate(typeof(MessageSimulationCell));
        private readonly DataTemplate _globalizationTemplate = new DataTemplate(typeof(GlobalizationCell));
        private readonly DataTemplate _salesModeTemplate = new DataTemplate(typeof(SalesModeCell));
        private readonly DataTemplate _authProcessTemplate = new DataTemplate(typeof(AuthProcessCell));
        private readonly DataTemplate _attachmentStorageTemplate = new DataTemplate(typeof(AttachmentStorageCell));

        /// <summary>
        /// Order matters only through inheritance. Because `is` also matches subclasses, a view
        /// model that derives from a listed type gets the first matching template, and reordering
        /// the checks could change which cell appears.
        /// </summary>
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // Shown as OptionsSettingsCell, a Subtitle label with a switch bound to
            // UseOptionsAndSettings.
            if (item is OptionsSettingsCellViewModel)
            {
                return _optionsSettingsTemplate;
            }
            // RolesRightsViewerCell shows only the Subtitle text under the title.
            if (item is RolesRightsViewerCellViewModel)
            {
                return _rolesRightsViewerTemplate;
            }
            if (item is DeveloperModeCellViewModel)
            {
                return _developerModeTemplate;
            }
            if (item is TesterModeCellViewModel)
            {
                return _testerModeTemplate;
            }
            if (item is DataCellViewModel)
            {
                return _dataTemplate;
            }
            if (item is AnalyticsCellViewModel)
            {
                return _analyticsTemplate;
            }
            if (item is UseNewSyncCellViewModel)
            {
                return _useNewSyncTemplate;
            }
            if (item is NotificationsCellViewModel)
            {
                return _notificationTemplate;
            }
            // LabelEditorCell shows the Subtitle under the title.
            if (item is LabelEditorCellViewModel)
            {
                return _labelEditorTemplate;
            }
            // OptionsSettingsEditorCell, like the label editor row, shows only the Subtitle.
            if (item is OptionsSettingsEditorCellViewModel)
            {
                return _optionsSettingsEditorTemplate;
            }
            if (item is AppointmentStatusEditorCellViewModel)
            {
                return _appointmentStatusEditorTemplate;
            }
            if (item is HiddenFieldsEditorCellViewModel)
            {
                return _hiddenFieldsEditorTemplate;
            }
            if (item is SyncIntervalCellViewModel)
            {
                return _syncIntervalTemplate;
            }
            // LogCell shows the log count and a send button bound to SendLogsCommand.
            if (item is LogCellViewModel)
            {
                return _logTemplate;
            }
            if (item is UrlCellViewModel)
            {
                return _urlTemplate;
            }
            if (item is InvalidInspectionSimulationCellViewModel)
            {
                return _invalidInspectionTemplate;
            }
            if (item is MessageSimulationCellViewModel)
            {
                return _messageSimulationTemplate;
            }
            if (item is GlobalizationCellViewModel)
            {
                return _globalizationTemplate;
            }
            // SalesModeCell pairs the Subtitle with a switch bound to IsSalesModeEnabled.
            if (item is SalesModeCellViewModel)
            {
                return _salesModeTemplate;
            }
            if (item is AuthProcessCellViewModel)
            {
                return _authProcessTemplate;
            }
            if (item is AttachmentStorageCellViewModel)
            {
                return _attachmentStorageTemplate;
            }

            // Also reached for a null item, since `is` never matches null; item.GetType() then
            // throws NullReferenceException instead of this exception.
            throw new NotSupportedException("SettingsDataTemplateSelector does not support " + item.GetType().Name);
        }
    }
}
