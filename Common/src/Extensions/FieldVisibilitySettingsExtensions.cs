/*
 * Reads FieldVisibilitySettings with fallbacks, so callers get a sort order and show, required and
 * editable flags even when the settings object is null or its nullable values are unset. Required
 * status also checks the generated model types through ObjectExtensions.IsPropertyRequired.
 */
using Common.Models.Generated;

namespace Common.Extensions
{
    public static class FieldVisibilitySettingsExtensions
    {
        const string _sectionTag = "Section";
        const string _pageTag = "Page";
        const string _entryTag = "Entry";

        public static string GetEndTag(this FieldVisibilitySettings fvs)
        {
            // Only OrderLine settings get a tag: names containing "Section" map to "Page" and all
            // others to "Entry". Other entity types get null.
            if (fvs.EntityType == "OrderLine")
            {
                if (!fvs.FieldName.Contains(_sectionTag)) return _entryTag;
                return _pageTag;
            }

            return null;
        }

        public static int GetMobileSortOrder(this FieldVisibilitySettings fvs, int defaultValue = 0)
        {
            return fvs?.MobileSortOrder ?? defaultValue;
        }

        /// <summary>
        /// default value gets ignored when field is new, new fields generally will not exist in database so we want to always show them
        /// </summary>
        public static bool GetShowOnMobile(this FieldVisibilitySettings fvs, bool defaultValue = true)
        {
            if (fvs == null) return defaultValue;
            // An Id of zero or less marks an unsaved record, which stays shown whatever
            // defaultValue is. Saved records use ShowOnMobile and fall back to defaultValue when
            // it is unset.
            var value = true;
            if (fvs != null && fvs.Id > 0) value = fvs.ShowOnMobile ?? defaultValue;
            return value;
        }

        public static bool GetRequired(this FieldVisibilitySettings fvs, bool defaultValue = false)
        {
            if (fvs == null) return defaultValue;
            var value = false;
            // The model check runs only for non-UDF names. A null FieldName makes the condition
            // false, so the check is skipped.
            if (!fvs.FieldName?.Contains("UDF") ?? false) value = ObjectExtensions.IsPropertyRequired(fvs.EntityType, fvs.FieldName, "Common.Models.Generated");

            // The stored Required value is read only when the model check says not required, so it
            // can add a requirement but never remove one.
            if (!value) value = fvs.Required ?? defaultValue;
            return value;
        }

        public static bool GetEditableOnMobile(this FieldVisibilitySettings fvs, bool defaultValue = true)
        {
            return fvs?.EditableOnMobile ?? defaultValue;
        }

        public static bool GetShouldDisplayShowOnMobileWarning(this FieldVisibilitySettings fvs, bool isDeveloperModeEnabled)
        {
            // Warns only in developer mode when ShowOnMobile is explicitly false. Null settings or
            // an unset value give no warning.
            return isDeveloperModeEnabled && fvs?.ShowOnMobile == false;
        }
    }
}
