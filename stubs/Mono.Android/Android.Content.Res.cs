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
        /// <summary>The stand-in phone is held upright.</summary>
        public Configuration Configuration { get; } = new Configuration { Orientation = Orientation.Portrait };

        public Android.Util.DisplayMetrics DisplayMetrics { get; } = new Android.Util.DisplayMetrics();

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

    public enum Orientation
    {
        Undefined = 0,
        Portrait = 1,
        Landscape = 2,
    }

    public class Configuration : Java.Lang.Object
    {
        public Orientation Orientation { get; set; }
    }

    /// <summary>Colours by view state: the first state set that the view's states all hold picks the colour.</summary>
    public class ColorStateList : Java.Lang.Object
    {
        public ColorStateList(int[][] states, int[] colors)
        {
            States = states;
            Colors = colors;
        }

        public int[][] States { get; }

        public int[] Colors { get; }

        public static ColorStateList ValueOf(Android.Graphics.Color color) => new ColorStateList(new[] { new int[0] }, new[] { color.ToArgb() });

        public int GetColorForState(int[] stateSet, int defaultColor)
        {
            for (var i = 0; i < States.Length; i++)
                if (System.Array.TrueForAll(States[i], s => s > 0 ? System.Array.IndexOf(stateSet, s) >= 0 : System.Array.IndexOf(stateSet, -s) < 0))
                    return Colors[i];
            return defaultColor;
        }
    }
}
