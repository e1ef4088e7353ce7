/*
 * Shared helper that cell and page view models call to open an inspection line, store quick meter
 * and location readings, find or create a repair item for a piece of equipment in the current
 * order, show a button list as an action sheet, and gather user-defined field values into
 * fixed-position tuples. The three Collect methods share one pattern. They turn a field-name list
 * into an OR'ed LIKE filter, query matching UserDefinedField rows, and copy values from the
 * equipment's UserDefinedValuesFromServer into a scratch list whose slots follow that name list.
 * The scratch list is reset to all nulls after each key is added.
 */
using Common.Database;
using Common.Helpers;
using Common.Models.Generated;
using Forms.ViewModels;
using Pelravel.MobileServices.Abstractions;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Input;
using Telerik.XamarinForms.Input;
using Xamarin.Essentials;

namespace Forms.Helpers
{
    /// <summary>
    /// Holds a re-entry flag for detail navigation and the two ordered field-name lists that the
    /// Collect methods use to place values.
    /// </summary>
    public class ItemOperationHelper
    {
        #region Private Vars

        /// <summary>
        /// Backing field for Instance, left null until the first read.
        /// </summary>
        static ItemOperationHelper _instance = null;
        /// <summary>
        /// True while ExecuteDetailCommandAsync is running, so a second tap during page loading
        /// returns without pushing a second page.
        /// </summary>
        protected bool _isDetailing;
        /// <summary>
        /// The order of these names sets the tuple positions returned by CollectDrariraCustomData.
        /// Each name is written into SQL text as a LIKE pattern, so it must not contain a single
        /// quote.
        /// </summary>
        protected readonly List<string> drariraCustomFields = new List<string> { "SerialNumber", "Product Group", "Length", "Size", "Location" };
        /// <summary>
        /// The order of these names sets the tuple positions returned by both
        /// CollectGALVERACustomData overloads. "Location" is always filled from Equipment.Location
        /// after the user field values are applied.
        /// </summary>
        protected readonly List<string> galveraCustomFields = new List<string> { "ID", "Client Reference ID", "Length", "Width", "Height", "Location" };

        #endregion

        public static ItemOperationHelper Instance
        {
            // The first read creates the object and every later read returns that same object.
            get { return _instance ?? (_instance = new ItemOperationHelper()); }
        }

        /// <summary>
        /// Translates the cell's EntityId into an OrderLine id, builds and initializes an
        /// InspectionLineViewModel, then pushes a page for it. Any exception ends the attempt
        /// without a message, and the finally block clears the flag so a later tap can try again.
        /// </summary>
        public virtual async Task ExecuteDetailCommandAsync(InspectionLineCellViewModel c)
        {
            // Re-entry guard. It works because the flag is set before the first await and cleared
            // only in finally.
            if (_isDetailing)
            {
                return;
            }

            _isDetailing = true;

            try
            {
                var orderLineId = await DM.CDB.TranslateId(nameof(OrderLine), c.EntityId);
                var inspectLineViewModel = new InspectionLineViewModel(orderLineId, c.InspectionId, c.InspectionResultId, true, c.IsChecklist);
                // Initialize is awaited before CreatePage, so the page is built from a view model
                // that has already finished loading.
                await inspectLineViewModel.Initialize();

                var p = ViewFactory.CreatePage(inspectLineViewModel);

                await FormsNavigator.Instance.PushPageAsync(p);
            }
            catch (Exception)
            {

            }
            finally
            {
                _isDetailing = false;
            }
        }

        /// <summary>
        /// Saves a meter reading only when ValueAsString parses as a double under the current
        /// culture. For "12.50" it stores 12.5, clears the input and shows "12.5" as LastReading.
        /// For "abc" nothing is stored, the input stays as typed, and an error alert is shown.
        /// </summary>
        public async Task AddQuickReading(ReadingQuickEntryCellViewModel rqecvm)
        {
            // The reading is created with a negative id, and its Reading starts at 0 until the
            // parsed value replaces it.
            var equipmentMeterReading = DependencyManager.GetModel<EquipmentMeterReading>(x => x.CreateNew<EquipmentMeterReading>(shouldUseNegativeId: true));
            equipmentMeterReading.MeterId = rqecvm.EntityId;
            equipmentMeterReading.OrderId = ViewModelCache.Instance.OrderId;
            equipmentMeterReading.DateMeterRead = DateTime.UtcNow;
            equipmentMeterReading.Reading = 0;

            if (double.TryParse(rqecvm.ValueAsString, out var doubleValue))
            {
                equipmentMeterReading.Reading = doubleValue;
                rqecvm.ValueAsString = string.Empty;
                await DM.CDB.InsertOrUpdateAsync(equipmentMeterReading);
                // LastReading comes from the parsed number and not from the typed text, so it
                // shows the number's own formatting.
                rqecvm.LastReading = doubleValue.ToString();
            }
            else
            {
                await FormsDialoger.Instance.DisplayAlert(Common.Helpers.LLR.Instance.MobileGeneralError, Common.Helpers.LLR.Instance.MobileCannotReadMeterError, Common.Helpers.LLR.Instance.Ok);
            }
        }

