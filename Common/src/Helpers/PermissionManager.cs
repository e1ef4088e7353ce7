/*
 * Answers permission questions of the form "may the user do action X on entity type Y, optionally
 * for target Z", drawing on one of two sources. Initalize turns raw Right records into
 * RightDefinition objects and builds one RightCollection per action; the All collection is built
 * first because every other collection is given it. HasRight then asks the collection for the
 * requested action. When ShouldUseOptions is set, the collections are bypassed and GetOptionData
 * derives the answer from SettingsAbstraction flags, keyed by target and entity type. The generic
 * overloads and the tap and wrap-up helpers all funnel into the five-argument HasRight.
 */
using Common.Models;
using Common.Models.Generated;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Common.Helpers
{
    public class PermissionManager : IPermissionManager
    {
        public const string General = "General";
        public const string Checklist = "Checklist";

        /// <summary>
        /// Backing field for Instance, created on first access and then reused, so rights loaded
        /// through Initalize on it are seen by every caller of Instance.
        /// </summary>
        private static IPermissionManager _instance;

        /// <summary>
        /// When true, HasRight ignores the loaded collections and answers from settings through
        /// GetOptionData, and the All action then always yields false.
        /// </summary>
        private bool _shouldUseOptions;
        /// <summary>
        /// Set only at the end of the private Initalize, after all per-action collections are
        /// assigned.
        /// </summary>
        private bool _initalized = false;
        /// <summary>
        /// The first access creates the manager with ShouldUseOptions false and every collection
        /// null until Initalize runs.
        /// </summary>
        public static IPermissionManager Instance => _instance ?? (_instance = new PermissionManager());

        /// <summary>
        /// Can be changed at any time; the next HasRight call uses the new mode, with no
        /// reinitialization needed.
        /// </summary>
        public bool ShouldUseOptions
        {
            get => _shouldUseOptions;
            set => _shouldUseOptions = value;
        }

        /// <summary>
        /// Built from rights whose Action is All and handed to every other collection as it is
        /// built; null until Initalize runs.
        /// </summary>
        public RightCollection AllRightsPerEntity { get; private set; }
        public RightCollection ViewRights { get; private set; }
        public RightCollection EditRights { get; private set; }
        public RightCollection AddRights { get; private set; }
        public RightCollection DeleteRights { get; private set; }
        public RightCollection PricingRights { get; private set; }
        public RightCollection AnnotationRights { get; private set; }
        public RightCollection ValidationRights { get; private set; }

        /// <summary>
        /// Returns the eight collections in a fixed order, All first; entries are null before
        /// Initalize, and a new list is built on each call.
        /// </summary>
        public IEnumerable<RightCollection> GetCurrentConfiguration()
        {
            return new List<RightCollection>
            {
                AllRightsPerEntity,
                ViewRights,
                EditRights,
                AddRights,
                DeleteRights,
                PricingRights,
                AnnotationRights,
                ValidationRights
            };
        }

        public bool Initalized => _initalized;

        /// <summary>
        /// Returns an already completed task, since all work happens synchronously; calling it
        /// again rebuilds and replaces every collection.
        /// </summary>
        public Task Initalize(IEnumerable<Right> rights)
        {
            // Materialised to a list because it is enumerated eight times below, once per action
            // filter.
            var rightValues = GetRightDefinitions(rights);
            // Must run before the GetRightsCollection calls below, because each of them reads
            // AllRightsPerEntity, which would otherwise be null on the first call or hold the
            // previous rights on a later one.
            SetupAllRightsCollection(rightValues);

            return Initalize(
                GetRightsCollection(RightAction.View, rightValues),
                GetRightsCollection(RightAction.Edit, rightValues),
                GetRightsCollection(RightAction.Add, rightValues),
                GetRightsCollection(RightAction.Delete, rightValues),
                GetRightsCollection(RightAction.Pricing, rightValues),
                GetRightsCollection(RightAction.Annotation, rightValues),
                GetRightsCollection(RightAction.Validation, rightValues)
            );
        }

        /// <summary>
        /// Assigns the per-action collections; AllRightsPerEntity was already set by
        /// SetupAllRightsCollection before this runs.
        /// </summary>
        private Task Initalize(RightCollection viewRights,
                            RightCollection editRights,
                            RightCollection addRights,
                            RightCollection deleteRights,
                            RightCollection pricingRights,
                            RightCollection annotationRights,
                            RightCollection validationRights)
        {
            ViewRights = viewRights;
            EditRights = editRights;
            AddRights = addRights;
            DeleteRights = deleteRights;
            PricingRights = pricingRights;
            AnnotationRights = annotationRights;
            ValidationRights = validationRights;

            // Set after all assignments, so Initalized only turns true once every per-action
            // collection is in place.
            _initalized = true;
            return Task.CompletedTask;
        }

        private void SetupAllRightsCollection(IEnumerable<RightDefinition> rights)
        {
            AllRightsPerEntity = GetRightsCollection(RightAction.All, rights);
        }

        /// <summary>
        /// Uses the model's short type name; for example, an OrderLine model checks entity type
        /// "OrderLine", matching the nameof keys used in GetOptionData.
        /// </summary>
        public bool HasRight<TModel>(RightAction actionType, string target, bool checkAnyTarget, RightState state = RightState.Any) where TModel : class, ISQLiteModel
        {
            return HasRight(actionType, typeof(TModel).Name, target, checkAnyTarget, state);
        }

        public bool HasRight(RightAction actionType, string entityType, string target, RightState state = RightState.Any)
        {
            return HasRight(actionType, entityType, target, false, state);
        }

        /// <summary>
        /// Central check that every other overload reaches. Each case picks either the matching
        /// per-action collection or GetOptionData with exactly one flag set, and actions not listed
        /// return false.
        /// </summary>
        public bool HasRight(RightAction actionType, string entityType, string target, bool checkAnyTarget, RightState state = RightState.Any)
        {
            switch (actionType)
            {
                case RightAction.All:
                    // The collection returns a nullable result, and GetValueOrDefault turns both
                    // "no answer" and options mode into false, so All is never granted while
                    // ShouldUseOptions is set.
                    return (!ShouldUseOptions ? AllRightsPerEntity.CheckHasRightNullable(entityType, target) : null).GetValueOrDefault();
                case RightAction.View:
                    // In options mode checkAnyTarget is dropped, because GetOptionData only sees
                    // entity type, target and state.
                    return !ShouldUseOptions ? ViewRights.CheckHasRight(entityType, target, state, checkAnyTarget, actionType) : GetOptionData(entityType, target, state, true, false, false, false, false, false, false);
                case RightAction.Add:
                    // GetOptionData's flags run view, delete, edit, add, pricing, annotation,
                    // validation, which differs from the case order here, so Add sets the fourth
                    // flag and Delete the second.
                    return !ShouldUseOptions ? AddRights.CheckHasRight(entityType, target, state, checkAnyTarget, actionType) : GetOptionData(entityType, target, state, false, false, false, true, false, false, false);
                case RightAction.Delete:
                    return !ShouldUseOptions ? DeleteRights.CheckHasRight(entityType, target, state, checkAnyTarget, actionType) : GetOptionData(entityType, target, state, false, true, false, false, false, false, false);
                case RightAction.Edit:
                    return !ShouldUseOptions ? EditRights.CheckHasRight(entityType, target, state, checkAnyTarget, actionType) : GetOptionData(entityType, target, state, false, false, true, false, false, false, false);
                case RightAction.Pricing:
                    return !ShouldUseOptions ? PricingRights.CheckHasRight(entityType, target, state, checkAnyTarget, actionType) : GetOptionData(entityType, target, state, false, false, false, false, true, false, false);
                case RightAction.Annotation:
                    return !ShouldUseOptions ? AnnotationRights.CheckHasRight(entityType, target, state, checkAnyTarget, actionType) : GetOptionData(entityType, target, state, false, false, false, false, false, true, false);
                case RightAction.Validation:
                    return !ShouldUseOptions ? ValidationRights.CheckHasRight(entityType, target, state, checkAnyTarget, actionType) : GetOptionData(entityType, target, state, false, false, false, false, false, false, true);
                default:
                    return false;
            }
        }

        /// <summary>
        /// Passes a null target, so in options mode only the entity-type rules of GetOptionData can
        /// apply.
        /// </summary>
        public bool HasRight(RightAction actionType, string entityType, RightState state = RightState.Any)
        {
            return HasRight(actionType, entityType, null, state);
        }

        public bool HasRight<TModel>(RightAction actionType, string target, RightState state = RightState.Any) where TModel : class, ISQLiteModel
        {
            return HasRight(actionType, typeof(TModel).Name, target, state);
        }

        public bool HasRight<TModel>(RightAction actionType = RightAction.View, RightState state = RightState.Any) where TModel : class, ISQLiteModel
        {
            return HasRight(actionType, typeof(TModel).Name, null, state);
        }

        /// <summary>
        /// Sets checkAnyTarget with a null target; the flag only affects the collection path, not
        /// options mode.
        /// </summary>
        public bool HasRightAnyTarget(RightAction actionType, string entityType, RightState state = RightState.Any)
        {
            return HasRight(actionType, entityType, null, true, state);
        }

        public bool HasRightAnyTarget<TModel>(RightAction actionType, RightState state = RightState.Any) where TModel : class, ISQLiteModel
        {
            return HasRight(actionType, typeof(TModel).Name, null, true, state);
        }

        /// <summary>
        /// Creates one RightDefinition per incoming Right; an empty input gives empty collections
        /// for every action.
        /// </summary>
        private List<RightDefinition> GetRightDefinitions(IEnumerable<Right> rightValues)
        {
            return rightValues.Select(x => new RightDefinition(x)).ToList();
        }

        /// <summary>
        /// Selects rights whose Action equals actionType exactly. The All collection gets a null
        /// third and fourth argument, while every other collection gets the current
        /// AllRightsPerEntity and false.
        /// </summary>
        private RightCollection GetRightsCollection(RightAction actionType, IEnumerable<RightDefinition> rightValues)
        {
            return new RightCollection(actionType,
                                        rightValues.Where(x => x.Action == actionType),
                                        actionType == RightAction.All ? null : AllRightsPerEntity,
                                        actionType == RightAction.All ? null : (bool?)false);
        }

        /// <summary>
        /// Settings-based answer used when ShouldUseOptions is on, with callers setting exactly one
        /// flag. The target switch is tried first and every matched target returns there; only
        /// unmatched targets, including null, reach the entity-type switch, and anything matching
        /// neither is allowed. For example, View on OrderLine with target "SUMMARY" returns
        /// MobileDisplaySummaryOrderLines, while View on OrderLine with a null target matches no
        /// entity case and returns true.
        /// </summary>
        private bool GetOptionData(string entityType, string target, RightState state, bool isView, bool isDelete, bool isEdit, bool isAdd, bool isPricing, bool isAnnotation, bool isValidation)
        {
            // A blank entity type is treated as General, so target rules guarded by entityType ==
            // General also apply when no type was given.
            if (string.IsNullOrWhiteSpace(entityType))
                entityType = General;

            // Default answer for any combination that has no specific setting.
            var crudResult = true;

            switch (target)
            {
                case "WRAP_UP":
                    if (isValidation)
                        return SettingsAbstraction.Instance.MobileCanCompleteApptsWithIncompleteInspections;
                    return crudResult;
                case "HISTORY":
                    if (isView)
                        return SettingsAbstraction.Instance.MobileHistoryEnabled;
                    return crudResult;
                // View on SUMMARY depends on the entity type, falling back to MobileSummaryEnabled
                // for any type other than OrderLine and RepairItem; Pricing uses a separate
                // setting.
                case "SUMMARY":
                    if (isView)
                        switch (entityType)
                        {
                            case nameof(OrderLine):
                                return SettingsAbstraction.Instance.MobileDisplaySummaryOrderLines;
                            case nameof(RepairItem):
                                return SettingsAbstraction.Instance.MobileDisplaySummaryRepairItems;
                            default:
                                return SettingsAbstraction.Instance.MobileSummaryEnabled;
                        }
                    if (isPricing)
                        return SettingsAbstraction.Instance.DisplayPricingInfoOnSummaryPage;
                    return crudResult;
                case "MAP":
                    if (isView)
                        return SettingsAbstraction.Instance.MobileMapEnabled;
                    return crudResult;
                case "CUSTOMER":
                    if (isAdd && entityType == nameof(Order))
                        return SettingsAbstraction.Instance.MobileAddOrderByCustomer;
                    return crudResult;
                case "EQUIPMENT":
                    if (isAdd && entityType == nameof(Order))
                        return SettingsAbstraction.Instance.MobileAddOrderByEquipment;
                    return crudResult;
                // Add is gated for Inspection and Task, Edit only for ActualTime and PunchClock,
                // and View only for General; Edit on any other type falls through to true.
                case "ACTUAL_TIME":
                    // The literal "Task" in the next branch matches the name
                    // nameof(Common.Models.Generated.Task) produces further down.
                    if (isAdd && entityType == nameof(Inspection))
                        return SettingsAbstraction.Instance.AllowActualTimesOnInspectionLine;
                    else if (isAdd && entityType == "Task")
                        return SettingsAbstraction.Instance.AllowActualTimesOnTaskLine;
                    else if (isEdit)
                    {
                        if(entityType == nameof(ActualTime) || entityType == nameof(PunchClock))
                            return SettingsAbstraction.Instance.MobileAllowLaborTimeEditing;
                    }
                    if (isView && entityType == General)
                        return SettingsAbstraction.Instance.MobileLaborEnabled;
                    return crudResult;
                case "ORDER_NOTE":
                    if (isView && entityType == General)
                        return SettingsAbstraction.Instance.MobileOrderNotesEnabled;
                    return crudResult;
                case "INSPECTION":
                    if (isView && entityType == General)
                        return SettingsAbstraction.Instance.MobileInspectionEnabled;
                    return crudResult;
                case "INVENTORY":
                    if (isView && entityType == General)
                        return SettingsAbstraction.Instance.MobileInventoryEnabled;
                    return crudResult;
                case "TASK":
                    if (isView && entityType == General)
                        return SettingsAbstraction.Instance.MobileTasksEnabled;
                    return crudResult;
                case "PUNCHCLOCK":
                    if (isView && entityType == General)
                        return SettingsAbstraction.Instance.MobilePunchClockEnabled;
                    return crudResult;
                case "CUSTOMER_CONTACT":
                    if (isView && entityType == General)
                        return SettingsAbstraction.Instance.MobileContactsEnabled;
                    return crudResult;
                // Returns false for every action and entity type on this target regardless of
                // settings; the same holds for the PURCHASE_ORDER, ORDER_SEGMENT_TASK and RESOURCE
                // targets.
                case "PRICING":
                    return false;
                case "REPAIR_ITEM":
                    if (isView && entityType == General)
                        return SettingsAbstraction.Instance.MobileRepairItemsEnabled;
                    return crudResult;
                case "ORDER_SEGMENT":
                    if (isPricing && entityType == General)
                        return SettingsAbstraction.Instance.MobileDisplayFlatRates;
                    return crudResult;
                case "PURCHASE_ORDER":
                    return false;
                case "ORDER_SEGMENT_TASK":
                    return false;
                case "EQUIPMENT_METER":
                    if (isView && entityType == General)
                        return SettingsAbstraction.Instance.MobileMeterReadingsEnabled;
                    return crudResult;
                case "RESOURCE":
                    return false;
            }

            // Reached only when the target matched none of the cases above.
            switch (entityType)
            {
                case nameof(ActualTime):
                    if (isView)
                        return SettingsAbstraction.Instance.MobileLaborEnabled;
                    if (isDelete)
                        return SettingsAbstraction.Instance.MobileAllowLaborDeletion;

                    // Editing a new record needs only the feature to be on, while editing any
                    // other state also needs MobileAllowLockOrderLines off. For example, with
                    // MobileLaborEnabled true and MobileAllowLockOrderLines true, the result is
                    // true for RightState.New but false for every other state.
                    if (isEdit && state == RightState.New)
                        return SettingsAbstraction.Instance.MobileLaborEnabled;
                    else if (isEdit)
                        return SettingsAbstraction.Instance.MobileLaborEnabled && !SettingsAbstraction.Instance.MobileAllowLockOrderLines;
                    return crudResult;
                case nameof(Appointment):
                    if (isView)
                        return SettingsAbstraction.Instance.MobileAppointmentsEnabled;
                    if (isAdd)
                        return SettingsAbstraction.Instance.MobileCreateNewAppointment;
                    return crudResult;
                case nameof(Order):
                    if (isView)
                        return SettingsAbstraction.Instance.MobileOrdersEnabled;
                    if (isAdd)
                        return SettingsAbstraction.Instance.MobileCreateNewWorkOrder;
                    return crudResult;
                case nameof(OrderSegment):
                    if (isView)
                        return SettingsAbstraction.Instance.MobileSegmentsEnabled;
                    if (isAdd)
                        return SettingsAbstraction.Instance.MobileCanAddSegments;
                    return crudResult;
                case nameof(Inventory):
                    if (isView)
                        return SettingsAbstraction.Instance.MobileInventoryEnabled;
                    if (isAdd)
                        return SettingsAbstraction.Instance.MobileAllowAddInventory;
                    if (isDelete)
                        return SettingsAbstraction.Instance.MobileAllowInventoryDeletion;

                    // Same new-versus-existing edit rule as ActualTime; Add and Delete have their
                    // own settings and are checked before it.
                    if (isEdit && state == RightState.New)
                        return SettingsAbstraction.Instance.MobileInventoryEnabled;
                    else if (isEdit)
                        return SettingsAbstraction.Instance.MobileInventoryEnabled && !SettingsAbstraction.Instance.MobileAllowLockOrderLines;
                    return crudResult;
                case nameof(Inspection):
                    if (isView)
                        return SettingsAbstraction.Instance.MobileInspectionEnabled;
                    if (isDelete)
                        return SettingsAbstraction.Instance.MobileAllowInspectionDeletion;
                    if (isAnnotation)
                        return SettingsAbstraction.Instance.MobileAllowInspectionAnnotation;

                    if (isEdit && state == RightState.New)
                        return SettingsAbstraction.Instance.MobileInspectionEnabled;
                    else if (isEdit)
                        return SettingsAbstraction.Instance.MobileInspectionEnabled && !SettingsAbstraction.Instance.MobileAllowLockOrderLines;
                    return crudResult;
                // nameof yields "Task", the model type name; the full qualification only keeps it
                // apart from System.Threading.Tasks.Task.
                case nameof(Common.Models.Generated.Task):
                    if (isView)
                        return SettingsAbstraction.Instance.MobileTasksEnabled;
                    if (isDelete)
                        return SettingsAbstraction.Instance.MobileAllowTaskDeletion;

                    if (isEdit && state == RightState.New)
                        return SettingsAbstraction.Instance.MobileTasksEnabled;
                    else if (isEdit)
                        return SettingsAbstraction.Instance.MobileTasksEnabled && !SettingsAbstraction.Instance.MobileAllowLockOrderLines;
                    return crudResult;
                case nameof(CustomerContact):
                    if (isView)
                        return SettingsAbstraction.Instance.MobileContactsEnabled;
                    return crudResult;
                case nameof(Equipment):
                    if (isView)
                        return SettingsAbstraction.Instance.MobileEquipmentEnabled;
                    return crudResult;
                case nameof(RepairItem):
                    if (isView)
                        return SettingsAbstraction.Instance.MobileRepairItemsEnabled;
                    return crudResult;
                case nameof(PunchClock):
                    if (isView)
                        return SettingsAbstraction.Instance.MobilePunchClockEnabled;
                    return crudResult;
                case nameof(OrderNote):
                    if (isView)
                        return SettingsAbstraction.Instance.MobileOrderNotesEnabled;
                    if (isAnnotation)
                        return SettingsAbstraction.Instance.MobileAllowOrderNoteAnnotation;
                    return crudResult;
                case nameof(OrderLineStatus):
                    if (isView)
                        return SettingsAbstraction.Instance.OrderLineStatusEnabled;
                    return crudResult;
                case nameof(OrderSegmentStatus):
                    if (isView)
                        return SettingsAbstraction.Instance.OrderSegmentStatusEnabled;
                    return crudResult;
                // These string-literal entity types return false for every action.
                case "OrderSegmentTask":
                    return false;
                case "PurchaseOrder":
                    return false;
                case "Resource":
                    return false;
            }

            // Entity types without a case of their own are allowed for all actions.
            return crudResult;
        }

        /// <summary>
        /// Call with the <paramref name="noRightCallback"/> to not find out until after the callback is called.
        /// </summary>
        public Task<bool> CheckHasTapRight<TModel>(Func<Task> noRightCallback = null) where TModel : class, ISQLiteModel
        {
            return CheckHasTapRight(typeof(TModel).Name, noRightCallback);
        }

        /// <summary>
        /// Call with the <paramref name="noRightCallback"/> to not find out until after the callback is called.
        /// </summary>
        public Task<bool> CheckHasTapRight(string entityType, Func<Task> noRightCallback = null)
        {
            // Only View is checked, with no target and RightState.Any.
            var hasViewRight = HasRight(RightAction.View, entityType);
            return CheckHasTapRight(hasViewRight, noRightCallback);
        }

        /// <summary>
        /// Call with the <paramref name="noRightCallback"/> to not find out until after the callback is called.
        /// </summary>
        private async Task<bool> CheckHasTapRight(bool hasViewRight, Func<Task> noRightCallback = null)
        {
            // With a view right the callback is never run; with no right and no callback the
            // method simply returns false.
            if (!hasViewRight && noRightCallback != null)
                await noRightCallback.Invoke();

            return hasViewRight;
        }

        /// <summary>
        /// True if the model's type allows the action for any target, or if General allows it for
        /// the given target. Both checks go through Instance, so they reflect the shared manager's
        /// state rather than this object's when the two differ.
        /// </summary>
        public bool CheckRightForWrapUp<TModel>(RightAction action, string target) where TModel : class, ISQLiteModel
        {
            return PermissionManager.Instance.HasRightAnyTarget<TModel>(action)
                || PermissionManager.Instance.HasRight(action, PermissionManager.General, target);
        }

        /// <summary>
        /// Signature rights are checked as Annotation on the model type for the given target, with
        /// RightState.Any.
        /// </summary>
        public bool CheckSignatureRightForWrapUp<TModel>(string target) where TModel : class, ISQLiteModel
        {
            return PermissionManager.Instance.HasRight<TModel>(RightAction.Annotation, target);
        }
    }
}
