using System.Threading.Tasks;
using Common.Helpers;

namespace Common.Sync
{
    /// <summary>
    /// Runs the chains a screen asks for, through the sync the app setting chooses.
    /// </summary>
    public class SyncChainExecutor
    {
        public Task UserRequestedSync(params SyncChainIdentifier[] ids)
        {
            if (DependencyManager.GetService<IAppSettings>().UseNewSync)
                return SyncDataController.Instance.RunChainsById(ids);

            return MainSync.Instance.RunChainsById(ids);
        }
    }
}
