/*
 * Builds a cell-button sync chain from three retrieve components, added as cell buttons, then
 * action conditions, then action type data.
 */
namespace Common.Sync
{
	public class CellButtonSyncChain : SyncChain
	{
		public CellButtonSyncChain(SyncChainIdentifier id = SyncChainIdentifier.CellButton) : base(id)
		{
			Add(new CellButtonRetrieveDataComponent());
			Add(new CellButtonActionConditionRetrieveDataComponent());
			Add(new CellButtonActionTypeDataRetrieveDataComponent());
		}
	}
}
