/*
 * Checks the three places a LocalizedLabelRepository can take a label's text from, over a company
 * database opened through the CompanyDatabase fixture. The DependencyManager collection keeps it
 * from running beside other tests that replace the process-wide container and DM connection.
 */
using System.Threading.Tasks;
using Common.Helpers;
using Common.Models.Generated;
using Microsoft.Extensions.Caching.Memory;
using Pelravel.MobileServices;
using Xunit;
using Task = System.Threading.Tasks.Task;

namespace ServicePro.Tests.CommonData
{
    [Collection(nameof(DependencyManager))]
    public class LocalizedLabelRepositoryTests : IClassFixture<CompanyDatabase>
    {
        readonly CompanyDatabase _databases;

        public LocalizedLabelRepositoryTests(CompanyDatabase databases) => _databases = databases;

        [Fact]
        public async Task ATranslationInTheDatabaseWinsElseTheDefaultTextElseTheKeyInWords()
        {
            var db = await _databases.Open("labels");
            // The culture comes from the device's system language, lowered, and the test expects
            // the repository to match it when it picks this translation.
            await db.InsertAsync(new LocalizedLanguage { Id = 1, Name = "MobileMyLabor", Culture = CrossGlobalization.Current.SystemLanguage.ToLower(), Value = "Mes heures" });
            var labels = new LocalizedLabelRepository(() => new MemoryCache(new MemoryCacheOptions()));

            Assert.Equal("Mes heures", labels.MobileMyLabor);
            Assert.Equal("Add", labels.MobileAdd);
            // ServiceTechId has neither a row nor a default text, so the test expects the key in
            // words with its trailing Id left off: Service Tech.
            Assert.Equal("Service Tech", labels.GetLabel("ServiceTechId"));
        }
    }
}
