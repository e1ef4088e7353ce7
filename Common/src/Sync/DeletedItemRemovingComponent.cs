/*
 * Has the service process deleted records for one entity type. Order segments and order lines use
 * dedicated calls, and other types use a generic call keyed by name.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Common.Helpers;
using Common.Models.Generated;
using Common.WebService;

namespace Common.Sync
{
    public class DeletedItemRemovingComponent : BaseSyncComponent
    {
        public DeletedItemRemovingComponent(Type t) : this(t.Name)
        {
        }

        public DeletedItemRemovingComponent(string entityType) : base(false)
        {
            _entityType = entityType;
        }

        public override Task Run(CancellationToken ct)
        {
            // The service task is returned rather than awaited, so this catch sees only exceptions
            // thrown before a task exists, and faults of the returned task reach the caller.
            try
            {
                if (_entityType == nameof(OrderSegment))
                {
                    return RENTADEXService.Instance.SetDeletedOrderSegments();
                }
                if (_entityType == nameof(OrderLine))
                {
                    return RENTADEXService.Instance.SetDeletedOrderLines();
                }

                return RENTADEXService.Instance.SetDeletedItems(_entityType);

            }
            catch (Exception e)
            {
                ExceptionHandler.Instance.HandleSyncComponentException(e, _entityType);
            }

            return Task.CompletedTask;
        }
    }
}
