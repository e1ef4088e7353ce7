// Stand-in for Mono.Android's Android.Content: only the members the parts call.
using System;

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
    }

    public class ContextWrapper : Context
    {
    }

    public class ContextThemeWrapper : ContextWrapper
    {
    }
}
