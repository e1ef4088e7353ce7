/*
 * Drives one equipment cell in a bulk inspection list. It shows up to three text lines built from
 * configured properties or user-defined values, and a set of cell buttons whose colors show
 * whether meter readings exist. A button press goes through OnButtonPressed, which picks a path by
 * the button's action type: record or undo a quantity reading for a meter type, open an
 * inspection, clone the equipment, or open a linked inspection list. Recording and undoing run
 * inside database transactions. These also change the equipment's Quantity and its pending
 * LocalChange, and add or remove the associated repair item. All paths share CurrentEquipment, the
 * materialized ButtonViewModels list and the current order id from ViewModelCache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Common.Database;
using Common.Extensions;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;
using Forms.Helpers;
using Forms.Views;
using Pelravel.CustomForms.Dialogs;
using Pelravel.Localization;
using Pelravel.Localization.Interfaces;
using Pelravel.MobileServices.Abstractions;
using SQLite;
using Xamarin.Forms;
using ViewModels;
using ViewModels.Infos;
using Equipment = Common.Models.Generated.Equipment;

namespace Forms.ViewModels
{
    /// <summary>
    /// Cell view model for one equipment row; CurrentEquipment is the source for the display text,
    /// the meters that get readings and the repair item that is looked up or deleted.
    /// </summary>
    public class ServiceableItemCellViewModel : EntityCellViewModel, ICellButtonCollectionViewModel
    {
        public Equipment CurrentEquipment { get; set; }
        public IEnumerable<CellButtonViewModel> ButtonViewModels { get; set; }
        public CellButton ActivePrimaryCellButton { get; set; }

        /// <summary>
        /// Recomputed on every read, so the constructor's three uses each rebuild the array from
        /// the current settings and CurrentEquipment.
        /// </summary>
        public string[] ServiceableItemDisplayProperties => SetPropertiesToDisplay();

        private double _batchQuantity;
        /// <summary>
        /// Setting this goes through the base SetProperty, so bound views can be told of changes.
        /// </summary>
        public double BatchQuantity
        {
            get => _batchQuantity;
            set => SetProperty(ref _batchQuantity, value);
        }

        public string EquipmentQuantityLabel { get; set; }

        /// <summary>
        /// The order matters: CurrentEquipment must be set before the display properties are read,
        /// and ButtonViewModels must exist before SetActiveCellButtons colors entries in it; null
        /// display lines become empty strings.
        /// </summary>
        public ServiceableItemCellViewModel(Equipment equipment, IEnumerable<CellButton> cellButtons, CellButton activePrimaryCellButton,
                                            double quantity, IAppSettings appSettings)
            : base(DependencyManager.GetInfo<CellInfo>(x => x.CreateCell()), equipment.Id, appSettings)
        {
            CurrentEquipment = equipment;
            BatchQuantity = quantity;
            EquipmentQuantityLabel = LLR.Instance.QuantityAbbreviation;
            SetTitle(ServiceableItemDisplayProperties[0] ?? "");
            Subtitle = ServiceableItemDisplayProperties[1] ?? "";
            LineThree = ServiceableItemDisplayProperties[2] ?? "";

            // ToList is needed: without it, each enumeration of the Select would create fresh
            // CellButtonViewModel objects and the colors and IsActive flags set later would be
            // lost; buttons are ordered from highest SortOrder to lowest.
            ButtonViewModels = cellButtons.Select(cb => new CellButtonViewModel(cb)).OrderByDescending(cbvm => cbvm.CellButton.SortOrder).ToList();
            SetActiveCellButtons(cellButtons, activePrimaryCellButton);
        }

        /// <summary>
        /// Marks the view model whose CodeNumber equals the active primary button's as active,
        /// using its ActiveColor or the white resource as a hex string; then colors each
        /// non-primary button whose linked meter type already has readings on this equipment.
        /// </summary>
        private void SetActiveCellButtons(IEnumerable<CellButton> cellButtons, CellButton activePrimaryCellButton)
        {
            ActivePrimaryCellButton = activePrimaryCellButton;
            // With a null activePrimaryCellButton the comparison is against null, so only a button
            // with a null CodeNumber would match.
            CellButtonViewModel activeSecondaryButton = ButtonViewModels.FirstOrDefault(bvm => bvm.CellButton.CodeNumber == activePrimaryCellButton?.CodeNumber);
            if (activeSecondaryButton != null)
            {
                activeSecondaryButton.ButtonColor = activeSecondaryButton.CellButton.ActiveColor ?? ((Color)MobileApp.CurrentApp.Resources["ServiceProWhite"]).ToHex();
                activeSecondaryButton.IsActive = true;
            }

            // IsPrimary.Value requires IsPrimary to be set on every button passed in.
            foreach (CellButton button in cellButtons.Where(cb => !cb.IsPrimary.Value))
            {
                // Readings on any order count here, unlike GetExistingReading, which limits itself
                // to the current order.
                if (CurrentEquipment.EquipmentMeter.Any(m => m.MeterTypeId == button.LinkedObjectId && m.EquipmentMeterReading.Any()))
                {
                    // A matching view model exists for each button because ButtonViewModels was
                    // built from the same cellButtons.
                    ButtonViewModels.FirstOrDefault(bvm => bvm.CellButton.Id == button.Id).ButtonColor = button.ActiveColor;
                }
            }
        }

        /// <summary>
        /// Returns three lines. When the configured property count is 0 or above 6, line one is the
        /// description, line two the equipment type description and line three stays null.
        /// Otherwise each configured property is resolved and the values are joined in pairs, so
        /// six values fill all three lines.
        /// </summary>
        private string[] SetPropertiesToDisplay()
        {


            var displayProperties = new string[3];

            List<string> displayPropertyList = new List<string>();

            int maxDisplayItems = SettingsAbstraction.Instance.ServiceableItemDisplayProperties.Count;
            // The cap of 6 matches the three-element array, with two values per line.
            if (maxDisplayItems <= 0 || maxDisplayItems > 6)
            {
                displayProperties[0] = CurrentEquipment.Description;
                displayProperties[1] = CurrentEquipment.EquipmentType?.Description;
                return displayProperties;
            }

            for (int i = 0; i < maxDisplayItems; i++)
            {
                // An empty property value falls back to a user-defined value of the same name;
                // ReturnUDFValue never returns null, so every list entry is a string, possibly
                // empty.
                string tmpValue = DisplayStringHelper.Instance.GetEquipmentPropertyValue(CurrentEquipment, SettingsAbstraction.Instance.ServiceableItemDisplayProperties[i]);
                if (string.IsNullOrEmpty(tmpValue))
                {
                    tmpValue = ReturnUDFValue(SettingsAbstraction.Instance.ServiceableItemDisplayProperties[i]);
                }

                displayPropertyList.Add(tmpValue);
            }

            var j = 0;

            //Subtitle and LineThree will be count of 1, will be outside of bounds if ElementAt is used
            for (int i = 0; i < displayPropertyList.Count; i += 2)
            {
                // Pairs are joined with a space, so with values A, B and C the lines become "A B",
                // "C " and null; an empty value still leaves its separating space.
                displayProperties[j] = displayPropertyList.ElementAt(i) + " ";
                // ElementAtOrDefault gives null only past the end of the list, which happens for
                // the last item of an odd count.
                if (displayPropertyList != null && displayPropertyList.ElementAtOrDefault(i + 1) != null)
                {
                    displayProperties[j] += displayPropertyList.ElementAt(i + 1);
                }
                j++;
            }
            return displayProperties;
        }

        /// <summary>
        /// Returns the server user-defined value whose key equals the trimmed name, as a string, or
        /// an empty string when no such key exists or its value is null.
        /// </summary>
        private string ReturnUDFValue(string udfName)
        {
            string udfValue = string.Empty;
            // This checks the count of configured display properties, not of user-defined values,
            // so with no display properties configured the result is empty even when the key
            // exists.
            if (SettingsAbstraction.Instance.ServiceableItemDisplayProperties.Count <= 0)
            {
                return udfValue;
            }

            // Keys are compared against the trimmed name with exact case.
            var udfObject = CurrentEquipment.UserDefinedValuesFromServer.FirstOrDefault(X => X.Key == udfName.Trim()).Value?.ToString();
            if (udfObject != null)
            {
                udfValue += udfObject;
            }

            return udfValue;
        }

        /// <summary>
        /// Queues two pending changes, UDF_Length and UDF_Size, against the clone's Id. Their
        /// values are read from CurrentEquipment through ReturnUDFValue, and OldValue is null
        /// because the clone has no earlier value; it runs before the clone row is inserted and
        /// uses whatever Id the new model already has.
        /// </summary>
        private async Task CreateLocalChangesForClonedItems(Equipment duplicatedEquipment)
        {
            var localChangeLength = new LocalChange
            {
                EntityId = duplicatedEquipment.Id,
                EntityType = typeof(Equipment).ToString(),
                EntityField = "UDF_Length",
                ValueType = EntityHelpers.GetValueType(typeof(Equipment).ToString(), "UDF_Length"),
                OldValue = null,

                NewValue = ReturnUDFValue("UDF_Length")
            };
            await DatabaseHelper.Instance.SaveLocalChange(localChangeLength);
            var localChangeSize = new LocalChange
            {
                EntityId = duplicatedEquipment.Id,
                EntityType = typeof(Equipment).ToString(),
                EntityField = "UDF_Size",
                ValueType = EntityHelpers.GetValueType(typeof(Equipment).ToString(), "UDF_Size"),
                OldValue = null,
                NewValue = ReturnUDFValue("UDF_Size")
            };
            await DatabaseHelper.Instance.SaveLocalChange(localChangeSize);
        }

        /// <summary>
        /// The command ignores its cancellation token; each call wraps the given button in a new
        /// command.
        /// </summary>
        public ICommand GetButtonPressedCommand(CellButtonViewModel cb)
        {
            return new AsyncRelayCommand(ct => OnButtonPressed(cb));
        }

        /// <summary>
        /// Entry point for every button press. Pressing a primary button while a different primary
        /// button is active is refused with an undo-required alert, so only one primary status is
        /// active at a time. Pressing the already active primary button passes on and reaches the
        /// undo path.
        /// </summary>
        public virtual async Task OnButtonPressed(CellButtonViewModel cbvm)
        {
            if (cbvm.CellButton.IsPrimary.Value && ButtonViewModels.Where(x => x.CellButton.IsPrimary == true).Any(x => x.IsActive && x.CellButton.CodeNumber != cbvm.CellButton.CodeNumber))
            {
                await FormsDialoger.Instance.DisplayAlert(LLR.Instance.UndoRequiredTitle, LLR.Instance.UndoRequiredBody, LLR.Instance.Cancel);
                return;
            }

            switch (cbvm.CellButton.CellButtonActionType?.CodeNumber)
            {
                // A button without an action type records or undoes a reading for its linked meter
                // type; a missing link becomes 0, and if no meter type has that Id,
                // ManageMeterAndReadingForType throws InvalidOperationException.
                case null:
                case "":
                {
                    //Manage meter and data capture
                    await ManageMeterAndReadingForType(cbvm, cbvm.CellButton.LinkedObjectId ?? 0);
                    break;
                }
                case "DETAIL":
                {
                    // Only a FAIL button acts here. It records its reading with the PASS button's
                    // meter type as the secondary, so a batch can be split between fail and pass.
                    // The detail opens only if that returned true, which excludes undo and
                    // cancelled splits.
                    if (cbvm.CellButton.CodeNumber == "FAIL")
                    {
                        CellButtonViewModel passCellButton = ButtonViewModels.FirstOrDefault(bvm => bvm.CellButton.CodeNumber == "PASS");
                        // Short-circuit: with no PASS button, or one without a linked meter type,
                        // no reading is recorded and nothing opens.
                        bool completedPassInspectionSuccessfully = passCellButton != null && passCellButton.CellButton.LinkedObjectId.HasValue &&
                                                                   await ManageMeterAndReadingForType(cbvm, cbvm.CellButton.LinkedObjectId.Value, passCellButton.CellButton.LinkedObjectId);

                        if (completedPassInspectionSuccessfully)
                        {
                            await OpenInspectionDetail(cbvm.CellButton);
                        }
                    }

                    break;
                }
                case "CLONE":
                {
                    // Cloning needs the Edit right on BULK_INSPECT for any of the new, in-progress
                    // or completed states.
                    if (PermissionManager.Instance.HasRight(RightAction.Edit, null, "BULK_INSPECT", (RightState.New | RightState.InProgress | RightState.Completed)))
                    {
                        await HandleCloneItem();
                    }
                    else
                    {
                        await FormsDialoger.Instance.DisplayAlert(LLR.Instance.PermissionDeniedTitle, LLR.Instance.PermissionDeniedBody, LLR.Instance.Cancel);
                    }
                    break;
                }

                case "MULTI_LISTING":
                {
                    //Manage meter and data capture even if multiple inspections Needs to happen before Multi Inspection
                    if (await ManageMeterAndReadingForType(cbvm, cbvm.CellButton.LinkedObjectId ?? 0))
                    {
                        await HandleMultiInspectionSelection(cbvm.CellButton);
                    }

                    break;
                }
            }
        }

        /// <summary>
        /// Picks the inspection for this equipment. The first condition whose ConditionValue parses
        /// to CurrentEquipment.EquipmentTypeId wins, then the first condition with an empty value,
        /// else 0. For example, conditions ("5"→10, ""→20) give 10 for type 5 and 20 for type 7.
        /// int.Parse throws on a non-numeric value.
        /// </summary>
        private int GetInspectionIdFromCellButtonCondition(CellButton cellButton)
        {
            return cellButton.CellButtonActionCondition?.FirstOrDefault(lrl => !string.IsNullOrEmpty(lrl.ConditionValue) && int.Parse(lrl.ConditionValue) == CurrentEquipment.EquipmentTypeId)?.LinkedObjectId ??
                   cellButton.CellButtonActionCondition?.FirstOrDefault(lrl => string.IsNullOrEmpty(lrl.ConditionValue))?.LinkedObjectId ?? 0;
        }

        /// <summary>
        /// Opens the inspection chosen by the button's conditions, reusing this equipment's
        /// inspection order line on the current order if there is one. Otherwise it creates the
        /// line with its repair item, segment and default status; a result of 0 means no condition
        /// matched, and nothing happens.
        /// </summary>
        private async Task OpenInspectionDetail(CellButton cb)
        {
            var inspectionid = GetInspectionIdFromCellButtonCondition(cb);
            if (inspectionid == 0)
            {
                return;
            }

            var existingOrderline = (await DM.CDB.GetInspectionOrderLinesForEquipment(CurrentEquipment,
                                     ViewModelCache.Instance.OrderId, new[] { inspectionid })).FirstOrDefault();
            if (existingOrderline != null)
            {
                var inspectionViewModel = new InspectionLineViewModel(existingOrderline.Id, inspectionid, existingOrderline.InspectionResultId);
                await PushInspectionPage(inspectionViewModel, ViewFactory.CreatePage(inspectionViewModel));
            }
            else
            {
                // The new order line goes on the first open segment of the current order and on
                // the equipment's associated repair item, which is fetched or added before the
                // line is built.
                var segment = await ViewModelCache.Instance.CurrentOrder.GetFirstOpenOrderSegment();
                var repairItem = await ItemOperationHelper.Instance.AddAssociatedRepairItemAsync(CurrentEquipment);
                var inspection = await DM.CDB.FindAsync<Inspection>(x => x.Id == inspectionid);
                var defaultStatus = await DM.CDB.GetDefaultOrderLineStatus("Inspection");

                // On Vista only, the first SMCostType code id for the technician's VistaSMCo is
                // looked up; otherwise null is passed on.
                int? vistaSMCo = SettingsAbstraction.Instance.IsVista ? await DM.CDB.GetFirstCodeId("SMCostType",
                              $"VistaSMCo = {MobileApp.CurrentApp.CurrentTechVistaSMCo}") : null;

                OrderLine orderLine = EntityCreator.CreateInspectionOrderLine(segment.Id, repairItem.Id, inspection, defaultStatus?.Id, vistaSMCo, true);
                // Labor coverage is applied to the order line before it is inserted, so the stored
                // row already carries it.
                await EntityCreator.CheckCoverage(orderLine, Coverage.Labor);

                await DM.CDB.InsertAsync(orderLine);

                var inspectionViewModel = new InspectionLineViewModel(orderLine.Id, inspectionid, orderLine.InspectionResultId);
                await PushInspectionPage(inspectionViewModel, ViewFactory.CreatePage(inspectionViewModel));
            }
        }

        /// <summary>
        /// With the landing bypass on, the inspection is opened directly. The landing page is then
        /// inserted just below whatever page is on top of the navigation stack once
        /// OpenInspectionAsync finishes, so going back from there reaches it. Otherwise the landing
        /// page is pushed without animation.
        /// </summary>
        private async Task PushInspectionPage(InspectionLineViewModel inspectionViewModel, Page inspectionPage)
        {
            if (SettingsAbstraction.Instance.MobileBypassInspectionLanding)
            {
                await inspectionViewModel.OpenInspectionAsync();
                FormsNavigator.Instance.InsertPageBefore(inspectionPage, FormsNavigator.Instance.NavigationStack[FormsNavigator.Instance.NavigationStack.Count - 1]);
            }
            else
            {
                await FormsNavigator.Instance.PushAsync(inspectionPage, false);
            }
        }

        /// <summary>
        /// The linked list is opened for the pressed button but with the FAIL button's meter type,
        /// whatever button was pressed. A FAIL button is required; a FAIL button without a linked
        /// meter type raises InvalidOperationException.
        /// </summary>
        private Task HandleMultiInspectionSelection(CellButton cellbutton)
        {
            CellButtonViewModel cellButton = ButtonViewModels.FirstOrDefault(bvm => bvm.CellButton.CodeNumber == "FAIL");

            if (!cellButton.CellButton.LinkedObjectId.HasValue)
            {
                throw new InvalidOperationException(@"CellButton does not have a correctly linked object ID.");
            }

            Page MultiPage = ViewFactory.CreatePage(new LinkedInspectionListViewModel(CurrentEquipment, cellbutton, cellButton.CellButton.LinkedObjectId.Value));
            return FormsNavigator.Instance.PushAsync(MultiPage);
        }

        /// <summary>
        /// Asks for confirmation, then creates a new equipment record with quantity 1 that copies
        /// the listed fields, the Vista-only fields when on Vista, and the user-defined values.
        /// Meters and readings are not carried over.
        /// </summary>
        private async Task HandleCloneItem()
        {
            string decision = await FormsDialoger.Instance.DisplayActionSheet(string.Format(LLR.Instance.CloneItem, LLR.Instance.Equipment), null, null, LLR.Instance.Yes, LLR.Instance.No);

            // Any answer but Yes, including dismissing the sheet, leaves everything unchanged.
            if (decision != LLR.Instance.Yes)
            {
                return;
            }
            var duplicatedEquipment = DependencyManager.GetModel<Equipment>(x => x.CreateNew<Equipment>());
            duplicatedEquipment.Quantity = 1;

            duplicatedEquipment.EquipmentTypeId = CurrentEquipment.EquipmentTypeId;
            duplicatedEquipment.EquipmentType = CurrentEquipment.EquipmentType;
            duplicatedEquipment.Description = CurrentEquipment.Description;
            duplicatedEquipment.Components = CurrentEquipment.Components;
            duplicatedEquipment.InventoryId = CurrentEquipment.InventoryId;
            duplicatedEquipment.InventoryNumber = CurrentEquipment.InventoryNumber;
            duplicatedEquipment.SiteId = CurrentEquipment.SiteId;
            duplicatedEquipment.IsActive = CurrentEquipment.IsActive;
            duplicatedEquipment.EquipmentStatusId = CurrentEquipment.EquipmentStatusId;
            duplicatedEquipment.DeactivatedDateTime = CurrentEquipment.DeactivatedDateTime;
            duplicatedEquipment.ManufacturerSerialNumber = CurrentEquipment.ManufacturerSerialNumber;
            duplicatedEquipment.ParentEquipmentId = CurrentEquipment.ParentEquipmentId;
            duplicatedEquipment.ExtendedWarranty = CurrentEquipment.ExtendedWarranty;
            duplicatedEquipment.ExtendedPartsPeriod = CurrentEquipment.ExtendedPartsPeriod;
            duplicatedEquipment.ExtendedLaborPeriod = CurrentEquipment.ExtendedLaborPeriod;
            duplicatedEquipment.IsCritical = CurrentEquipment.IsCritical;
            duplicatedEquipment.WarrantyId = CurrentEquipment.WarrantyId;
            duplicatedEquipment.WarrantyPartsCovered = CurrentEquipment.WarrantyPartsCovered;
            duplicatedEquipment.WarrantyLaborCovered = CurrentEquipment.WarrantyLaborCovered;
            if (SettingsAbstraction.Instance.IsVista)
            {
                duplicatedEquipment.VistaSMCo = CurrentEquipment.VistaSMCo;
                duplicatedEquipment.EquipmentClassId = CurrentEquipment.EquipmentClassId;
                duplicatedEquipment.EquipmentClass = CurrentEquipment.EquipmentClass;
            }
            // The collection is assigned, so the clone refers to whatever object the source holds
            // here.
            duplicatedEquipment.UserDefinedValuesFromServer = CurrentEquipment.UserDefinedValuesFromServer;

            // The pending UDF changes are saved before the clone row itself is inserted.
            await CreateLocalChangesForClonedItems(duplicatedEquipment);
            await DM.CDB.InsertAsync(duplicatedEquipment);

            // The clone is saved whether or not this right is held; the right only decides whether
            // its edit page opens.
            if (PermissionManager.Instance.HasRight<Equipment>(RightAction.Add, (RightState.New | RightState.InProgress | RightState.Completed)))
            {
                var vm = new EquipmentViewModel(duplicatedEquipment.Id);
                await FormsNavigator.Instance.PushAsync(ViewFactory.CreatePage(vm));
            }
        }

        /// <summary>
        /// Records or undoes the current order's reading for a meter type, with an optional second
        /// type that can take part of the batch. It returns true only when new readings were
        /// stored. Undo, refusal, cancellation and zero quantity all return false, which callers
        /// use to skip follow-up pages.
        /// </summary>
        private async Task<bool> ManageMeterAndReadingForType(CellButtonViewModel cbvm, int primaryMeterTypeId, int? secondaryMeterTypeId = default)
        {
            // A missing meter type throws; the meter and the current-order reading may both be
            // null when nothing was recorded yet.
            MeterType primaryMeterType = await GetMeterTypeObject(primaryMeterTypeId) ?? throw new InvalidOperationException();
            EquipmentMeter primaryMeter = await GetMeter(primaryMeterType);
            EquipmentMeterReading primaryReading = await GetExistingReading(primaryMeter);
            MeterType secondaryMeterType = null;
            EquipmentMeter secondaryMeter = null;
            EquipmentMeterReading secondaryReading = null;
            if (secondaryMeterTypeId != null)
            {
                secondaryMeterType = await GetMeterTypeObject((int) secondaryMeterTypeId) ?? throw new InvalidOperationException();
                secondaryMeter = await GetMeter(secondaryMeterType);
                secondaryReading = await GetExistingReading(secondaryMeter);
            }

            // The equipment Quantity is the batch size; a null or zero batch records nothing.
            double qtyPrimary = CurrentEquipment.Quantity ?? 0.0;
            double qtySecondary = 0.0;

            if (qtyPrimary == 0)
            {
                return false;
            }

            // The split dialog appears only when nothing is recorded yet, a second type exists and
            // the batch is larger than 1. Otherwise the whole batch goes to the primary meter.
            if (primaryReading == null && secondaryMeterTypeId != null && qtyPrimary > 1)
            {
                var multiInputDialog = new PelravelMultiInputDialog(string.Format(LLR.Instance.BulkInspectQuantityStatusTitle, primaryMeterType.Value.ToLowerInvariant()))
                {
                    Body = null,
                    PrimaryPlaceHolder = string.Format("{0}: {1}", primaryMeterType.CodeNumber, qtyPrimary),
                    SecondaryPlaceHolder = string.Format("{0}: {1}", secondaryMeterType.CodeNumber, ($"{0}")),
                    PrimaryInputRegex = @"(^\d*$)",
                    SecondaryInputRegex = @"(^\d*$)",
                    Localization = new ServiceableItemCellViewModelLocalization()
                };

                // Blank inputs keep the defaults, the full batch for primary and 0 for secondary.
                // The regexes allow only digits, and double.TryParse writes 0 on failure. For
                // example, a batch of 10 with inputs 7 and 3 gives 7 and 3, while empty inputs
                // give 10 and 0.
                await multiInputDialog.Show((result1, result2) =>
                {
                    if (!string.IsNullOrWhiteSpace(result1))
                    {
                        double.TryParse(result1, out qtyPrimary);
                    }

                    if (!string.IsNullOrWhiteSpace(result2))
                    {
                        double.TryParse(result2, out qtySecondary);
                    }
                });

                // Entering 0 in both fields cancels without any database change.
                if (qtyPrimary <= 0 && qtySecondary <= 0)
                {
                    return false;
                }
            }

            bool undoPressed = false;
            // An existing reading means this press is an undo, which needs the BULK_INSPECT edit
            // right and the user's confirmation; declining falls through to the final return
            // false.
            if (primaryReading != null)
            {
                if (PermissionManager.Instance.HasRight(RightAction.Edit, null, "BULK_INSPECT", (RightState.New | RightState.InProgress | RightState.Completed)))
                {
                    //Undo Action
                    undoPressed = await FormsDialoger.Instance.DisplayAlert(LLR.Instance.UndoStatusTitle, LLR.Instance.UndoStatusBody,
                                                                            LLR.Instance.Yes, LLR.Instance.No);
                }
                else
                {
                    await FormsDialoger.Instance.DisplayAlert(LLR.Instance.PermissionDeniedTitle, LLR.Instance.PermissionDeniedBody, LLR.Instance.Cancel);
                    return false;
                }
            }

            if (undoPressed)
            {
                bool undoSuccess = false;
                // Both undos share one transaction; undoSuccess reflects only the primary reading,
                // and the secondary result is ignored.
                await DM.CDB.RunInTransactionAsync(conn =>
                {
                    undoSuccess = UndoMeterReading(conn, primaryMeter, primaryReading, cbvm);
                    if (secondaryReading != null)
                    {
                        UndoMeterReading(conn, secondaryMeter, secondaryReading, cbvm);
                    }
                });

                if (!undoSuccess)
                {
                    // The failure alert is posted to the main thread.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await FormsDialoger.Instance.DisplayAlert(LLR.Instance.CannotUndoStatusTitle, LLR.Instance.CannotUndoStatusBody, LLR.Instance.Cancel);
                    });
                }

                // Passing null on success makes the button inactive. On failure the kept reading
                // belongs to the current order, so the button stays active.
                UpdateButtonColors(cbvm, undoSuccess ? null : primaryReading);
                return false;
            }
            else if (primaryReading == null)
            {
                double newQuantity = 0;
                // Creates meters as needed, inserts the new readings and ensures the repair item,
                // all in one transaction. It then sets the equipment Quantity to the sum of the
                // stored readings: 7 and 3 give 10, while 7 with a blank secondary gives 7.
                await DM.CDB.RunInTransactionAsync(conn =>
                {
                    if (qtyPrimary > 0)
                    {
                        if (primaryMeter == null)
                        {
                            primaryMeter = CreateMeterOfType(primaryMeterType);
                            conn.Insert(primaryMeter);
                        }

                        primaryReading = CreateReading(primaryMeter, qtyPrimary);

                        if (primaryReading != null)
                        {
                            newQuantity = primaryReading?.Reading ?? 0;
                            conn.Insert(primaryReading);
                        }
                    }


                    ItemOperationHelper.Instance.AddAssociatedRepairItem(CurrentEquipment, conn);

                    if (secondaryMeterTypeId != null && qtySecondary > 0)
                    {
                        if (secondaryMeter == null)
                        {
                            secondaryMeter = CreateMeterOfType(secondaryMeterType);
                            conn.Insert(secondaryMeter);
                        }

                        secondaryReading = CreateReading(secondaryMeter, qtySecondary);
                    }

                    // secondaryReading may still hold an earlier current-order reading loaded
                    // above; requiring qtySecondary > 0 keeps that row from being inserted again
                    // when no secondary quantity was entered.
                    if (secondaryReading != null && qtySecondary > 0)
                    {
                        conn.Insert(secondaryReading);
                        newQuantity += secondaryReading.Reading ?? 0;
                    }

                    // The quantity change is recorded before the equipment row is saved, so the
                    // pending change and the row agree.
                    SetCurrentEquipmentQuantity(conn, newQuantity);
                    conn.InsertOrReplace(CurrentEquipment);
                });

                // When only the secondary meter got a quantity, the button highlighted is the one
                // whose CodeNumber equals the secondary meter type's CodeNumber, not the pressed
                // one.
                EquipmentMeterReading changedReading = qtyPrimary > 0 ? primaryReading : secondaryReading;

                // secondaryMeter.MeterType is set only when CreateMeterOfType built the meter in
                // this call, so the secondary meter type loaded above is used instead.
                CellButtonViewModel cbToSelect = qtyPrimary > 0 ? cbvm : ButtonViewModels.FirstOrDefault(x => x.CellButton.CodeNumber == secondaryMeterType.CodeNumber);

                UpdateButtonColors(cbToSelect, changedReading);

                return true;
            }

            return false;
        }

        /// <summary>
        /// The button is active only when the reading belongs to the current order; otherwise it
        /// gets the transparent resource color as hex.
        /// </summary>
        private void UpdateButtonColors(CellButtonViewModel cbvm, EquipmentMeterReading primaryReading)
        {
            cbvm.IsActive = primaryReading?.OrderId == ViewModelCache.Instance.OrderId;
            cbvm.ButtonColor = cbvm.IsActive ? cbvm.CellButton.ActiveColor : ((Color) MobileApp.CurrentApp.Resources["ServiceProTransparent"]).ToHex();
        }

        /// <summary>
        /// Builds an unsaved meter for CurrentEquipment named and numbered after the meter type,
        /// not required, using the type's default unit. It also adds the meter to the in-memory
        /// meter list; the caller inserts it.
        /// </summary>
        private EquipmentMeter CreateMeterOfType(MeterType type)
        {
            var newMeter = DependencyManager.GetModel<EquipmentMeter>(x => x.CreateNew<EquipmentMeter>());
            newMeter.EquipmentId = CurrentEquipment.Id;
            newMeter.MeterTypeId = type.Id;
            newMeter.MeterType = type;
            newMeter.EquipmentMeterNumber = type.CodeNumber;
            newMeter.Required = false;
            newMeter.EquipmentMeterName = type.Value;
            newMeter.UnitOfMeasureId = type.DefaultUnitOfMeasureId;

            //ANNOYING. When we assign an item to a collection we create a copy, so we need to update it and reassign it
            if (CurrentEquipment.EquipmentMeter == null)
            {
                CurrentEquipment.EquipmentMeter = new List<EquipmentMeter>();
            }

            List<EquipmentMeter> newMeters = CurrentEquipment.EquipmentMeter.ToList();
            newMeters.Add(newMeter);

            CurrentEquipment.EquipmentMeter = newMeters;

            return newMeter;
        }

        /// <summary>
        /// Deletes a local reading with its inspection order lines and results on the given
        /// connection, and removes the repair item when no other button still has a reading; it
        /// returns false and changes nothing when the reading or a completed inspection result has
        /// already been synced.
        /// </summary>
        private bool UndoMeterReading(SQLiteConnection conn, EquipmentMeter meter, EquipmentMeterReading reading, CellButtonViewModel cbvm)
        {
            if (reading.Id > 0) // do not allow deletion of reading already sent to server
            {
                return false;
            }

            // The inspections checked are those linked from the pressed button's conditions, even
            // when undoing the secondary reading.
            IEnumerable<int?> linkedInspectionIds = cbvm.CellButton.CellButtonActionCondition.Select(lrl => lrl.LinkedObjectId);
            var repairItem = conn.Find<RepairItem>(ri => ri.EquipmentId == CurrentEquipment.Id && ri.OrderId == ViewModelCache.Instance.OrderId);
            IEnumerable<OrderLine> orderLines = GetInspectionOrderLinesForRepairItem(conn, repairItem, linkedInspectionIds);
            IEnumerable<InspectionResult> inspectionResults = GetInspectionResultsForRepairItem(conn, repairItem, orderLines, linkedInspectionIds);

            // A completed result with a positive Id blocks the undo; completed results that exist
            // only locally do not.
            if (inspectionResults.Any(ir => ir.CompletedDateTime.HasValue && ir.Id > 0))
            {
                return false;
            }

            ItemDeletionHelper.Instance.DeleteFromBulkInspectPage(conn, meter, reading, orderLines, inspectionResults);

            DeleteRepairItemIfNeeded(conn, cbvm, repairItem);

            return true;
        }

        /// <summary>
        /// Loads only Id and InspectionResultId of the repair item's order lines for the given
        /// inspections; the other fields stay at defaults. The repair item Id is bound first, then
        /// one placeholder per inspection id in the same order.
        /// </summary>
        private IEnumerable<OrderLine> GetInspectionOrderLinesForRepairItem(SQLiteConnection conn, RepairItem repairItem, IEnumerable<int?> linkedInspectionIds)
        {
            if (repairItem == null)
            {
                return Enumerable.Empty<OrderLine>();
            }

            List<int?> inspectionIds = linkedInspectionIds.ToList();
            return conn.Query<OrderLine>("SELECT " + $"{nameof(OrderLine.InspectionResultId)}, {nameof(OrderLine.Id)} FROM {nameof(OrderLine)} " +
                                         $"WHERE {nameof(OrderLine.RepairItemId)} = ? " + $"AND {nameof(OrderLine.InspectionId)} IN (" + string.Join(", ", inspectionIds.Select(id => "?")) + ")",
                                         new object[] { repairItem.Id }.Concat(inspectionIds.Cast<object>()).ToArray());
        }

        /// <summary>
        /// Loads only Id and CompletedDateTime of the results referenced by those order lines that
        /// also belong to the given inspections; the arguments bind the result ids first, then the
        /// inspection ids, matching the placeholder order.
        /// </summary>
        private IEnumerable<InspectionResult> GetInspectionResultsForRepairItem(SQLiteConnection conn, RepairItem repairItem, IEnumerable<OrderLine> inspectionOrderLines,
                                                                                IEnumerable<int?> linkedInspectionIds)
        {
            if ((repairItem == null) || (linkedInspectionIds == null))
            {
                return Enumerable.Empty<InspectionResult>();
            }

            List<int?> inspectionResultIds = inspectionOrderLines.Select(ol => ol.InspectionResultId).ToList();
            List<int?> inspectionIds = linkedInspectionIds.ToList();
            var inspectionResults = conn.Query<InspectionResult>("SELECT " + $"Id, {nameof(InspectionResult.CompletedDateTime)} FROM {nameof(InspectionResult)} WHERE {nameof(InspectionResult.Id)} IN (" +
                                                                 string.Join(",", inspectionResultIds.Select(id => "?")) + ") " + $"AND {nameof(OrderLine.InspectionId)} IN (" +
                                                                 string.Join(", ", inspectionIds.Select(id => "?")) + ")",
                                                                 inspectionResultIds.Cast<object>().Concat(inspectionIds.Cast<object>()).ToArray());

            return inspectionResults;
        }

        /// <summary>
        /// Deletes the repair item unless a meter linked from any other button still has a reading
        /// on the current order. The check uses the in-memory CurrentEquipment meters, not the
        /// database.
        /// </summary>
        private void DeleteRepairItemIfNeeded(SQLiteConnection conn, CellButtonViewModel excludedCellButtonVm, RepairItem repairItem)
        {
            if (repairItem == null)
            {
                return;
            }

            IEnumerable<int?> linkedMeterTypes =
                ButtonViewModels.WhereSelect(bvm => !ReferenceEquals(bvm, excludedCellButtonVm), bvm => bvm.CellButton.LinkedObjectId);

            if (!CurrentEquipment.EquipmentMeter.Any(
                    m => linkedMeterTypes.Contains(m.MeterTypeId) && m.EquipmentMeterReading.Any(mr => mr.OrderId == ViewModelCache.Instance.OrderId)))
            {
                ItemDeletionHelper.Instance.DeleteRepairItem(conn, repairItem);
            }
        }

        /// <summary>
        /// A meter that does not exist yet cannot have a reading, so null is returned without a
        /// query; deleted readings and other orders are ignored.
        /// </summary>
        private Task<EquipmentMeterReading> GetExistingReading(EquipmentMeter meter)
        {
            if (meter != null)
            {
                return DM.CDB.FindAsync<EquipmentMeterReading>(mr => mr.MeterId == meter.Id && mr.OrderId == ViewModelCache.Instance.OrderId && mr.IsDeleted == false);
            }

            return Task.FromResult<EquipmentMeterReading>(null);
        }

        /// <summary>
        /// Builds an unsaved reading stamped with the current order and the UTC time, described by
        /// the meter's name; the caller inserts it.
        /// </summary>
        private EquipmentMeterReading CreateReading(EquipmentMeter meter, double? quantity)
        {
            var newReading = DependencyManager.GetModel<EquipmentMeterReading>(x => x.CreateNew<EquipmentMeterReading>());
            newReading.Reading = quantity;
            newReading.MeterId = meter.Id;
            newReading.OrderId = ViewModelCache.Instance.CurrentOrder.Id;
            newReading.DateMeterRead = DateTime.UtcNow;
            newReading.Description = meter.EquipmentMeterName;

            return newReading;
        }

        /// <summary>
        /// Keeps one pending Quantity change per equipment: an existing one only gets its NewValue
        /// replaced, so its OldValue remains the value from before the first change. The in-memory
        /// Quantity is updated last, after it has been read as OldValue; the caller saves the
        /// equipment row.
        /// </summary>
        private void SetCurrentEquipmentQuantity(SQLiteConnection conn, double qty)
        {
            //Update the aggregation count for Equipment batch
            var qtyChange = DependencyManager.GetModel<LocalChange>(x => x.CreateNewLocalChange<Equipment>(CurrentEquipment, "Quantity", CurrentEquipment.Quantity?.ToString(), qty.ToString()));

            LocalChange existingQuantityChange = null;
            existingQuantityChange = conn.Find<LocalChange>(x => x.EntityType == qtyChange.EntityType && x.EntityField == qtyChange.EntityField && x.EntityId == qtyChange.EntityId);

            if (existingQuantityChange != null)
            {
                existingQuantityChange.NewValue = qtyChange.NewValue;
                conn.Update(existingQuantityChange);
            }
            else
            {
                conn.Insert(qtyChange);
            }

            CurrentEquipment.Quantity = qty;
        }

        /// <summary>
        /// Returns this equipment's first meter of the given type, or null when none exists.
        /// </summary>
        private Task<EquipmentMeter> GetMeter(MeterType meterType)
        {
            return DM.CDB.FindAsync<EquipmentMeter>(x => x.EquipmentId == CurrentEquipment.Id && x.MeterTypeId == meterType.Id);
        }

        /// <summary>
        /// Despite the parameter name, the value is compared with the meter type's Id, which is
        /// what LinkedObjectId holds.
        /// </summary>
        private Task<MeterType> GetMeterTypeObject(int meterTypeCodeNumber)
        {
            return DM.CDB.FindAsync<MeterType>(mt => mt.Id == meterTypeCodeNumber);
        }
    }
}
