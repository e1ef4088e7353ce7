using Common.Helpers;
using Common.Models;
using Common.Models.Generated;

namespace Common.Sync
{
    /// <summary>
    /// Non-generic base of StaticSyncChain&lt;T&gt;: reference data that is only downloaded, with
    /// the inspection definitions set up by identifier.
    /// </summary>
    public abstract class StaticSyncChain : SyncChain
    {
        protected StaticSyncChain(SyncChainIdentifier id) : base(id)
        {
        }

        /// <summary>
        /// Each inspection identifier downloads its own definition table, changed since its last
        /// sync date.
        /// </summary>
        protected void SetupInspectionRetrieval(SyncChainIdentifier id, LastSyncDateRepo repo)
        {
            var factory = new RetrieveDataFactory(TechPathDictionary.Instance, repo);

            switch (id)
            {
                case SyncChainIdentifier.Inspection:
                    Add(factory.GetComponent<Inspection>());
                    break;
                case SyncChainIdentifier.InspectionPage:
                    Add(factory.GetComponent<InspectionPage>());
                    break;
                case SyncChainIdentifier.InspectionSection:
                    Add(factory.GetComponent<InspectionSection>());
                    break;
                case SyncChainIdentifier.InspectionQuestion:
                    Add(factory.GetComponent<InspectionQuestion>());
                    break;
                case SyncChainIdentifier.InspectionQuestionChoiceList:
                    Add(factory.GetComponent<InspectionQuestionChoiceList>());
                    break;
                case SyncChainIdentifier.InspectionQuestionChoice:
                    Add(factory.GetComponent<InspectionQuestionChoice>());
                    break;
            }
        }
    }
}
