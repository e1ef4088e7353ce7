/*
 * For one piece of equipment on the current order, lists the inspections linked through a cell
 * button. It shows linked inspections with no order line yet, followed by the existing inspection
 * order lines. Selecting an order line opens it. Selecting a bare inspection inserts a new
 * inspection order line and then opens it, creating a repair item the first time. After each load,
 * ManageInspectionMeter compares the answers of completed results with the button's trigger
 * values. On the first match it writes a reading on the fail meter inside a transaction.
 * hasFailed, shared by the meter methods, stops this work once such a reading exists or has been
 * written.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Common;
using Common.Attributes;
using Common.Database;
using Common.Extensions;
using Common.Factory;
using Common.Helpers;
using Common.Models.Generated;
using Common.Sync;
using Forms.Helpers;
using Forms.Providers;
using Forms.Views;
using SQLite;
using ViewModels;
using ViewModels.Infos;
using static Common.Database.DM;

namespace Forms.ViewModels
{
    [ViewType(typeof(EntityListPage))]
    public class LinkedInspectionListViewModel : ListViewModel<ICellViewModel>
    {
        /// <summary>
        /// Becomes true once this order already has a fail meter reading for the equipment, or one
        /// has just been written. Both meter methods return early on it, so a reading is recorded
        /// at most once per instance.
        /// </summary>
        private bool hasFailed;
        private CellButton _cellButton;
        private Equipment equipment;
        private int failMeterTypeId;
        /// <summary>
        /// Created on the first selection of a bare inspection and reused for every later one on
        /// this instance.
        /// </summary>
        private RepairItem _currentRepairItem;
        /// <summary>
        /// Built from the button's conditions and used in every query to limit which inspections
        /// appear.
        /// </summary>
        private IEnumerable<int> inspectionIds;
        private List<OrderLine> inspectionOrderLines;
        /// <summary>
        /// This field and the result, answer and status fields below are filled by LoadData and
        /// read by the meter methods. They stay null while the equipment has no inspection order
        /// lines.
        /// </summary>
        private IEnumerable<Inspection> startedOrCompletedInspections;
        private IEnumerable<Inspection> potentialButNotStartedInspections;
        private IEnumerable<InspectionResult> inspectionResults;
        private IEnumerable<InspectionQuestionResult> inspectionQuestionResults;
        private IEnumerable<OrderLineStatus> orderLineStatuses;

        public LinkedInspectionListViewModel(Equipment linkedEquipment, CellButton cellButton, int failMeterTypeId) : base(DependencyManager.GetInfo<CollectionPageInfo<ICellViewModel>>(x => x.CreateCollectionPage<ICellViewModel>()))
        {
            this.equipment = linkedEquipment;
            this._cellButton = cellButton;
            // Only conditions with a LinkedObjectId contribute an id.
            inspectionIds = cellButton.CellButtonActionCondition.SelectWhere(lr => lr.LinkedObjectId, lr => lr.HasValue).Cast<int>();
            this.failMeterTypeId = failMeterTypeId;
        }

        public override async Task LoadData()
        {
            var cvms = new List<EntityCellViewModel>();

            // Order lines of this equipment on the current order, limited to the linked inspection
            // ids.
            inspectionOrderLines = await CDB.GetInspectionOrderLinesForEquipment(equipment, ViewModelCache.Instance.CurrentOrder.Id, inspectionIds.ToArray());
            if (inspectionOrderLines != null && inspectionOrderLines.Any())
            {
                startedOrCompletedInspections = await DM.CDB.QueryAsync<Inspection>("SELECT * FROM " + nameof(Inspection) + " WHERE " + nameof(Inspection.Id) + " IN (" + string.Join(", ", inspectionOrderLines.WhereSelect(l => l.InspectionId.HasValue, l => l.InspectionId)) + ") AND " + nameof(Inspection.Id) + " IN (" + string.Join(", ", inspectionIds) + ") " + "ORDER BY " + nameof(Inspection.Id));
                // Only completed results are read, so lines whose result is unfinished later get a
                // null InspectionResult.
                inspectionResults = await DM.CDB.QueryAsync<InspectionResult>("SELECT * FROM " + nameof(InspectionResult) + " WHERE " + nameof(InspectionResult.Id) + " IN (" + string.Join(", ", inspectionOrderLines.WhereSelect(x => x.InspectionResultId.HasValue, x => x.InspectionResultId)) + ") AND " + nameof(InspectionResult.InspectionId) + " IN (" + string.Join(", ", inspectionIds) + ") AND " + nameof(InspectionResult.CompletedDateTime) + " IS NOT NULL");
                orderLineStatuses = await DM.CDB.QueryAsync<OrderLineStatus>("SELECT * FROM " + nameof(OrderLineStatus));
            }
            // Without any started inspections, no NOT IN filter is added, so every linked
            // inspection is listed as not started. Example: linked ids 3, 5 and 8, with one order
            // line on 5, list 3 and 8 as new inspections plus the line for 5.
            var inspectionFilterString = startedOrCompletedInspections == null ? string.Empty : "AND " + nameof(Inspection.Id) + " NOT IN (" + string.Join(", ", startedOrCompletedInspections.SelectDistinct(ai => ai.Id)) + ")";
            potentialButNotStartedInspections = await DM.CDB.QueryAsync<Inspection>("SELECT * FROM " + nameof(Inspection) + " WHERE " + nameof(Inspection.Id) + " IN (" + string.Join(", ", inspectionIds) + ") " + inspectionFilterString);
            if (inspectionResults != null && inspectionResults.Any())
            {
                // Every answer of the completed results is read, ordered by question SortOrder.
                inspectionQuestionResults = await DM.CDB.QueryAsync<InspectionQuestionResult>("SELECT iqr.* FROM " + nameof(InspectionQuestionResult) + " AS iqr " + "INNER JOIN " + nameof(InspectionQuestion) + " AS iq ON iq.Id = iqr." + nameof(InspectionQuestionResult.InspectionQuestionId) + " " + "WHERE iqr." + nameof(InspectionQuestionResult.InspectionResultId) + " IN (" + string.Join(", ", inspectionResults.Select(x => x.Id)) + ") " + "ORDER BY iq." + nameof(InspectionQuestion.SortOrder));
            }

            foreach (var ol in inspectionOrderLines.Where(x => x.InspectionResultId.HasValue))
            {
                // Lines whose result was not loaded as completed get null here.
                ol.InspectionResult = inspectionResults.FirstOrDefault(x => x.Id == ol.InspectionResultId);
            }

            foreach (var ol in inspectionOrderLines.Where(x => x.InspectionResultId.HasValue))
            {
                // Statuses are attached only to lines that have a result id; other lines keep
                // whatever status they came with.
                ol.OrderLineStatus = orderLineStatuses.FirstOrDefault(x => x.Id == ol.OrderLineStatusId);
            }

            foreach (var inspection in potentialButNotStartedInspections)
            {
                cvms.Add(await CellProvider.Instance.GetInspectionCellViewModel(inspection));
            }

            // Lines without a completed result sort as DateTime.MaxValue and so come first,
            // followed by the newest completed ones. Ties are broken by newest creation date.
            // Example: an open line, one completed yesterday and one completed today appear in
            // that order.
            foreach (var l in inspectionOrderLines?.OrderByDescending(x => x.InspectionResult?.CompletedDateTime ?? DateTime.MaxValue).ThenByDescending(x => x.CreatedDateTime))
            {
                cvms.Add(await CellProvider.Instance.GetInspectionLineCellViewModel(l));
            }

            Reset(cvms);
            // The meter check runs after every load, once the cells are already in the list.
            await ManageInspectionMeter();
        }

        protected async override Task OnBaseViewModelSelected(ICellViewModel o)
        {
            if (o is InspectionLineCellViewModel inspectionLineCvm)
            {
                //Select the linked Inspection Line
                var inspectionLineViewModel = new InspectionLineViewModel(inspectionLineCvm.EntityId, inspectionLineCvm);
                var inspectionLinePage = ViewFactory.CreatePage(inspectionLineViewModel);
                // With the landing bypass on, the inspection is opened first. The line page is
                // then slotted just below the page now on top, so going back lands on the line
                // page.
                if (SettingsAbstraction.Instance.MobileBypassInspectionLanding)
                {
                    await inspectionLineViewModel.OpenInspectionAsync();
                    FormsNavigator.Instance.InsertPageBefore(inspectionLinePage, FormsNavigator.Instance.NavigationStack[FormsNavigator.Instance.NavigationStack.Count - 1]);
                }
                else
                {
                    await FormsNavigator.Instance.PushAsync(inspectionLinePage, false);
                }
            }
            else if (o is EntityCellViewModel ecvm)
            {
                //Select the linked Inspection and add a new Inspection Line
                var segment = await ViewModelCache.Instance.CurrentOrder.GetFirstOpenOrderSegment();
                //Add and Insert the Repair/order item
                if (_currentRepairItem == null)
                {
                    // Only one repair item is added per instance, however many inspections are
                    // selected.
                    _currentRepairItem = await ItemOperationHelper.Instance.AddAssociatedRepairItemAsync(equipment);
                }

                var inspection = await DM.CDB.FindAsync<Inspection>(x => x.Id == o.EntityId);

                OrderLineStatus defaultStatus = await CDB.GetDefaultOrderLineStatus(nameof(Inspection));

                int? cId = null;
                // In Vista mode, the cost type is the first SMCostType code for the current tech's
                // VistaSMCo. Otherwise the line gets no cost type.
                if (SettingsAbstraction.Instance.IsVista)
                {
                    cId = await DM.CDB.GetFirstCodeId("SMCostType", $"{nameof(SMCostType.VistaSMCo)} = {MobileApp.CurrentApp.CurrentTechVistaSMCo}");
                }

                var ol = EntityCreator.CreateInspectionOrderLine(segment.Id, _currentRepairItem.Id, inspection, defaultStatus?.Id, cId);
                // Coverage is checked before the insert, so the stored line already carries its
                // labor coverage result.
                await EntityCreator.CheckCoverage(ol, Coverage.Labor);
                await DM.CDB.InsertAsync(ol);

                var inspectionLineViewModel = new InspectionLineViewModel(ol.Id, ecvm.EntityId, ol.InspectionResultId, false, false);
                var inspectionLinePage = ViewFactory.CreatePage(inspectionLineViewModel);
                if (SettingsAbstraction.Instance.MobileBypassInspectionLanding)
                {
                    await inspectionLineViewModel.OpenInspectionAsync();
                    FormsNavigator.Instance.InsertPageBefore(inspectionLinePage, FormsNavigator.Instance.NavigationStack[FormsNavigator.Instance.NavigationStack.Count - 1]);
                }
                else
                {
                    await FormsNavigator.Instance.PushAsync(inspectionLinePage);
                }
            }
        }

        /// <summary>
        /// Looks for a reading on this equipment's fail-type meter for the current order. If one
        /// exists it only sets hasFailed. Otherwise, when completed results were loaded, it hands
        /// over to the answer check.
        /// </summary>
        private async Task ManageInspectionMeter()
        {
            if (hasFailed)
            {
                return;
            }

            IEnumerable<EquipmentMeterReading> failMeterReadings = null;
            var failType = await DM.CDB.FindAsync<MeterType>(mt => mt.Id == failMeterTypeId);
            var failTypemeter = await DM.CDB.FindAsync<EquipmentMeter>(x => x.EquipmentId == equipment.Id && x.MeterTypeId == failType.Id);
            if (failTypemeter != null)
            {
                // Readings are limited to the fail meter and the current order, so readings from
                // other orders do not count.
                failMeterReadings = await CDB.QueryAsync<EquipmentMeterReading>($"SELECT * FROM {nameof(EquipmentMeterReading)} " + $"WHERE { nameof(EquipmentMeterReading.MeterId) } = { failTypemeter.Id } " + $"AND { nameof(EquipmentMeterReading.OrderId) } = { ViewModelCache.Instance.OrderId}");
            }

            if (failMeterReadings != null && failMeterReadings.Any())
            {
                hasFailed = true;
                return;
            }

            if (inspectionResults != null && inspectionResults.Any())
            {
                await ManageInspectionResults(failType, failTypemeter);
            }
        }

        /// <summary>
        /// Walks the answers in question SortOrder and stops at the first one matching a trigger
        /// value. For that answer it does all steps in one transaction. It deletes this order's
        /// PASS reading and creates the fail meter if the equipment has none, also adding a repair
        /// item through the connection. Finally it saves a reading of the equipment quantity and
        /// sets hasFailed.
        /// </summary>
        private async Task ManageInspectionResults(MeterType failType, EquipmentMeter failMeter)
        {
            if (hasFailed)
            {
                return;
            }

            foreach (InspectionQuestionResult iqr in inspectionQuestionResults)
            {
                bool statusResult = await CheckQuestionResultStatus(iqr);
                if (statusResult)
                {
                    double? passMeterQuantity = null;
                    var passMeterType = await DM.CDB.FindAsync<MeterType>(mt => mt.CodeNumber == "PASS");
                    // Without a PASS meter type, id 0 is searched, which leaves passMeter null and
                    // skips the PASS step.
                    var passMeterTypeId = passMeterType != null ? passMeterType.Id : 0;
                    var passMeter = await DM.CDB.FindAsync<EquipmentMeter>(x => x.EquipmentId == equipment.Id && x.MeterTypeId == passMeterTypeId);
                    EquipmentMeterReading mr;
                    await DM.CDB.RunInTransactionAsync(conn =>
                    {
                        if (passMeter != null)
                        {
                            var passReading = conn.Find<EquipmentMeterReading>(x => x.MeterId == passMeter.Id && x.OrderId == ViewModelCache.Instance.OrderId);
                            if (passReading != null)
                            {
                                passMeterQuantity = passReading.Reading;

                                // Delete PASS meter reading since it should towards the fail meter, not the pass meter.
                                DM.CDB.DeleteModel<EquipmentMeterReading>(conn, passReading.Id);
                            }
                        }

                        // The new meter replaces the failMeter parameter only within this method.
                        if (failMeter == null)
                        {
                            ItemOperationHelper.Instance.AddAssociatedRepairItem(equipment, conn);
                            failMeter = CreateMeterOfType(failType);
                            conn.Insert(failMeter);
                            mr = AddNewReading(failMeter);
                        }
                        else
                        {
                            mr = AddOrEditExistingReading(conn, failMeter);
                        }

                        conn.Insert(mr);
                        hasFailed = true;
                    });
                    break;
                }
            }
        }

        /// <summary>
        /// Reuses this order's reading on the meter when present, or builds a new one. Either way
        /// the reading is set to the equipment quantity. Nothing is saved here.
        /// </summary>
        private EquipmentMeterReading AddOrEditExistingReading(SQLite.SQLiteConnection conn, EquipmentMeter meter)
        {
            var existingReading = conn.Find<EquipmentMeterReading>(x => x.MeterId == meter.Id && x.OrderId == ViewModelCache.Instance.OrderId);
            if (existingReading == null)
            {
                existingReading = AddNewReading(meter);
            }

            existingReading.Reading = equipment.Quantity;
            return existingReading;
        }

        /// <summary>
        /// Compares one answer with the lowercased trigger values of the button's conditions. For
        /// ComboPicker and PickList questions the stored value is a choice id, so the choice's
        /// Value is compared instead. Example: trigger "Fail" and answer "12", where choice 12 has
        /// Value "FAIL", give "fail" and a match. A null answer never matches, because conditions
        /// without a trigger value are skipped.
        /// </summary>
        private async Task<bool> CheckQuestionResultStatus(InspectionQuestionResult iqr)
        {
            InspectionQuestion inspectionQuestion = null;
            QuestionType questionType = null;
            string qrValue = null;
            var acceptableAnswers = _cellButton.CellButtonActionCondition.WhereSelect(x => x.PostActionTriggerValue != null, x => x.PostActionTriggerValue.ToLowerInvariant());
            inspectionQuestion = await DM.CDB.FindAsync<InspectionQuestion>(iqr.InspectionQuestionId);
            questionType = await DM.CDB.FindAsync<QuestionType>(inspectionQuestion.QuestionTypeId);
            if (questionType?.CodeNumber == nameof(Helpers.Inspections.QuestionTypes.ComboPicker) || questionType?.CodeNumber == nameof(Helpers.Inspections.QuestionTypes.PickList))
            {
                if (iqr.Value != null)
                {
                    InspectionQuestionChoice inspectionQuestionChoice = await DM.CDB.FindAsync<InspectionQuestionChoice>(int.Parse(iqr.Value));
                    qrValue = inspectionQuestionChoice?.Value.ToLowerInvariant();
                }
            }
            else
            {
                qrValue = iqr.Value?.ToLowerInvariant();
            }

            return acceptableAnswers?.Contains(qrValue) ?? false;
        }

        /// <summary>
        /// Builds an unsaved reading of the equipment quantity on the current order, dated in UTC
        /// and named after the meter.
        /// </summary>
        private EquipmentMeterReading AddNewReading(EquipmentMeter meter)
        {
            var reading = DependencyManager.GetModel<EquipmentMeterReading>(x => x.CreateNew<EquipmentMeterReading>());
            reading.Reading = equipment.Quantity;
            reading.MeterId = meter.Id;
            reading.OrderId = ViewModelCache.Instance.CurrentOrder.Id;
            reading.DateMeterRead = DateTime.UtcNow;
            reading.Description = meter.EquipmentMeterName;
            return reading;
        }

        /// <summary>
        /// Builds an unsaved, optional meter from the type's code, name and default unit. It is
        /// added to the equipment's meter collection by copying it to a new list, created first
        /// when missing.
        /// </summary>
        private EquipmentMeter CreateMeterOfType(MeterType type)
        {
            var meter = DependencyManager.GetModel<EquipmentMeter>(x => x.CreateNew<EquipmentMeter>());
            meter.EquipmentId = equipment.Id;
            meter.MeterTypeId = type.Id;
            meter.MeterType = type;
            meter.EquipmentMeterNumber = type.CodeNumber;
            meter.EquipmentMeterName = type.Value;
            meter.UnitOfMeasureId = type.DefaultUnitOfMeasureId;
            meter.Required = false;
            if (equipment.EquipmentMeter == null)
            {
                equipment.EquipmentMeter = new List<EquipmentMeter>();
            }

            var list = equipment.EquipmentMeter.ToList();
            list.Add(meter);
            equipment.EquipmentMeter = list;
            return meter;
        }
    }
}
