using System.Threading.Tasks;
using Task = System.Threading.Tasks.Task;
using Common.Helpers;
using Common.Models.Generated;
using Microsoft.Extensions.Caching.Memory;
using Pelravel.MobileServices;
using Xunit;

namespace ServicePro.Tests.Common
{
    [Collection(nameof(CompanyDatabase))]
    public class LocalizedLabelRepositoryTests
    {
        [Fact]
        public async Task ATranslationInTheDatabaseWinsElseTheDefaultTextElseTheKeyInWords()
        {
            var db = await CompanyDatabase.Open("labels");
            await db.InsertAsync(new LocalizedLanguage { Id = 1, Name = "MobileMyLabor", Culture = CrossGlobalization.Current.SystemLanguage.ToLower(), Value = "Mes heures" });
            var labels = new LocalizedLabelRepository(() => new MemoryCache(new MemoryCacheOptions()));

            Assert.Equal("Mes heures", labels.MobileMyLabor);
            Assert.Equal("Add", labels.MobileAdd);
            Assert.Equal("Service Tech", labels.GetLabel("ServiceTechId"));
        }
    }
}
