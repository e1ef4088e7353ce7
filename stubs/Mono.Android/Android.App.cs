// Stand-in for Mono.Android's Android.App: only the members the parts call.
using System;
using Android.Content;

namespace Android.App
{
    public class Activity : ContextThemeWrapper
    {
    }

    public class Application : ContextWrapper
    {
        static readonly Lazy<Application> context = new Lazy<Application>(() => new Application());

        /// <summary>The process's application context; one for the whole run.</summary>
        public static Context Context => context.Value;
    }
}
