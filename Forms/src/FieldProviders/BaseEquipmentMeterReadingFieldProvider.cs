/*
 * Builds the list of editable cells for an equipment meter reading, covering its read date and its
 * reading value, after checking the user's view and edit rights. It opens a property session for
 * the reading and includes each field only when its visibility setting allows it on mobile. The
 * session is closed again once both cells have been added.
 */
using System.Collections.Generic;
using System.Linq;
using Common.Models.Generated;
using Forms.Providers;
using Common.Extensions;

using Common.Helpers;
using Forms.ViewModels;
using Pelravel.Localization.Interfaces;
using ViewModels;
using ViewModels.Infos;
using LLR = Common.Helpers.LLR;

namespace Forms.FieldProviders
{
    public class BaseEquipmentMeterReadingFieldProvider : IEquipmentMeterReadingFieldProvider
    {
        public virtual IEnumerable<IPropertyCellViewModel> GetCellViewModels(EquipmentMeterReading obj,
            List<FieldVisibilitySettings> visibilitySettings)
        {
            var list = new List<IPropertyCellViewModel>();

            // Without the view right it returns an empty list before any session is opened, so no
            // reset is needed on that path.
            if (!PermissionManager.Instance.HasRight<EquipmentMeterReading>(RightAction.View, RightState.Any))
                return list;
            CellProvider.Instance.InitalizeForPropertySession(obj.Id, nameof(EquipmentMeterReading));
            // && binds tighter than ||, so the New-state edit right only counts for a reading
            // whose Id is below zero, while the Any-state right covers every reading.
            var hasRightToEditInspection =
                PermissionManager.Instance.HasRight<EquipmentMeterReading>(RightAction.Edit, RightState.Any) ||
                PermissionManager.Instance.HasRight<EquipmentMeterReading>(RightAction.Edit, RightState.New) &&
                obj.Id < 0;

            // DateMeterRead
            var dateMeterReadSettings = visibilitySettings.FirstOrDefault(x =>
                x.EntityType == nameof(EquipmentMeterReading) && x.FieldName == nameof(obj.DateMeterRead));
            // FirstOrDefault yields null when no setting matches, so the check goes through the
            // GetShowOnMobile extension, which is given true here.
            if (dateMeterReadSettings.GetShowOnMobile(true))
            {
                list.Add(CellBuilder.Build(dateMeterReadSettings,
                    () => CellProvider.Instance.GetDateTime(nameof(obj.DateMeterRead), obj.DateMeterRead),
                    10, null, true, false, 50, true, hasRightToEditInspection));
            }

            // Reading
            var readingSettings =
                visibilitySettings.FirstOrDefault(x =>
                    x.EntityType == nameof(EquipmentMeterReading) && x.FieldName == nameof(obj.Reading));
            if (readingSettings.GetShowOnMobile(true))
            {
                list.Add(CellBuilder.Build(readingSettings,
                    () => CellProvider.Instance.GetDouble(nameof(obj.Reading), obj.Reading, true, true, 17u, null, null),
                    20, null, true, false, 10, true, hasRightToEditInspection));
            }

            // Closes the session opened for this reading, so the next provider starts with no
            // session left over.
            CellProvider.Instance.ResetPropertySession();

            return list;
        }
    }
}
