// Stand-in for Mono.Android's Java.Util.Concurrent.Atomic: a type a binding names.
namespace Java.Util.Concurrent.Atomic
{
    public class AtomicInteger : Java.Lang.Object
    {
    }
}