        /// <summary>
        /// Stores a location reading only when the Location permission is Granted. Denied shows a
        /// permission alert, and any other status does nothing. An exception from the position
        /// lookup or the save shows the location-not-found alert instead.
        /// </summary>
        public async Task AddQuickLocationReading(ReadingQuickEntryCellViewModel rqecvm)
        {
            try
            {
                var newLocationReading = DependencyManager.GetModel<EquipmentMeterLocationReading>(x => x.CreateNew<EquipmentMeterLocationReading>(shouldUseNegativeId: true));
                newLocationReading.MeterId = rqecvm.EntityId;
                newLocationReading.DateMeterRead = DateTime.UtcNow;
                var cameraAccessState = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Location);
                if (cameraAccessState == PermissionStatus.Granted)
                {
                    Location location;
                    location = await LocationHelper.Instance.GetPosition(GeolocationAccuracy.Best);
                    // If GetPosition returns null, the three coordinates stay null but the reading
                    // is still saved, and the text in LastReading shows empty values.
                    newLocationReading.Altitude = location?.Altitude;
                    newLocationReading.Latitude = location?.Latitude;
                    newLocationReading.Longitude = location?.Longitude;
                    newLocationReading.DateMeterRead = DateTime.UtcNow;
                    rqecvm.ValueAsString = string.Empty;
                    await DM.CDB.InsertOrUpdateAsync(newLocationReading);
                    var stringLocation = $"{LLR.Instance.MobileLatitude}: {location?.Latitude}, {LLR.Instance.MobileLongitude}: {location?.Longitude}";
                    rqecvm.LastReading = stringLocation;
                    // The confirmation alert is shown only after the insert has completed.
                    await FormsDialoger.Instance.DisplayAlert(LLR.Instance.MobileMeterReadingUpdated, "", LLR.Instance.Ok);
                    location = null;
                }
                else if (cameraAccessState == PermissionStatus.Denied)
                {
                    await FormsDialoger.Instance.DisplayPermissionAlert(Permission.Location.ToString(), AppInfo.Name, LLR.Instance);
                }

                newLocationReading = null;
            }
            catch (Exception)
            {
                await FormsDialoger.Instance.DisplayAlert(LLR.Instance.LocationNotFoundHeader, LLR.Instance.LocationNotFoundWarningKey, LLR.Instance.Ok);
            }
        }

        /// <summary>
        /// Returns the existing repair item for this equipment in the current order, or creates and
        /// inserts one. Repeated calls for the same equipment and order therefore return one row
        /// rather than adding duplicates. ViewModelCache.Instance.CurrentOrder must be set before
        /// calling.
        /// </summary>
        public async Task<RepairItem> AddAssociatedRepairItemAsync(Equipment equipment)
        {
            var ri = await DM.CDB.FindAsync<RepairItem>(x => x.EquipmentId == equipment.Id && x.OrderId == ViewModelCache.Instance.CurrentOrder.Id);
            if (ri != null)
            {
                return ri;
            }

            var ri2 = EntityCreator.CreateRepairItem(ViewModelCache.Instance.CurrentOrder.Id, equipment);
            await DM.CDB.InsertAsync(ri2);
            return ri2;
        }

        /// <summary>
        /// Synchronous version of AddAssociatedRepairItemAsync that does its find and insert on the
        /// connection passed in rather than through DM.CDB.
        /// </summary>
        public RepairItem AddAssociatedRepairItem(Equipment equipment, SQLiteConnection conn)
        {
            var ri = conn.Find<RepairItem>(x => x.EquipmentId == equipment.Id && x.OrderId == ViewModelCache.Instance.CurrentOrder.Id);
            if (ri != null)
            {
                return ri;
            }

            var ri2 = EntityCreator.CreateRepairItem(ViewModelCache.Instance.CurrentOrder.Id, equipment);
            conn.Insert(ri2);
            return ri2;
        }

