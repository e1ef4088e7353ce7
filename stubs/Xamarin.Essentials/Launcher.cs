// Stand-in for Xamarin.Essentials Launcher, PhoneDialer, Clipboard and Geocoding: this host has no
// other apps, no phone and no geocoding service, so what is opened or dialed is recorded (the phone's
// screen tells of it), the clipboard holds its text in memory, and an address finds no location.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Launcher
    {
        static readonly ConcurrentQueue<string> opened = new ConcurrentQueue<string>();

        /// <summary>The addresses handed to the phone's other apps, oldest first.</summary>
        public static IReadOnlyCollection<string> Opened => opened;

        public static Task OpenAsync(string uri)
        {
            opened.Enqueue(uri);
            return Task.CompletedTask;
        }

        public static Task<bool> TryOpenAsync(Uri uri)
        {
            opened.Enqueue(uri.ToString());
            return Task.FromResult(true);
        }
    }

    public static class PhoneDialer
    {
        static readonly ConcurrentQueue<string> dialed = new ConcurrentQueue<string>();

        /// <summary>The numbers handed to the phone's dialer, oldest first.</summary>
        public static IReadOnlyCollection<string> Dialed => dialed;

        public static string LastDialed => dialed.LastOrDefault();

        public static void Open(string number) => dialed.Enqueue(number);
    }

    public static class Clipboard
    {
        public static string Text { get; private set; }

        public static Task SetTextAsync(string text)
        {
            Text = text;
            return Task.CompletedTask;
        }
    }

    public static class Geocoding
    {
        public static Task<IEnumerable<Location>> GetLocationsAsync(string address) => Task.FromResult(Enumerable.Empty<Location>());
    }
}
