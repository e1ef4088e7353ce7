// Stand-in for Mono.Android's Android.Resource: the platform's own resource ids the parts name, at their
// Android values.
namespace Android
{
    public sealed partial class Resource
    {
        public sealed class Attribute
        {
            public const int StateActivated = 16843518;
            public const int StateActive = 16842914;
            public const int StateChecked = 16842912;
            public const int StateEnabled = 16842910;
            public const int StateFocused = 16842908;
            public const int StatePressed = 16842919;
            public const int StateSelected = 16842913;
        }

        public sealed class Id
        {
            public const int Progress = 16908301;
        }

        public sealed class String
        {
            public const int Cancel = 17039360;
            public const int Ok = 17039370;

            /// <summary>The device's English texts for its own string ids; null for any other id.</summary>
            internal static string Text(int id) => id switch { Cancel => "Cancel", Ok => "OK", _ => null };
        }
    }
}
