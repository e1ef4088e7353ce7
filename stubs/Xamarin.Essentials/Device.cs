// Stand-in for Xamarin.Essentials AppInfo, DeviceInfo and Connectivity: the served build throws on
// this platform, so the device's values stand in here: the app's name and version from the running
// program, a light theme, the machine's OS, and a device that is online until the phone's network is
// switched off.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class AppInfo
    {
        static AssemblyName App => (Assembly.GetEntryAssembly() ?? typeof(AppInfo).Assembly).GetName();

        public static string Name => App.Name;
        public static Version Version => App.Version;
        public static string BuildString => App.Version.Build.ToString();
        public static AppTheme RequestedTheme => AppTheme.Light;
    }

    public enum AppTheme
    {
        Unspecified,
        Light,
        Dark
    }

    public readonly struct DevicePlatform
    {
        readonly string name;

        DevicePlatform(string name) => this.name = name;

        public static DevicePlatform Android { get; } = new DevicePlatform("Android");
        public static DevicePlatform iOS { get; } = new DevicePlatform("iOS");
        public static DevicePlatform UWP { get; } = new DevicePlatform("UWP");

        public static bool operator ==(DevicePlatform left, DevicePlatform right) => left.name == right.name;
        public static bool operator !=(DevicePlatform left, DevicePlatform right) => left.name != right.name;
        public override bool Equals(object obj) => obj is DevicePlatform other && this == other;
        public override int GetHashCode() => name?.GetHashCode() ?? 0;

        public override string ToString() => name ?? string.Empty;
    }

    public static class DeviceInfo
    {
        public static string Manufacturer => "Unknown";
        public static string Model => Environment.MachineName;
        public static DevicePlatform Platform => DevicePlatform.Android;
        public static string VersionString => Environment.OSVersion.Version.ToString();
        public static Version Version => Environment.OSVersion.Version;
    }

    public enum NetworkAccess
    {
        Unknown,
        None,
        Local,
        ConstrainedInternet,
        Internet
    }

    public static class Connectivity
    {
        public static NetworkAccess NetworkAccess { get; private set; } = NetworkAccess.Internet;

        public static event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged;

        /// <summary>The device's side: the phone's network switched; a change is raised to the app.</summary>
        public static void SetNetworkAccess(NetworkAccess access)
        {
            if (access == NetworkAccess)
                return;
            NetworkAccess = access;
            ConnectivityChanged?.Invoke(null, new ConnectivityChangedEventArgs(access));
        }
    }

    public class ConnectivityChangedEventArgs : EventArgs
    {
        public ConnectivityChangedEventArgs(NetworkAccess access) => NetworkAccess = access;

        public NetworkAccess NetworkAccess { get; }
    }

    // A phone opens the address in its browser, which this host has none of; opening completes with the
    // address kept (the phone's screen tells of it).
    public static class Browser
    {
        static readonly ConcurrentQueue<string> opened = new ConcurrentQueue<string>();

        /// <summary>The addresses handed to the browser, oldest first.</summary>
        public static IReadOnlyCollection<string> Opened => opened;

        public static Task OpenAsync(string uri)
        {
            opened.Enqueue(uri);
            return Task.CompletedTask;
        }
    }
}
