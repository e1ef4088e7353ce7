/*
 * Marks properties as foreign keys and checks their int values.
 */
using System;
using Common.Models;
using System.Reflection;

namespace Common
{
    public class ForeignKey : Attribute
    {
		/// <summary>
		/// A null object gives false, and int 0 or -5 give false while 7 gives true. A null value,
		/// a non-int value or a null property gives true.
		/// </summary>
		public static bool IsIntKeyValid(PropertyInfo pi, ModelEntity currentObject)
        {
            if (currentObject == null)
                return false;

            var objectValue = pi?.GetValue(currentObject);
            if (objectValue is int intValue)
                return intValue > 0;
            else if (objectValue is int?)
                return (int?)objectValue > 0;

            return true;
        }
	}
}
