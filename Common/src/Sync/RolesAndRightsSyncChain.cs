namespace Common.Sync
{
    /// <summary>
    /// Holds a single step that downloads roles and rights.
    /// </summary>
    public class RolesAndRightsSyncChain : SyncChain
    {
        public RolesAndRightsSyncChain(SyncChainIdentifier id = SyncChainIdentifier.RolesAndRights)
            : base(id)
        {
            Add(new RolesAndRightsRetrieveDataComponent());
        }
    }
}
