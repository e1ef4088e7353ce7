/*
 * Shows the labour entries of one order line as a list of user-defined property cells. The
 * constructor keeps only the order line id and turns search off. LoadData reads the order line,
 * its ActualTime rows and every LaborType through DM.CDB, links each entry to its labour type and
 * attaches the entries to the order line. It then builds the cells under the field visibility
 * settings and replaces the list contents. A private cancel routine deletes the order line and its
 * entries, then leaves the page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Forms.Helpers;
using Common.Attributes;
using Common.Database;
using Common.Extensions;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;
using ViewModels;
using Forms.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Pelravel.MobileServices;

namespace Forms.ViewModels
{
    [ViewType(typeof(EntityListPage))]
    public class ActualTimeViewModel : ListViewModel<ICellViewModel>
    {
        private int _orderLineId;

        /// <summary>
        /// The labour entries of a technician's order line.
        /// </summary>
        public ActualTimeViewModel(int orderLineId)
            : base(DependencyManager.GetInfo<global::ViewModels.Infos.CollectionPageInfo<ICellViewModel>>(x => x.CreateCollectionPage<ICellViewModel>()))
        {
            _orderLineId = orderLineId;
            LocalizationKey = LLR.Instance.ActualTimeHeaderKey;
            SearchEnabled = false;
        }
        
        /// <summary>
        /// The order line row is deleted first. Its entries are then found through ol.Id on the
        /// object already in memory, so the query still matches after the row is gone. The page is
        /// popped only after both deletes.
        /// </summary>
        private async Task _cancelActionAsync(int orderLineId)
        {
            List<ActualTime> actualTimes;
            
            var orderLine = await DM.CDB.GetByIdAsync<OrderLine>(orderLineId);
            var ol = orderLine;
            await DM.CDB.DeleteModelAsync(ol);
            actualTimes = await DM.CDB.Table<ActualTime>().Where(x => x.ActualOrderLineId == ol.Id)
            .ToListAsync();
            await DM.CDB.DeleteModelsAsync(actualTimes);
            
            await FormsNavigator.Instance.PopPageAsync(animated: false);
        }
        public override async Task LoadData()
        {
            // The tracking scope covers every read and the final Reset.
            using (CrossAnalytics.Current.TrackTime("LoadData_ActualTimeViewModel"))
            {
                var orderLine = await DM.CDB.GetByIdAsync<OrderLine>(_orderLineId);
            
            
                var actualTimes = await DM.CDB.Table<ActualTime>().Where(x => x.ActualOrderLineId == _orderLineId)
                .ToListAsync();
                var laborTypes = await DM.CDB.Table<LaborType>().ToListAsync();
                foreach (var actualTime in actualTimes)
                {
                    // The match is by LaborTypeId. An entry whose id has no matching labour type
                    // gets null.
                    actualTime.LaborType = laborTypes.FirstOrDefault(x => x.Id == actualTime.LaborTypeId);
                }
            
                orderLine.OrderLineActualTime = actualTimes;
                var visibilitySettings = await orderLine.GetFieldVisibilitySettingsForModel(LLR.Instance.LaborEntry);
                // Adds the settings of a blank ActualTime. The filter below keeps only EntityType
                // "OrderLine", so these count only where they carry that type.
                visibilitySettings.AddRange(await new ActualTime { }.GetFieldVisibilitySettingsForModel(""));
                var tmpList = new List<IPropertyCellViewModel>();
            
                tmpList.AddRange(await orderLine.UserDefinedCellViewModels(
                    subType: orderLine.LineType,
                    locked: !(PermissionManager.Instance.HasRight<ActualTime>(RightAction.Add, RightState.Any) && await orderLine.IsLocked()),
                    visibilitySettings: visibilitySettings
                        .Where(x => x.EntityType == nameof(OrderLine))
                        .ToList()
                ));
                // Replaces the whole list in one step with the newly built cells.
                Reset(tmpList);
            }
        }
    }
}
