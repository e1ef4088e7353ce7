// Stand-in for Mono.Android's Java.Lang.Reflect: types a binding names, with no members used.
namespace Java.Lang.Reflect
{
    public sealed class Method : Java.Lang.Object
    {
    }

    public sealed class Field : Java.Lang.Object
    {
    }
}
