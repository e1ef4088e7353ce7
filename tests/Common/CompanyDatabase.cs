using System;
using System.IO;
using System.Threading.Tasks;
using Autofac;
using Common;
using Common.Database;
using Common.Helpers;

namespace ServicePro.Tests.CommonData
{
    /// <summary>
    /// Opens company database files through DM as the app does, in a folder of its own. DM.CDB and
    /// DependencyManager's container are shared by the whole process, so the tests that use this
    /// run in the DependencyManager collection, and the container they replace is put back after.
    /// </summary>
    public sealed class CompanyDatabase : IDisposable
    {
        readonly string _folder = Path.Combine(Path.GetTempPath(), "company-tests-" + Guid.NewGuid().ToString("N"));
        readonly IContainer _previousContainer = DependencyManager.Container;

        public CompanyDatabase() : this(null)
        {
        }

        /// <param name="register">Further platform services a test needs, such as the HTTP handler.</param>
        internal CompanyDatabase(Action<ContainerBuilder> register)
        {
            Directory.CreateDirectory(_folder);
            Environment.SetEnvironmentVariable("XAMARIN_ESSENTIALS_PREFERENCES_DIR", _folder);
            var connections = new SQLiteConnectionService();
            connections.Initialize(_folder);
            DependencyManager.Container = null;
            DependencyManager.Initalize(b =>
            {
                b.RegisterInstance(connections).As<ISQLiteConnectionService>();
                register?.Invoke(b);
            });
        }

        public async Task<CompanyConnection> Open(string name)
        {
            DM.Instance.CloseCompanyConnection();
            await DM.Instance.OpenCompanyConnectionAsync(name);
            return DM.CDB;
        }

        public void Dispose()
        {
            DM.Instance.CloseCompanyConnection();
            DependencyManager.Container = _previousContainer;
        }
    }
}