        public ICommand HandleMultiButtonChoices(ICellButtonCollectionViewModel ecbvm)
        {
            // The cancellation token from the command is not passed on to RunMultiButtonChoices.
            ICommand command = new global::ViewModels.AsyncRelayCommand(ct => RunMultiButtonChoices(ecbvm));
            return command;
        }

        /// <summary>
        /// Offers each button's CellButton.Value as an action sheet choice and presses the first
        /// button whose value equals the chosen text. When two buttons share a label, the first one
        /// always wins.
        /// </summary>
        public async Task RunMultiButtonChoices(ICellButtonCollectionViewModel ecbvm)
        {
            var cellButtonStrings = ecbvm.ButtonViewModels.Select(cbvm => cbvm.CellButton.Value).ToArray();

            var choice = await FormsDialoger.Instance.DisplayActionSheet($"{LLR.Instance.ChooseAnAction}:", LLR.Instance.Cancel, null, cellButtonStrings);

            // Cancel and an empty or null result both leave every button unpressed.
            if (!string.IsNullOrEmpty(choice) && choice != LLR.Instance.Cancel)
            {
                await ecbvm.OnButtonPressed(ecbvm.ButtonViewModels.FirstOrDefault(cbvm => cbvm.CellButton.Value == choice));
            }
        }

        /// <summary>
        /// Getting user field value and configured task order line status Id
        /// </summary>
        /// <returns>
        /// OrderLine Id
        /// SerialNumber Custom Field Value
        /// Product Group Custom Field Value
        /// Length Custom Field Value
        /// Size Custom Field Value
        /// Location Custom Field Value
        /// Complete Task Order Line Status Id
        /// Incomplete Task Order Line Status Id
        /// </returns>
        public async Task<Dictionary<int, Tuple<string, string, string, string, string, int, int>>> CollectDrariraCustomData(List<OrderLine> taskOrderLines)
        {
            // Keyed by OrderLine id. Dictionary.Add throws if taskOrderLines contains the same
            // line id twice.
            Dictionary<int, Tuple<string, string, string, string, string, int, int>> userFieldAndValues = new Dictionary<int, Tuple<string, string, string, string, string, int, int>>();
            // Fixed-length slots that follow drariraCustomFields, written by index.
            List<string> userFieldAndValue = new List<string>();
            // One null slot for each name in drariraCustomFields, so IndexOf positions can be
            // written directly.
            foreach (var field in drariraCustomFields)
            {
                userFieldAndValue.Add(null);
            }

            // Produces "(FieldName LIKE 'SerialNumber' OR FieldName LIKE 'Product Group' OR ... OR
            // FieldName LIKE 'Location')". With no wildcards, each LIKE matches the whole name,
            // ignoring ASCII case in SQLite.
            var sqlFieldFilter = new StringBuilder("(");
            foreach (string field in drariraCustomFields)
            {
                sqlFieldFilter.Append("FieldName LIKE '" + field + "'");
                if (field != drariraCustomFields.Last())
                    sqlFieldFilter.Append(" OR ");
            }
            sqlFieldFilter.Append(")");
            // The Task statuses are loaded once and shared by every line in the loop.
            var statuses = await DM.CDB.QueryAsync<OrderLineStatus>($"SELECT * FROM OrderLineStatus WHERE LineType = 'Task'");
            // Picks the first status flagged IsDefault, or else the first one that is not
            // completed. If neither exists, 0 is placed in the tuple.
            var defaultTaskOrderLineStatus = statuses.FirstOrDefault(x => x.IsDefault == true) ?? statuses.FirstOrDefault(x => x.IsCompleted == false);
            var completedStatusCodeNumber = SettingsAbstraction.Instance.OrderLineStatusDefaultCompletedCodeTask;
            Func<OrderLineStatus, bool> filter = null;
            // A blank setting accepts any completed status. Otherwise the CodeNumber must also
            // match: with setting "C2" and completed statuses C1 and C2, the C2 status is chosen.
            // If nothing matches, the tuple gets 0.
            filter = string.IsNullOrWhiteSpace(completedStatusCodeNumber) ? 
                x => x.IsCompleted == true : 
                x => x.IsCompleted == true && x.CodeNumber == completedStatusCodeNumber;
            var completedTaskOrderLinesStatus = statuses.FirstOrDefault(filter);

            foreach (var line in taskOrderLines)
            {
                // A line without a RepairItemId still gets an entry, with all five values null and
                // only the two status ids filled.
                if (line.RepairItemId.HasValue)
                {
                    // Only SerialNumber and EquipmentId are selected, so the other properties of
                    // repairItem keep their default values.
                    var repairItem = await DM.CDB.FindWithQueryAsync<RepairItem>($"SELECT {nameof(RepairItem.SerialNumber)}, {nameof(RepairItem.EquipmentId)} FROM {nameof(RepairItem)} WHERE {nameof(RepairItem.Id)} = {line.RepairItemId}");
                    if (repairItem != null)
                    {
                        userFieldAndValue[drariraCustomFields.IndexOf(nameof(RepairItem.SerialNumber))] = repairItem.SerialNumber;

                        // The same UDF query runs again for each line that has a repair item.
                        var udfs = await DM.CDB.QueryAsync<UserDefinedField>($"SELECT FieldName, BindName, Id FROM UserDefinedField WHERE {sqlFieldFilter.ToString()}");
                        if (udfs == null || udfs.Count == 0)
                        {
                            // This continue, and the one below, skips both adding an entry for
                            // this line and the slot reset at the end of the loop.
                            continue;
                        }

                        if (!repairItem.EquipmentId.HasValue)
                        {
                            continue;
                        }

                        var equip = await DM.CDB.FindAsync<Equipment>(repairItem.EquipmentId.Value);
                        var udfValues = equip.UserDefinedValuesFromServer;

                        foreach (var udf in udfs)
                        {
                            if (udfValues.ContainsKey(udf.BindName))
                            {
                                // The slot is chosen by the UDF's FieldName position. For example,
                                // a field named "Length" writes slot 2.
                                userFieldAndValue[drariraCustomFields.IndexOf(udf.FieldName)] = udfValues[udf.BindName].ToString();
                            }
                        }
                    }
                }

                // The five value slots come first, then the completed status id and the default
                // (incomplete) status id, in the order the summary lists them.
                userFieldAndValues.Add(line.Id,
                                       Tuple.Create(userFieldAndValue.ElementAtOrDefault(0),
                                                    userFieldAndValue.ElementAtOrDefault(1),
                                                    userFieldAndValue.ElementAtOrDefault(2),
                                                    userFieldAndValue.ElementAtOrDefault(3),
                                                    userFieldAndValue.ElementAtOrDefault(4),
                                                    completedTaskOrderLinesStatus?.Id ?? 0,
                                                    defaultTaskOrderLineStatus?.Id ?? 0));
                // Refills the slots with nulls so the next line does not inherit this line's
                // values.
                ClearAndResetCollection(userFieldAndValue, drariraCustomFields.Count);
            }
            return userFieldAndValues;
        }

