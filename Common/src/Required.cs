/*
 * Marks required properties. A value passes when it is not null and its ToString is non-empty, so
 * 0 passes and "" fails.
 */
using System;
using System.Reflection;

namespace Common
{
    public class RequiredAttribute : Attribute
    {
		public static bool IsNotNullOrEmptyString(PropertyInfo pi, object currentObject)
        {
            var objectValue = pi?.GetValue(currentObject);
            return objectValue != null && !string.IsNullOrEmpty(objectValue.ToString());
        }
	}
}
