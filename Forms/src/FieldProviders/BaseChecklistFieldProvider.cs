/*
 * Builds the read-only cells of a checklist line from its inspection and inspection result. The
 * static extension class forwards to an IChecklistFieldProvider resolved once through the
 * dependency service. The base provider loads the inspection, the result and the result's
 * completing technician. It then builds the inspection cells under an Inspection property session
 * and the result cells under an InspectionResult session. The loaded result is held in an instance
 * field between these steps, so each call overwrites it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using static Common.Database.DM;
using Common.Extensions;
using Common.Helpers;
using Common.Models.Generated;
using Forms.Providers;
using Forms.ViewModels;
using ViewModels;
using Xamarin.Forms;

namespace Forms.FieldProviders
{
    public static class ChecklistCellViewModels
    {
        /// <summary>
        /// Resolved once, when the class is first used, and shared by every later call.
        /// </summary>
        private static readonly IChecklistFieldProvider Provider = DependencyService.Get<IChecklistFieldProvider>();

        /// <summary>
        /// Returns suite of CellViewModels based on current object data and session preferences
        /// </summary>
        public static Task<IEnumerable<IPropertyCellViewModel>> ChecklistLineCellViewModels(this OrderLine obj, int orderId, List<FieldVisibilitySettings> visibilitySettings, bool allowEditWithRights = true) => Provider.GetCellViewModels(obj, orderId, visibilitySettings, allowEditWithRights);
    }

    public class BaseChecklistFieldProvider : BaseEntityFieldProvider, IChecklistFieldProvider
    {
        private InspectionResult _inspectionResult;

        public virtual async Task<IEnumerable<IPropertyCellViewModel>> GetCellViewModels(OrderLine obj, int orderId, List<FieldVisibilitySettings> visibilitySettings, bool allowEditWithRights = false)
        {
            var retval = new List<IPropertyCellViewModel>();

            // The View right is checked by the string "Checklist" rather than by an entity type.
            if (!PermissionManager.Instance.HasRight(RightAction.View, "Checklist"))
                return retval;

            CellProvider.Instance.InitalizeForPropertySession(obj.Id, nameof(Inspection));

            // The line's loaded Inspection is used when present; otherwise it is fetched by
            // InspectionId.
            var inspection = obj.Inspection ?? await CDB.GetByIdAsync<Inspection>(obj.InspectionId);

            _inspectionResult = await CDB.GetByIdAsync<InspectionResult>(obj.InspectionResultId);

            // The technician is fetched separately and attached to the result, so the tech cell
            // below can read its number and name.
            if (_inspectionResult != null) 
                _inspectionResult.CompletedTech = await CDB.GetByIdAsync<ServiceTech>(_inspectionResult?.CompletedTechId);

            // Name, description and number cells are built only when an inspection was found, and
            // all three are read-only, at sort orders 5, 10 and 15.
            if (inspection != null)
            {
                var inspectionNameFvs = visibilitySettings.FirstOrDefault(x => x.EntityType == nameof(Inspection) && x.FieldName == nameof(Inspection.InspectionName));
                if (inspectionNameFvs.GetShowOnMobile())
                    retval.Add(CellBuilder.Build(inspectionNameFvs, () =>
                        CellProvider.Instance.GetDisplayString(nameof(Inspection.InspectionName), inspection.InspectionName), defaultSortOrder: 5, isEditable: false));

                var descriptionFvs = visibilitySettings.FirstOrDefault(x => x.EntityType == nameof(Inspection) && x.FieldName == nameof(Inspection.Description));
                if (descriptionFvs.GetShowOnMobile())
                    retval.Add(CellBuilder.Build(descriptionFvs, () =>
                        CellProvider.Instance.GetDisplayString(nameof(Inspection.Description), inspection.Description), defaultSortOrder: 10, isEditable: false));

                var inspectionNumberFvs = visibilitySettings.FirstOrDefault(x => x.EntityType == nameof(Inspection) && x.FieldName == nameof(Inspection.InspectionNumber));
                if (inspectionNumberFvs.GetShowOnMobile())
                    retval.Add(CellBuilder.Build(inspectionNumberFvs, () =>
                        CellProvider.Instance.GetDisplayString(nameof(Inspection.InspectionNumber), inspection.InspectionNumber), defaultSortOrder: 15, isEditable: false));
            }

            // The session switches to the result, using Id 0 when there is no inspection result,
            // so the date and tech cells are still offered.
            CellProvider.Instance.InitalizeForPropertySession(_inspectionResult?.Id ?? 0, nameof(InspectionResult));

            var completedDateTimeFvs = visibilitySettings.FirstOrDefault(x => x.EntityType == nameof(InspectionResult) && x.FieldName == nameof(InspectionResult.CompletedDateTime));
            if (completedDateTimeFvs.GetShowOnMobile())
                retval.Add(CellBuilder.Build(completedDateTimeFvs, () =>
                    CellProvider.Instance.GetDateTime(nameof(InspectionResult.CompletedDateTime), _inspectionResult?.CompletedDateTime), defaultSortOrder: 20, isEditable: false));

            var completedTechFvs = visibilitySettings.FirstOrDefault(x => x.EntityType == nameof(InspectionResult) && x.FieldName == nameof(InspectionResult.CompletedTechId));
            // Text is "number - name"; for ServiceTechNumber "42" and name "North crew" it reads
            // "42 - North crew", and it is empty when no technician was loaded.
            var completedTechText = _inspectionResult?.CompletedTech == null ? string.Empty : (_inspectionResult.CompletedTech.ServiceTechNumber + " - " + _inspectionResult.CompletedTech.ServiceTechName);
            if (completedTechFvs.GetShowOnMobile(false))
                retval.Add(await CreateStringField<InspectionResult>(completedTechFvs, 25, false, nameof(InspectionResult.CompletedTechId), completedTechText, key: LLR.Instance.CompletedTech));

            // Null entries are dropped so callers receive only cells that were actually built.
            return retval.Where(x => x != null);
        }
    }
}
