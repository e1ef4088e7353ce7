/*
 * Shows one inspection version as a list cell. It exposes the version's flags and number, with
 * false or empty fallbacks when the inspection is null, and makes the version number part of the
 * search.
 */
using Common.Models.Generated;
using Forms.Providers;
using System;
using ViewModels.Infos;
using Common.Helpers;


namespace Forms.ViewModels
{
    public class InspectionVersionPreviewCellViewModel : EntityCellViewModel
    {
        private readonly Inspection _currentInspection;
        public bool IsActive => _currentInspection?.Active ?? false;
        public bool IsPublished => _currentInspection?.Published ?? false;
        public bool IsMain => _currentInspection?.IsMain ?? false;
        public bool IsSurvey => _currentInspection?.IsCustomerSurvey ?? false;
        public string VersionNumber => _currentInspection?.VersionNumber?.ToString() ?? string.Empty;

        public InspectionVersionPreviewCellViewModel(Inspection inspection, IAppSettings appSettings)
                                   : base(DependencyManager.GetInfo<CellInfo>(x => x.CreateCell()), inspection.Id, appSettings)
        {
            _currentInspection = inspection;
            ItemTypeString = "inspection preview";
            // The title falls back to the inspection number when the inspection has no name.
            SetTitle(string.IsNullOrEmpty(inspection?.InspectionName) ? inspection.InspectionNumber : inspection.InspectionName);
            Subtitle = $"{LLR.Instance.MainInspection}: {_currentInspection?.IsMain ?? false}";
            LineThree = $"{LLR.Instance.CustomerSurvey}: {_currentInspection?.IsCustomerSurvey ?? false}";
            CanDelete = false;
            Icon = ImagesHelper.Instance.InspectionTab;
        }

        public override bool InfoContainsString(string innerString)
        {
            // The check runs in this direction: the search text must contain the version number.
            // For example, the text "v12" matches a cell whose VersionNumber is "12".
            return base.InfoContainsString(innerString) ||
                innerString.Contains(VersionNumber);
        }
    }
}
