// Stand-in for Mono.Android's Java.Lang.Annotation: a type a binding names.
namespace Java.Lang.Annotation
{
    public interface IAnnotation : Android.Runtime.IJavaObject
    {
    }
}
