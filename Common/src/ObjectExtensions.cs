/*
 * Turns values into request strings, and uses reflection to check properties for RequiredAttribute
 * and ForeignKey marks and for non-empty values. The validation methods return true without
 * checking anything while SettingsAbstraction.Instance.MobilePerformValidationForCells is false.
 * The string-based overloads resolve a type by name inside a namespace and then use the Type-based
 * checks. Those checks throw ArgumentException for an unresolved type or an empty property name.
 */
using System;
using System.Linq;
using System.Reflection;
using Common.Extensions;
using Common.Helpers;
using System.Runtime;

namespace Common
{
    public static class ObjectExtensions
    {
        /// <summary>
        /// Null stays null. A TimeSpan becomes its total hours, so 90 minutes gives 1.5, formatted
        /// with the current culture. A DateTime uses GetRENTADEXUpdateFormatString, and anything
        /// else uses its ToString.
        /// </summary>
        public static string ToStringForRequest(this object obj)
        {
            if (obj == null)
                return null;

            if (obj is TimeSpan timeSpan)
                return timeSpan.TotalHours.ToString();

            var dt = GetDateTime(obj);
            if (dt != null)
                return dt.Value.GetRENTADEXUpdateFormatString();

            return obj.ToString();
        }

        private static DateTime? GetDateTime(object obj)
        {
            try
            {
                return obj as DateTime?;
            }
            catch
            {

            }
            return null;
        }

        /// <summary>
        /// A null object has no type, so this overload throws ArgumentException instead of
        /// returning false.
        /// </summary>
        public static bool IsPropertyRequired(this object obj, string propertyName) => IsPropertyRequired(obj?.GetType(), propertyName);

        public static bool IsPropertyRequired(string entityType, string propertyName, string namespaceString = "Common.Models.Generated")
        {
            // Type.GetType without an assembly name searches only the calling assembly and the
            // core library, so a model type defined elsewhere resolves to null and the call
            // throws.
            var generatedModelClass = Type.GetType(namespaceString + "." + entityType);
            return IsPropertyRequired(generatedModelClass, propertyName);
        }

        public static bool IsPropertyRequired(Type currentType, string propertyName)
        {
            if (currentType == null)
                throw new ArgumentException("The provided type is not useable for the scan operation.", paramName: nameof(currentType));

            if (string.IsNullOrEmpty(propertyName))
                throw new ArgumentException("The provided property name is not useable for the scan operation.", paramName: nameof(propertyName));

            return currentType?.GetRuntimeProperty(propertyName)?.GetCustomAttribute(typeof(RequiredAttribute)) is RequiredAttribute;
        }

        public static bool AreAllRequiredPropertiesValid(this object obj)
        {
            if (!SettingsAbstraction.Instance.MobilePerformValidationForCells)
                return true;

            // A null object gives false via == true, and a type with no required properties gives
            // true.
            return obj?.GetType()?.GetRuntimeProperties()
                ?.Where(x => x.GetCustomAttribute(typeof(RequiredAttribute)) is RequiredAttribute)
                ?.All(x => RequiredAttribute.IsNotNullOrEmptyString(x, obj)) == true;
        }

        public static bool AreAllRequestedRequiredPropertiesValid(this object obj,
            bool includeRequired,
            params string[] additionalProperties)
        {
            if (!SettingsAbstraction.Instance.MobilePerformValidationForCells)
                return true;

            // Once validation is on, a null object fails even when includeRequired is false and no
            // names are given.
            if ((obj == null) || (includeRequired && !obj.AreAllRequiredPropertiesValid()))
                return false;

            if (additionalProperties?.Length > 0)
                foreach (var propertyName in additionalProperties)
                    if (!obj.IsPropertyNotNullOrEmpty(propertyName))
                        return false;

            return true;
        }

        /// <summary>
        /// An unknown property name gives false, unlike the foreign key checks, which accept a
        /// missing property.
        /// </summary>
        public static bool IsPropertyNotNullOrEmpty(this object obj, string propertyName) =>
            obj?.GetType()?.GetRuntimeProperty(propertyName) is PropertyInfo pi && RequiredAttribute.IsNotNullOrEmptyString(pi, obj);

        public static bool IsPropertyForeignKey(this object obj, string propertyName) => IsPropertyForeignKey(obj?.GetType(), propertyName);

        /// <summary>
        /// Follows the same resolution rules and exceptions as the IsPropertyRequired string
        /// overload.
        /// </summary>
        public static bool IsPropertyForeignKey(string entityType, string propertyName, string namespaceString = "Common.Models.Generated")
        {
            var generatedModelClass = Type.GetType(namespaceString + "." + entityType);
            return IsPropertyForeignKey(generatedModelClass, propertyName);
        }

        public static bool IsPropertyForeignKey(Type currentType, string propertyName)
        {
            if (currentType == null)
                throw new ArgumentException("The provided type is not useable for the scan operation.", paramName: nameof(currentType));

            if (string.IsNullOrEmpty(propertyName))
                throw new ArgumentException("The provided property name is not useable for the scan operation.", paramName: nameof(propertyName));

            return currentType?.GetRuntimeProperty(propertyName)?.GetCustomAttribute(typeof(ForeignKey)) is ForeignKey;
        }
    }
}
