// Stand-in for the app's web API (see README): `dotnet run --project stubs/Server -- <port> [seed.json]`.
using System;
using System.Globalization;
using System.IO;

namespace Server
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0], CultureInfo.InvariantCulture) : 5080;
            var seed = args.Length > 1 ? File.ReadAllText(args[1]) : null;
            var app = ServerHost.CreateApp(port, seed);
            app.Lifetime.ApplicationStarted.Register(() => Console.WriteLine($"Server listening on {ServerHost.Url(app)}"));
            app.Run();
        }
    }
}
