/*
 * Builds the mobile form cell view model for one entity field, choosing the cell by the field's
 * type, its visibility settings and the user's edit right. Each Create method first asks the
 * FieldVisibilitySettings whether the field shows on mobile, and returns a null result when it
 * does not. For a shown field, the optional init callback runs, a cell is built through
 * CellBuilder from a lambda that calls CellProvider.Instance, and then the optional reset callback
 * runs. The field is editable only when hasRightToEdit is true and the settings mark it editable
 * on mobile. The result comes back as an already completed Task.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Common.Extensions;
using Common.Models;
using Common.Models.Generated;
using Forms.Providers;
using Forms.ViewModels;
using ViewModels;

namespace Forms.FieldProviders
{
    public abstract class BaseEntityFieldProvider
    {
        /// <summary>
        /// Compares exact runtime types, so a subclass of TCase1 does not match. If TCase1 and
        /// TCase2 are the same type, option1 wins. Example: with TModel equal to TCase2 and
        /// different from TCase1, the result is option2; with neither match, the result is null.
        /// </summary>
        protected virtual string GetCorrectPropertyName<TModel, TCase1, TCase2>(string option1, string option2) where TModel : class, ISQLiteModel
                                                                                                                where TCase1 : class, ISQLiteModel
                                                                                                                where TCase2 : class, ISQLiteModel
        {
            if (typeof(TModel) == typeof(TCase1))
                return option1;

            if (typeof(TModel) == typeof(TCase2))
                return option2;

            return null;
        }

        /// <summary>
        /// Matches EntityType against typeof(TModel).Name, the bare class name without its
        /// namespace, and FieldName exactly. If several settings match, the first in enumeration
        /// order wins; if none match, the result is null.
        /// </summary>
        protected virtual FieldVisibilitySettings GetFVS<TModel>(IEnumerable<FieldVisibilitySettings> visibilitySettings, string fieldName) where TModel : class, ISQLiteModel
        {
            return visibilitySettings.FirstOrDefault(x => x.EntityType == typeof(TModel).Name && x.FieldName == fieldName);
        }

        /// <summary>
        /// Unlike the other builders, the bool field always gets the same GetBool cell and passes
        /// editability as a flag, with isEditableByDefault false unless the caller says otherwise.
        /// </summary>
        protected virtual Task<IPropertyCellViewModel> CreateBoolField<TModel>(
            FieldVisibilitySettings fieldFVS,
            int sortOrder,
            bool hasRightToEdit,
            string propertyName,
            bool? flag, string key = null,
            Action providerInitalize = null,
            Action providerReset = null,
            bool defaultFVSShow = true,
            bool isEditableByDefault = false)
            where TModel : class, ISQLiteModel
        {
            IPropertyCellViewModel result = null;
            if (fieldFVS.GetShowOnMobile(defaultFVSShow))
            {
                // The init callback runs only for a shown field and before the cell is built, so
                // whatever it sets up is in place when Build calls the lambda; reset undoes it
                // afterwards.
                providerInitalize?.Invoke();
                // Build receives a factory lambda rather than a finished cell; the lambda captures
                // propertyName, flag and key.
                result = CellBuilder
                    .Build(fieldFVS, () => CellProvider.Instance.GetBool(propertyName, flag, key: key),
                        sortOrder,
                        isEditableByDefault: isEditableByDefault,
                        maxLength: 50,
                        isEditable: hasRightToEdit && fieldFVS.GetEditableOnMobile());
                providerReset?.Invoke();
            }

            // Nothing here awaits; a hidden field yields a completed task whose result is null.
            return Task.FromResult(result);
        }

        protected Task<IPropertyCellViewModel> CreateDateField<TModel>(
          FieldVisibilitySettings fieldFVS,
          int sortOrder,
          bool hasRightToEdit,
          string propertyName,
          DateTime? dateTime,
          string key = null,
          Action providerInitalize = null,
          Action providerReset = null,
          bool defaultFVSShow = true)
          where TModel : class, ISQLiteModel
        {
            IPropertyCellViewModel result = null;
            if (fieldFVS.GetShowOnMobile(defaultFVSShow))
            {
                providerInitalize?.Invoke();

                // A read-only date is not shown as a date cell but as a display string of the
                // value.
                if (hasRightToEdit && fieldFVS.GetEditableOnMobile())
                {
                    result = CellBuilder
                        .Build(fieldFVS, () => CellProvider.Instance.GetDate(propertyName, dateTime, key: key), sortOrder,
                            isEditableByDefault: true,
                            maxLength: 50);
                }
                else
                {
                    // dateTime?.ToString() gives null when there is no date; otherwise it uses the
                    // parameterless ToString, which formats with the current culture.
                    result = CellBuilder
                        .Build(fieldFVS, () => CellProvider.Instance.GetDisplayString(propertyName, dateTime?.ToString(), key), sortOrder,
                            isEditableByDefault: true,
                            maxLength: 50);
                }

                providerReset?.Invoke();
            }

            return Task.FromResult(result);
        }

        /// <summary>
        /// The text length limit goes to CellProvider, while Build always gets a maxLength of 50 in
        /// both branches.
        /// </summary>
        protected Task<IPropertyCellViewModel> CreateStringField<TModel>(
            FieldVisibilitySettings fieldFVS,
            int sortOrder,
            bool hasRightToEdit,
            string propertyName,
            string text,
            int? maxLength = null,
            string key = null,
            Action providerInitalize = null,
            Action providerReset = null,
            bool defaultFVSShow = true)
            where TModel : class, ISQLiteModel
        {
            IPropertyCellViewModel result = null;
            if (fieldFVS.GetShowOnMobile(defaultFVSShow))
            {
                providerInitalize?.Invoke();

                if (hasRightToEdit && fieldFVS.GetEditableOnMobile())
                {
                    // A null maxLength is passed to GetString as -1.
                    result = CellBuilder
                        .Build(fieldFVS, () => CellProvider.Instance.GetString(propertyName, text, maxLength ?? -1, key: key), sortOrder,
                            isEditableByDefault: true,
                            maxLength: 50);
                }
                else
                {
                    // The read-only path ignores maxLength and shows the text as given.
                    result = CellBuilder
                        .Build(fieldFVS, () => CellProvider.Instance.GetDisplayString(propertyName, text, key), sortOrder,
                            isEditableByDefault: true,
                            maxLength: 50);
                }

                providerReset?.Invoke();
            }

            return Task.FromResult(result);
        }

        [Obsolete]
        protected Task<IPropertyCellViewModel> CreateDoubleField<TModel>(FieldVisibilitySettings fieldFVS, int sortOrder, bool hasRightToEdit, string propertyName, double? number, string key = null, Action providerInitalize = null, Action providerReset = null, bool defaultFVSShow = true)
            where TModel : class, ISQLiteModel
        {
            // The explicit cast keeps null as null, but throws OverflowException for NaN, infinity
            // or values beyond the decimal range; for example 1e30 exceeds decimal's maximum of
            // about 7.9e28. No valueHandler is passed, so it stays null.
            return CreateDecimalField<TModel>(fieldFVS, sortOrder, hasRightToEdit, propertyName, (decimal?)number, key, providerInitalize, providerReset, defaultFVSShow);
        }

        protected Task<IPropertyCellViewModel> CreateDecimalField<TModel>(
          FieldVisibilitySettings fieldFVS,
          int sortOrder,
          bool hasRightToEdit,
          string propertyName,
          decimal? number,
          string key = null,
          Action providerInitalize = null,
          Action providerReset = null,
          bool defaultFVSShow = true,
          ValueHandler<decimal?> valueHandler = null)
          where TModel : class, ISQLiteModel
        {
            IPropertyCellViewModel result = null;
            if (fieldFVS.GetShowOnMobile(defaultFVSShow))
            {
                providerInitalize?.Invoke();

                if (hasRightToEdit && fieldFVS.GetEditableOnMobile())
                {
                    // valueHandler reaches the cell only on this editable path; the display string
                    // path does not use it.
                    result = CellBuilder
                        .Build(fieldFVS, () => CellProvider.Instance.GetDecimal(propertyName, number, key, valueHandler), sortOrder,
                            isEditableByDefault: true,
                            maxLength: 50);
                }
                else
                {
                    // number?.ToString() yields null for no value.
                    result = CellBuilder
                        .Build(fieldFVS, () => CellProvider.Instance.GetDisplayString(propertyName, number?.ToString(), key), sortOrder,
                            isEditableByDefault: true,
                            maxLength: 50);
                }

                providerReset?.Invoke();
            }

            return Task.FromResult(result);
        }

        /// <summary>
        /// Unlike CreateDecimalField, a read-only field keeps the GetDecimal cell and is locked
        /// afterwards instead of being swapped for a display string.
        /// </summary>
        protected Task<IPropertyCellViewModel> CreateDecimalNumberField<TModel>(
           FieldVisibilitySettings fieldFVS,
           int sortOrder,
           bool hasRightToEdit,
           string propertyName,
           decimal? number,
           string key = null,
           Action providerInitalize = null,
           Action providerReset = null,
           bool defaultFVSShow = true)
           where TModel : class, ISQLiteModel
        {
            IPropertyCellViewModel result = null;
            if (fieldFVS.GetShowOnMobile(defaultFVSShow))
            {
                providerInitalize?.Invoke();

                result = CellBuilder
                        .Build(fieldFVS, () => CellProvider.Instance.GetDecimal(propertyName, number, key), sortOrder,
                            isEditableByDefault: true,
                            maxLength: 50);

                // The lock is applied after Build, so it replaces whatever editable state Build
                // gave the cell.
                if (!hasRightToEdit || !fieldFVS.GetEditableOnMobile())
                {
                    result.IsEditable = false;
                }

                // Reset runs after the IsEditable change, so the whole cell setup happens between
                // init and reset.
                providerReset?.Invoke();
            }

            return Task.FromResult(result);
        }
    }
}
