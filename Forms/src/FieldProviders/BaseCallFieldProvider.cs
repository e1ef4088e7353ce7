/*
 * Builds the mobile field cells for a call: resolution and type pickers, plus the date and
 * communication type of the call's earliest line. The call's permissions are checked first, and a
 * property session is opened on the call before any cell is built and reset after the last one.
 * Each pick-list is loaded from the database before its cell is built. A cell is added only when
 * its visibility setting allows it on mobile.
 */
using System;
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

namespace Forms.FieldProviders
{
    public class BaseCallFieldProvider : ICallFieldProvider
    {
        /// <summary>
        /// Returns an empty list when the user lacks the View right on calls or when obj is null;
        /// otherwise cells are returned in the order they are added, each with its own default sort
        /// order.
        /// </summary>
        public virtual async Task<IEnumerable<IPropertyCellViewModel>> GetCellViewModels(Call obj, List<FieldVisibilitySettings> fvs)
        {
            var retval = new List<IPropertyCellViewModel>();

            if (PermissionManager.Instance.HasRight<Call>(RightAction.View) && obj != null)
            {
                // Editing is allowed with the general Edit right, or with the Edit right for new
                // records when the call's Id is negative.
                var hasRightToEdit = PermissionManager.Instance.HasRight<Call>(RightAction.Edit) ||
                         (PermissionManager.Instance.HasRight<Call>(RightAction.Edit, RightState.New) && obj.Id < 0);

                CellProvider.Instance.InitalizeForPropertySession(obj.Id, nameof(Call));

                var callResolutions = await CDB.GetAllCodesForListAsync<CallResolution>();
                // fvs may be null, in which case the lookup yields null and that null is passed on
                // to GetShowOnMobile.
                var callResolutionFvs = fvs?.FirstOrDefault(x => x.EntityType == nameof(Call) && x.FieldName == nameof(Call.CallResolutionId));
                if (callResolutionFvs.GetShowOnMobile())
                    retval.Add(CellBuilder.Build(callResolutionFvs, () =>
                        CellProvider.Instance.GetPicker<CallResolution>(nameof(Call.CallResolutionId), obj.CallResolutionId, callResolutions, key: LLR.Instance.CallResolution, isMissingDataCheck: () => obj.CallResolutionId.HasValue && !callResolutions.Any(cr => cr.Id == obj.CallResolutionId)), defaultSortOrder: 30, isEditable: hasRightToEdit));

                var callTypes = await CDB.GetAllCodesForListAsync<CallType>();
                var callTypeFvs = fvs?.FirstOrDefault(x => x.EntityType == nameof(Call) && x.FieldName == nameof(Call.CallTypeId));
                if (callTypeFvs.GetShowOnMobile())
                    retval.Add(CellBuilder.Build(callTypeFvs, () =>
                        CellProvider.Instance.GetPicker<CallType>(nameof(Call.CallTypeId), obj.CallTypeId, callTypes, key: LLR.Instance.CallType, isMissingDataCheck: () => obj.CallTypeId.HasValue && !callTypes.Any(ct => ct.Id == obj.CallTypeId)), defaultSortOrder: 40, isEditable: hasRightToEdit));

                // Only the earliest call line by CallDateTime feeds the line cells; with no lines,
                // or a null CallLine collection, both line cells are skipped.
                var callLine = obj.CallLine?.OrderBy(x => x.CallDateTime).FirstOrDefault();
                if (callLine != null)
                {
                    var callLineCallDateTimeFvs = fvs?.FirstOrDefault(x => x.EntityType == nameof(CallLine) && x.FieldName == nameof(CallLine.CallDateTime));
                    // Line-level fields pass false to GetShowOnMobile, unlike the call-level
                    // fields, which use its default.
                    if (callLineCallDateTimeFvs.GetShowOnMobile(false))
                        retval.Add(CellBuilder.Build(callLineCallDateTimeFvs, () =>
                            CellProvider.Instance.GetDateTime(nameof(CallLine.CallDateTime), callLine.CallDateTime), defaultSortOrder: 50, isEditable: hasRightToEdit));

                    // Communication types are only loaded when a call line exists.
                    var communicationTypes = await CDB.GetAllCodesForListAsync<CommunicationType>();
                    var communicationTypeFvs = fvs?.FirstOrDefault(x => x.EntityType == nameof(CallLine) && x.FieldName == nameof(CallLine.CommunicationTypeId));
                    if (communicationTypeFvs.GetShowOnMobile(false))
                        retval.Add(CellBuilder.Build(communicationTypeFvs, () =>
                            CellProvider.Instance.GetPicker<CommunicationType>(nameof(CallLine.CommunicationTypeId), callLine.CommunicationTypeId, communicationTypes, key: LLR.Instance.CommunicationType, isMissingDataCheck: () => callLine.CommunicationTypeId.HasValue && !communicationTypes.Any(ct => ct.Id == callLine.CommunicationTypeId)), defaultSortOrder: 60, isEditable: hasRightToEdit));
                }

                // Reset runs only inside the permission branch, matching the initialize call
                // above.
                CellProvider.Instance.ResetPropertySession();
            }

            return retval;
        }
    }
}
