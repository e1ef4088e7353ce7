/*
 * Sync step that downloads the widgets for the mobile main page and stores them locally. It builds
 * one request filtered to widget type code Mobile, selecting name, options and sort order, and
 * ordered by sort order. An optional slot-count setting caps the number of results, and the
 * results are inserted or replaced in the local database.
 */
using static Common.Database.DM;
using Common.Helpers;
using Common.Models.Generated;
using Common.WebService;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Common.Sync
{
    public class WidgetRetrieveDataComponent : BaseSyncComponent
    {
        public override async Task Run(CancellationToken ct)
        {
            try
            {
                var request = new RENTADEXRequest(nameof(Widget))
                {
                    Arguments =
                    {
                        new FilterArgument(new List<Filter>
                        {
                            new Filter("WidgetType/CodeNumber",
                                        "eq",
                                        "Mobile")
                        }),
                        new SelectArgument(new []{
                            nameof(Widget.WidgetName),
                            nameof(Widget.Options),
                            nameof(Widget.SortOrder)
                        }),
                        new OrderByArgument
                        {
                            Property = nameof(Widget.SortOrder),
                        }
                    }
                };

                // A missing or non-numeric slot setting leaves the request uncapped. For example,
                // "4" adds a top of 4, so only the first four widgets by sort order come back.
                if(int.TryParse(SettingsAbstraction.Instance.MainPageSlotConfiguration, out var count))
                {
                    request.Arguments.Add(new TopArgument(count));
                }

                var response = await RENTADEXService
                   .Instance
                   .RENTADEXGetAll<Widget>(request)
                   .ConfigureAwait(false);

                // The response may contain several pages, and their results are flattened into one
                // sequence. A null response gives null.
                var widgets = response?.SelectMany(x => x.Data.Results);

                // Nothing is written when no widgets come back, so the existing local widgets
                // stay.
                if (widgets != null && widgets.Any())
                {
                    await CDB.InsertOrReplaceAllAsync(widgets).ConfigureAwait(false);
                }
            }
            catch (Exception e)
            {
                ExceptionHandler.Instance.HandleSyncComponentException(e, _entityType);
            }
        }
    }
}
