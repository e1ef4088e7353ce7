/*
 * Builds a chain that runs a DeletedItemRemovingComponent for EmployeeRegion and then
 * EmployeeRegionRetrieveDataComponent, in that order.
 */
using Common.Models.Generated;
using Common.WebService;

namespace Common.Sync
{
	public class EmployeeRegionSyncChain : SyncChain
	{
		public EmployeeRegionSyncChain(SyncChainIdentifier id = SyncChainIdentifier.EmployeeRegion) : base(id)
		{
			Add(new DeletedItemRemovingComponent(typeof(EmployeeRegion)));
			Add(new EmployeeRegionRetrieveDataComponent());
		}
	}
}
