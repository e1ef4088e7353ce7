/*
 * Shows and changes which order line an ActualTime record points at. The constructor stores the
 * line and order id and builds the display text. The choose command opens an order-line list page
 * and waits for a selection. It then writes the new line id into the ActualTime row and a local
 * change record, refreshes Value and the display text, and pops the page. A _choosing flag stops a
 * second tap from starting another selection while one is pending.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;
using Forms.Helpers;
using Forms.Providers;
using ViewModels;
using ViewModels.Infos;
using Xamarin.Forms;

namespace Forms.ViewModels
{
    public class LaborLineChooseCellViewModel : EntityIntegerCellViewModel
    {
        private OrderLine _line;
        private int _orderId;
        private string _valueString;
        private ICommand _chooseCommand;

        /// <summary>
        /// Set while a selection is in progress, so repeated taps on ChooseCommand return at once
        /// instead of pushing a second list page.
        /// </summary>
        private bool _choosing;

        public LaborLineChooseCellViewModel(OrderLine line, int orderId)
            : base(line.Id, CellProvider.Instance.CreateHandler<int?>(), DependencyManager.GetInfo<PropertyCellInfo<int?>>(x => x.CreateProperty<int?>(null)))
        {
            _line = line;
            _orderId = orderId;

            // The text is built here because the command only rebuilds it after a different line
            // is chosen.
            UpdateValueString();
        }
    
        public string ValueString
        {
            get => _valueString;
            set => SetProperty(ref _valueString, value);
        }

        private void UpdateValueString()
        {
            var resultList = new List<string>();

            // ServiceTech lines are described by their segment, so OrderSegment must be loaded for
            // them; other lines use their own item number and description.
            if (_line.LineType == "ServiceTech")
            {
                var segment = _line.OrderSegment;
                // When IsVista is set and the segment has no LastIntegratedDateTime, the
                // MobileNewSegment text replaces the segment number.
                resultList.Add($"{LLR.Instance.SegmentNumber}: {(!SettingsAbstraction.Instance.IsVista || segment.LastIntegratedDateTime.HasValue ? segment.SegmentNumber : LLR.Instance.MobileNewSegment)}");
                if (!string.IsNullOrWhiteSpace(segment.Description))
                {
                    resultList.Add(segment.Description);
                }

                ValueString = string.Join(" - ", resultList);
            }
            else
            {
                // Blank parts are skipped, so a line with only a description shows just that text
                // with no dangling separator.
                if (!string.IsNullOrWhiteSpace(_line.ItemNumber))
                {
                    resultList.Add(_line.ItemNumber);
                }
                if (!string.IsNullOrWhiteSpace(_line.Description))
                {
                    resultList.Add(_line.Description);
                }

                ValueString = string.Join(" - ", resultList);
            }
        }

        public ICommand ChooseCommand => _chooseCommand ?? (_chooseCommand = new Command(ExecuteChoose));

        /// <summary>
        /// Command takes a synchronous action, so this async void wrapper hands the work to
        /// ExecuteChooseAsync.
        /// </summary>
        private async void ExecuteChoose()
        {
            await ExecuteChooseAsync();
        }

        private async Task ExecuteChooseAsync()
        {
            if (_choosing)
            {
                return;
            }

            _choosing = true;

            try
            {
                var actualTime = await DatabaseHelper.Instance.FindAsync<ActualTime>(EntityId);

                // A missing tech id is passed to the list as 0.
                var serviceTechId = actualTime.ServiceTechId ?? default;

                var list = new OrderLineListViewModel(_orderId, serviceTechId, _line.Id);

                await FormsNavigator.Instance.PushPageAsync(ViewFactory.CreatePage(list), false);

                var selectedKey = await list.CollectData();

                list.Dispose();
                // Picking the current line, or getting 0 back, changes nothing and only closes the
                // list page.
                if (selectedKey == _line.Id || selectedKey == 0)
                {
                    await FormsNavigator.Instance.PopPageAsync(false);
                    return;
                }

                OrderLine orderLine = await DatabaseHelper.Instance.GetByIdAsync<OrderLine>(selectedKey);

                // The segment is loaded here because UpdateValueString reads OrderSegment for
                // ServiceTech lines.
                if (orderLine.LineType == "ServiceTech")
                {
                    orderLine.OrderSegment = await DatabaseHelper.Instance.GetByIdAsync<OrderSegment>(orderLine.OrderSegmentId);
                }

                _line = orderLine;

                await DatabaseHelper.Instance.ExecuteAsync("UPDATE ActualTime SET ActualOrderLineId = ? WHERE Id = ?", _line.Id, EntityId);

                // Records the change with a null old value and the new id as text.
                await DatabaseHelper.Instance.SaveLocalChange(new LocalChange(EntityId, nameof(ActualTime), nameof(ActualTime.ActualOrderLineId), null, _line.Id.ToString()));

                Value = orderLine.Id;
                UpdateValueString();
                
                await FormsNavigator.Instance.PopPageAsync(false);
            }
            catch (Exception)
            {
            }

            // Cleared after the try block, so a selection that threw still allows another tap.
            _choosing = false;
        }
    }
}
