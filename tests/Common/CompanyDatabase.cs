using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Autofac;
using Common;
using Common.Database;
using Common.Helpers;
using Common.WebService;
using Xunit;

namespace ServicePro.Tests.Common
{
    /// <summary>
    /// Opens a company database file through DM as the app does, in a folder of its own. DM.CDB is
    /// one static connection, so the tests that use it run one after another.
    /// </summary>
    public static class CompanyDatabase
    {
        static readonly string Folder = Path.Combine(Path.GetTempPath(), "servicepro-tests-" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// The platform's services, registered once for every test of 002: the database folder and
        /// an HTTP handler for the web service.
        /// </summary>
        public static void Initialize()
        {
            Directory.CreateDirectory(Folder);
            Environment.SetEnvironmentVariable("XAMARIN_ESSENTIALS_PREFERENCES_DIR", Folder);
            var connections = new SQLiteConnectionService();
            connections.Initialize(Folder);
            DependencyManager.Initalize(b =>
            {
                b.RegisterInstance(connections).As<ISQLiteConnectionService>();
                b.RegisterInstance(new MessageHandler()).As<IPelravelMessageHandler>();
            });
        }

        sealed class MessageHandler : IPelravelMessageHandler
        {
            public HttpMessageHandler GetHandler() => new HttpClientHandler();
            public HttpMessageHandler GetHandler(bool shouldAutoRedirect, int? maxConnectionPerServer = null) => new HttpClientHandler { AllowAutoRedirect = shouldAutoRedirect };
            public WebProxy GetProxyInfo() => null;
        }

        public static async Task<CompanyConnection> Open(string name)
        {
            Initialize();
            DM.Instance.CloseCompanyConnection();
            await DM.Instance.OpenCompanyConnectionAsync(name);
            return DM.CDB;
        }
    }

    [CollectionDefinition(nameof(CompanyDatabase), DisableParallelization = true)]
    public class CompanyDatabaseCollection
    {
    }
}
