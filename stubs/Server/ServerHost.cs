// Stand-in for the app's web API (see README): the host. Kestrel on 127.0.0.1 at the given port
// (0 picks a free one), serving the site root, the sign-in stand-in, the CDN files and the API
// under /service/api/ from one store seeded from seed.json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

namespace Server
{
    public static class ServerHost
    {
        /// <summary>The seed shipped with the server.</summary>
        public static string DefaultSeed()
        {
            using var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("Server.seed.json");
            using var reader = new StreamReader(stream);
            return reader.ReadToEnd();
        }

        public static WebApplication CreateApp(int port, string seedJson = null)
        {
            var builder = WebApplication.CreateSlimBuilder();
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            builder.WebHost.ConfigureKestrel(options => options.Listen(IPAddress.Loopback, port));
            var app = builder.Build();

            var store = EntityStore.Load(seedJson ?? DefaultSeed());
            var api = new Api(store);
            var companies = store.Companies.ToDictionary(x => x.Key, x => new Api(x.Value));
            app.Run(context => Route(context, store, api, companies));
            return app;
        }

        /// <summary>Starts a server on 127.0.0.1:port; stop it with StopAsync (or DisposeAsync).</summary>
        public static async Task<WebApplication> Start(int port, string seedJson = null)
        {
            var app = CreateApp(port, seedJson);
            await app.StartAsync();
            return app;
        }

        /// <summary>The address a started server listens on, e.g. http://127.0.0.1:5080.</summary>
        public static string Url(WebApplication app) =>
            app.Services.GetService(typeof(Microsoft.AspNetCore.Hosting.Server.IServer)) is Microsoft.AspNetCore.Hosting.Server.IServer server
                ? server.Features.Get<IServerAddressesFeature>().Addresses.First()
                : null;

        static Task Route(HttpContext context, EntityStore store, Api api, Dictionary<int, Api> companies)
        {
            var path = context.Request.Path.Value ?? "/";
            var segments = path.Split('/', StringSplitOptions.RemoveEmptyEntries);

            if (path.StartsWith("/service/api/", StringComparison.OrdinalIgnoreCase))
            {
                // A company with data of its own answers from its store.
                var company = Api.SelectedCompany(context, SignIn.Claims(context.Request.Headers.Authorization.ToString()));
                return (company != null && companies.TryGetValue(company.Value, out var own) ? own : api).Handle(context, path.Substring("/service/api/".Length));
            }
            if (segments.Length == 0)
            {
                return SignIn.RootPage(context, store);
            }
            // identity/connect/... and the branded identity/brand/{brand}/connect/...
            if (segments[0].Equals("identity", StringComparison.OrdinalIgnoreCase) && segments.Length >= 3
                && segments[segments.Length - 2].Equals("connect", StringComparison.OrdinalIgnoreCase))
            {
                switch (segments[segments.Length - 1].ToLowerInvariant())
                {
                    case "authorize":
                        return SignIn.Authorize(context, store, false);
                    case "endsession":
                        return SignIn.EndSession(context);
                }
            }
            // Auth0's authorize and logout: this server is Auth0's domain.
            if (path.Equals("/authorize", StringComparison.OrdinalIgnoreCase))
            {
                return SignIn.Authorize(context, store, true);
            }
            if (path.Equals("/v2/logout", StringComparison.OrdinalIgnoreCase))
            {
                return SignIn.EndSession(context);
            }
            if (segments.Length == 2 && segments[0].Equals("Mobile", StringComparison.OrdinalIgnoreCase)
                && (segments[1].Equals("Login", StringComparison.OrdinalIgnoreCase) || segments[1].Equals("Logout", StringComparison.OrdinalIgnoreCase)))
            {
                return SignIn.Html(context, "<html><head></head><body></body></html>");
            }
            if (segments.Length == 3 && segments[0] == "CDN" && segments[1] == "mobile" && segments[2] == "mobile_versions.json")
            {
                return SignIn.Versions(context, store);
            }
            if (segments.Length == 6 && segments[0] == "CDN" && segments[2] == "Content" && segments[3] == "app" && segments[4] == "locale" && segments[5].EndsWith(".json"))
            {
                return SignIn.Locale(context, store, segments[5].Substring(0, segments[5].Length - ".json".Length));
            }
            context.Response.StatusCode = StatusCodes.Status404NotFound;
            return Task.CompletedTask;
        }
    }
}
