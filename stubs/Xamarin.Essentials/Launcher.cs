// Stand-in for Xamarin.Essentials Launcher, PhoneDialer, Clipboard and Geocoding: this host has no
// other apps, no phone and no geocoding service, so what is opened or dialed is recorded, the
// clipboard holds its text in memory, and an address finds no location.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Launcher
    {
        public static string LastOpened { get; private set; }

        public static Task OpenAsync(string uri)
        {
            LastOpened = uri;
            return Task.CompletedTask;
        }

        public static Task<bool> TryOpenAsync(Uri uri)
        {
            LastOpened = uri.ToString();
            return Task.FromResult(true);
        }
    }

    public static class PhoneDialer
    {
        public static string LastDialed { get; private set; }

        public static void Open(string number) => LastDialed = number;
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
