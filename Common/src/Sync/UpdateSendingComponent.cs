/*
 * Sync step that uploads local changes for one entity type, named either by a Type or by a string.
 * Run gathers changed models with the filter, passes them to the inherited UploadChanges, and
 * sends any exception to the sync exception handler.
 */
using Common.Extensions;
using Common.Models;
using Common.Models.Generated;
using System;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;

namespace Common.Sync
{
    public class UpdateSendingComponent : BaseSyncComponent
    {
        /// <summary>
        /// Uses the type's short Name: for example, typeof(TaxCode) gives "TaxCode".
        /// </summary>
        public UpdateSendingComponent(Type t, Expression<Func<LocalChange, bool>> alternateFilter = null)
            : this(t.Name, alternateFilter) { }

        public UpdateSendingComponent(string entityType,
			                           Expression<Func<LocalChange, bool>> alternateFilter = null)
            : base(false)
        {
            _entityType = entityType;

            // Without an alternate filter, _filter keeps the value set by the base class.
            if(alternateFilter != null)
            {
                _filter = alternateFilter;
            }
        }

        public override async Task Run(CancellationToken ct)
        {
            try
            {
				var bundles = await GetChangedModels(_filter).ConfigureAwait(false);
				await UploadChanges(bundles).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                ExceptionHandler.Instance.HandleSyncComponentException(e, _entityType);
            }
        }
    }
}
