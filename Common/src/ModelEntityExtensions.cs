/*
 * Uses reflection to check that int properties marked with ForeignKey hold positive values, either
 * for every marked property or for a list of named ones.
 */
using System.Linq;
using System.Reflection;
using Common.Models;

namespace Common
{
    public static class ModelEntityExtensions
    {
        /// <summary>
        /// A null model gives false through the == true comparison. A model with no marked
        /// properties gives true.
        /// </summary>
        public static bool AreAllIntForeignKeyPropertiesValid(this ModelEntity modelEntity)
        {
            return modelEntity?.GetType()?.GetRuntimeProperties()
                ?.Where(x => x.GetCustomAttribute(typeof(ForeignKey))is ForeignKey)
                ?.All(x => ForeignKey.IsIntKeyValid(x, modelEntity)) == true;
        }

        public static bool AreAllRequestedForeignKeyPropertiesValid(this ModelEntity modelEntity,
            bool includeAllForeignKeys,
            params string[] additionalProperties)
        {
            if (includeAllForeignKeys && !modelEntity.AreAllIntForeignKeyPropertiesValid())
                return false;

            // Named properties are checked even when unmarked. An unknown name gives a null
            // PropertyInfo, which IsIntKeyValid accepts for a non-null model and rejects for a
            // null one.
            if (additionalProperties?.Length > 0)
                foreach (var propertyName in additionalProperties)
                    if (!ForeignKey.IsIntKeyValid(modelEntity?.GetType()?.GetRuntimeProperty(propertyName), modelEntity))
                        return false;

            return true;
        }
    }
}