        /// <summary>
        /// Results are keyed by equipment id, not by repair item. When several repair items share
        /// one piece of equipment, only the first is used and the later ones are skipped by the
        /// ContainsKey check.
        /// </summary>
        public async Task<Dictionary<int, Tuple<string, string, string, string, string, string>>> CollectGALVERACustomData(List<RepairItem> items)
        {
            Dictionary<int, Tuple<string, string, string, string, string, string>> userFieldAndValues = new Dictionary<int, Tuple<string, string, string, string, string, string>>();
            List<string> userFieldAndValue = new List<string>();
            foreach (var field in galveraCustomFields)
            {
                userFieldAndValue.Add(null);
            }

            var sqlFieldFilter = new StringBuilder("(");
            foreach (string field in galveraCustomFields)
            {
                sqlFieldFilter.Append("FieldName LIKE '" + field + "'");
                if (field != galveraCustomFields.Last())
                    sqlFieldFilter.Append(" OR ");
            }
            sqlFieldFilter.Append(")");
            foreach (var item in items)
            {
                // Uses the loaded Equipment navigation property when it is set, and otherwise
                // loads the row by EquipmentId. An item whose equipment cannot be found adds
                // nothing.
                var equipment = item.Equipment;
                if (equipment == null)
                {
                    equipment = await DM.CDB.FindWithQueryAsync<Equipment>($"SELECT * FROM Equipment WHERE Id = {item.EquipmentId}");
                }

                if (equipment != null)
                {
                    // If no UserDefinedField row matches the filter, this item adds no entry, not
                    // even the Location value.
                    var udfs = await DM.CDB.QueryAsync<UserDefinedField>($"SELECT FieldName, BindName, Id FROM UserDefinedField WHERE {sqlFieldFilter.ToString()}");
                    if (udfs != null && udfs.Count != 0)
                    {
                        if (!userFieldAndValues.ContainsKey(equipment.Id))
                        {
                            var udfValues = equipment.UserDefinedValuesFromServer;
                            foreach (var udf in udfs)
                            {
                                if (udfValues.ContainsKey(udf.BindName))
                                {
                                    // The ?. keeps a null stored value as null rather than
                                    // throwing.
                                    userFieldAndValue[galveraCustomFields.IndexOf(udf.FieldName)] = udfValues[udf.BindName]?.ToString();
                                }
                            }

                            userFieldAndValue[galveraCustomFields.IndexOf(nameof(Equipment.Location))] = equipment?.Location;
                            // The tuple has six slots in galveraCustomFields order, ending with
                            // Location.
                            userFieldAndValues.Add(equipment.Id, Tuple.Create(userFieldAndValue.ElementAtOrDefault(0), userFieldAndValue.ElementAtOrDefault(1), userFieldAndValue.ElementAtOrDefault(2), userFieldAndValue.ElementAtOrDefault(3), userFieldAndValue.ElementAtOrDefault(4), userFieldAndValue.ElementAtOrDefault(5)));
                            // The reset happens only inside this branch, which is also the only
                            // place where slots are written, so each equipment id starts from all
                            // nulls.
                            ClearAndResetCollection(userFieldAndValue, galveraCustomFields.Count);
                        }
                    }
                }
            }
            return userFieldAndValues;
        }

