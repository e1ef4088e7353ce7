/*
 * Sends local InspectionResult changes through the base update sender. Before the change
 * collection is processed, it records an inspection line association for each change to
 * CompletedDateTime that has a positive linked entity id. The hook does nothing while the
 * completed-inspection integration message config is null.
 */
using static Common.Database.DM;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace Common.Sync
{
    public class InspectionResultMasterUpdateSendingComponent : UpdateSendingComponent
    {
        public InspectionResultMasterUpdateSendingComponent() : base(typeof(InspectionResult))
        {
        }

        protected override Task PreChangeModelCollectionAction(List<LocalChange> changes)
        {
            if (SettingsAbstraction.Instance.MobileCompletedInspectionIntegrationMessageConfig == null)
            {
                return Task.CompletedTask;
            }

            if (changes != null && changes.Any())
            {
                // Starts one association call per matching change and runs them all at once. A
                // null or empty list, or one with no matches, gives a task that is already
                // complete.
                return Task.WhenAll(changes
                .Where(change => change.EntityField == nameof(InspectionResult.CompletedDateTime)
                        && change.LinkedEntityId > 0)
                .Select(change => CDB.AddInspectionLineAssociation(change.EntityId, change.LinkedEntityId)));
            }
            return Task.CompletedTask;
        }
    }
}
