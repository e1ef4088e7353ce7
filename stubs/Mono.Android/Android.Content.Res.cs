// Stand-in for Mono.Android's Android.Content.Res: resource ids are looked up in the Resource classes
// that aapt generates for the loaded parts.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace Android.Content.Res
{
    public class Resources : Java.Lang.Object
    {
        /// <summary>0 when no loaded Resource class holds <paramref name="name"/> of that type.</summary>
        public int GetIdentifier(string name, string defType, string defPackage)
        {
            var typeName = char.ToUpper(defType[0], CultureInfo.InvariantCulture) + defType.Substring(1);
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic))
            {
                Type[] types;
                try { types = assembly.GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                foreach (var type in types.Where(t => t.Name == "Resource"))
                {
                    var field = type.GetNestedType(typeName)?.GetField(name, BindingFlags.Public | BindingFlags.Static);
                    if (field != null)
                        return (int)field.GetValue(null);
                }
            }
            return 0;
        }
    }
}