        /// <summary>
        /// Same as the RepairItem overload, but takes equipment directly, so there is no lookup
        /// step. Duplicate equipment ids in the list produce one entry, taken from the first
        /// occurrence.
        /// </summary>
        public async Task<Dictionary<int, Tuple<string, string, string, string, string, string>>> CollectGALVERACustomData(List<Equipment> items)
        {
            Dictionary<int, Tuple<string, string, string, string, string, string>> userFieldAndValues = new Dictionary<int, Tuple<string, string, string, string, string, string>>();
            List<string> userFieldAndValue = new List<string>();
            foreach (var field in galveraCustomFields)
            {
                userFieldAndValue.Add(null);
            }

            var sqlFieldFilter = new StringBuilder("(");
            foreach (string field in galveraCustomFields)
            {
                sqlFieldFilter.Append("FieldName LIKE '" + field + "'");
                if (field != galveraCustomFields.Last())
                    sqlFieldFilter.Append(" OR ");
            }
            sqlFieldFilter.Append(")");
            foreach (var equipment in items)
            {
                // The UDF query is repeated for each equipment item even though the filter never
                // changes.
                var udfs = await DM.CDB.QueryAsync<UserDefinedField>($"SELECT FieldName, BindName, Id FROM UserDefinedField WHERE {sqlFieldFilter.ToString()}");
                if (udfs != null && udfs.Count != 0)
                {
                    if (!userFieldAndValues.ContainsKey(equipment.Id))
                    {
                        var udfValues = equipment.UserDefinedValuesFromServer;
                        foreach (var udf in udfs)
                        {
                            if (udfValues.ContainsKey(udf.BindName))
                            {
                                userFieldAndValue[galveraCustomFields.IndexOf(udf.FieldName)] = udfValues[udf.BindName]?.ToString();
                            }
                        }

                        // Location is written after the UDF loop, so it replaces any user-field
                        // value placed in that slot.
                        userFieldAndValue[galveraCustomFields.IndexOf(nameof(Equipment.Location))] = equipment?.Location;
                        userFieldAndValues.Add(equipment.Id, Tuple.Create(userFieldAndValue.ElementAtOrDefault(0), userFieldAndValue.ElementAtOrDefault(1), userFieldAndValue.ElementAtOrDefault(2), userFieldAndValue.ElementAtOrDefault(3), userFieldAndValue.ElementAtOrDefault(4), userFieldAndValue.ElementAtOrDefault(5)));
                        ClearAndResetCollection(userFieldAndValue, galveraCustomFields.Count);
                    }
                }
            }
            return userFieldAndValues;
        }

        /// <summary>
        /// Empties the list and appends length nulls, so every index from IndexOf stays writable.
        /// For example, length 6 gives six null slots.
        /// </summary>
        private void ClearAndResetCollection(IList<string> items, int length)
        {
            items.Clear();
            for (int i = 0; i < length; i++)
            {
                items.Add(null);
            }
        }
    }
}
