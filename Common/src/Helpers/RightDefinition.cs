using Common.Models.Generated;
using System;
using System.Linq;

namespace Common.Helpers
{
    /// <summary>
    /// One decoded permission: four two-letter codes giving entity type, action, target and state,
    /// such as "orvixxne".
    /// </summary>
    public class RightDefinition
    {
        #region Properties
        /// <summary>
        /// Gets the display name of the right. Can sometimes be null.
        /// </summary>
        public string DisplayName { get; }

        /// <summary>
        /// The raw right setting.
        /// </summary>
        public string RawRight { get; }

        /// <summary>
        /// The type of entity the right applies to.
        /// </summary>
        public string EntityType { get; }

        /// <summary>
        /// The target of the entity the right applies to.
        /// </summary>
        public string Target { get; }

        /// <summary>
        /// The state that is allowed the right appies to.
        /// </summary>
        public RightState State { get; }

        /// <summary>
        /// The action type that is allowed to perform the action specified in the right definintion.
        /// </summary>
        public RightAction Action { get; }

        /// <summary>
        /// The name of the property that the right applies to. Useful for UI to determine the editablility of a property.
        /// </summary>
        public string AssociatedPropertyName
        {
            get
            {
                // Combines action and entity type; Action Edit and EntityType "Order" give
                // "EditOrder".
                return $"{Action}{EntityType}";
            }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="right">The right model.</param>
        public RightDefinition(Right right)
            : this(right?.RightName, right?.Description)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="rightDefComponents">The 8 character component string.</param>
        /// <param name="displayName">The textual display name.</param>
        public RightDefinition(string rightDefComponents, string displayName = null)
        {
            // DisplayName is kept only for display; matching never uses it.
            DisplayName = displayName;

            // A null code throws from Count() before any decoding; a null Right gives a null name
            // and fails the same way.
            if (rightDefComponents.Count() < 8)
            {
                // Short codes are padded with "X" to eight characters, so "orvi" becomes
                // "orviXXXX", which decodes to target null and state Any.
                for (int i = rightDefComponents.Count(); i < 8; i++)
                {
                    rightDefComponents += "X";
                }
            }

            // RawRight keeps the padded string, not the string that was passed in.
            RawRight = rightDefComponents;

            var counter = 0m;
            // Characters are grouped by index divided by two, rounded down, so "orvixxne" splits
            // into "or", "vi", "xx", "ne"; anything past eight characters is never read.
            var s = rightDefComponents.ToCharArray().ToLookup(c => Math.Floor(counter++ / 2m)).Select(c => new string(c.ToArray()));
            // Codes are matched case-insensitively, so the upper case "X" padding decodes the same
            // as "xx".
            EntityType = GetCorrectEntityType(s.ElementAtOrDefault(0));
            // The padded pair "XX" is not an action code, so a four-character code gets action
            // Unknown.
            Action = GetCorrectAction(s?.ElementAtOrDefault(1));
            Target = GetCorrectTarget(s?.ElementAtOrDefault(2));
            State = GetCorrectState(s?.ElementAtOrDefault(3));
        }
        #endregion

        #region Support Methods      
        /// <summary>
        /// Gets the correct entity type for two lettered resource.
        /// </summary>
        /// <param name="shortEntityTypeName">The two letter name to type.</param>
        /// <returns>A string that matches the desired mobile type.</returns>
        private string GetCorrectEntityType(string shortEntityTypeName)
        {
            // Each code is exactly two characters; padding to eight guarantees that for the first
            // four pairs.
            if (string.IsNullOrWhiteSpace(shortEntityTypeName) || shortEntityTypeName.Length != 2)
            {
                throw new ArgumentException($"The provided entity type is not a proper value.", nameof(shortEntityTypeName));
            }

            // Codes not in this list give a null entity type, and such a right never matches in
            // RightCollection.
            switch (shortEntityTypeName.ToLower())
            {
                case "or":
                    return "Order";
                case "ap":
                    return "Appointment";
                case "os":
                    return "OrderSegment";
                case "ol":
                    return "OrderLine";
                case "iv":
                    return "Inventory";
                case "in":
                    return "Inspection";
                case "on":
                    return "OrderNote";
                case "cn":
                    return "CallNote";
                case "at":
                    return "ActualTime";
                case "ta":
                    return "Task";
                case "eq":
                    return "Equipment";
                case "ri":
                    return "RepairItem";
                case "em":
                    return "EquipmentMeter";
                case "er":
                    return "EquipmentMeterReading";
                case "pc":
                    return "PunchClock";
                case "cc":
                    return "CustomerContact";
                case "cu":
                    return "Customer";
                case "si":
                    return "Site";
                case "st":
                    return "ShipTo";
                case "cl":
                    return "Call";
                case "ls":
                    return "OrderLineStatus";
                case "sd":
                    return "SiteDetails";
                case "po":
                    return "PurchaseOrder";
                case "tk":
                    return "OrderSegmentTask";
                case "rs":
                    return "Resource";
                case "gn":
                    return "General";
                case "ck":
                    return "Checklist";
            }

            // A null entity type never equals a requested type, because a blank request is turned
            // into "General" first.
            return null;
        }

        /// <summary>
        /// Gets the correct action for two lettered resource.
        /// </summary>
        /// <param name="shortActionType">The two letter name to type.</param>
        /// <returns>A string that matches the desired action type.</returns>
        private RightAction GetCorrectAction(string shortActionType)
        {
            // The message names an entity type, but the check applies to the action pair.
            if (string.IsNullOrWhiteSpace(shortActionType) || shortActionType.Length != 2)
            {
                throw new ArgumentException($"The provided entity type is not a proper value.", nameof(shortActionType));
            }

            switch (shortActionType.ToLower())
            {
                case "ad":
                    return RightAction.Add;
                case "ed":
                    return RightAction.Edit;
                case "de":
                    return RightAction.Delete;
                case "pr":
                    return RightAction.Pricing;
                case "vi":
                    return RightAction.View;
                case "an":
                    return RightAction.Annotation;
                case "vl":
                    return RightAction.Validation;
                // "zz" decodes to All; RightCollection does not treat All specially when matching.
                case "zz":
                    return RightAction.All;
            }

            // Unknown here also covers the padding "XX".
            return RightAction.Unknown;
        }

        /// <summary>
        /// Gets the correct state for two lettered resource.
        /// </summary>
        /// <param name="shortStateType">The two letter name to state object.</param>
        /// <returns>A string that matches the desired state object type.</returns>
        private RightState GetCorrectState(string shortStateType)
        {
            if (string.IsNullOrWhiteSpace(shortStateType) || shortStateType.Length != 2)
            {
                throw new ArgumentException($"The provided entity type is not a proper value.", nameof(shortStateType));
            }

            switch (shortStateType.ToLower())
            {
                case "ne":
                    return RightState.New;
                case "ip":
                    return RightState.InProgress;
                case "cp":
                    return RightState.Completed;
                case "hi":
                    return RightState.Hidden;
                case "ch":
                    return RightState.CreditHold;
                // Both "xx" and "zz" mean any state, so padded codes end up with state Any.
                case "xx":
                case "zz":
                    return RightState.Any;
            }

            // An unrecognised state code gives Unknown.
            return RightState.Unknown;
        }

        /// <summary>
        /// Gets the correct target for two lettered resource.
        /// </summary>
        /// <param name="shortTarget">The two letter name to target object.</param>
        /// <returns>A string that matches the desired target object type.</returns>
        private string GetCorrectTarget(string shortTarget)
        {
            if (string.IsNullOrWhiteSpace(shortTarget) || shortTarget.Length != 2)
            {
                throw new ArgumentException($"The provided entity type is not a proper value.", nameof(shortTarget));
            }

            switch (shortTarget.ToLower())
            {
                // "xx" gives a null target, which matches lookups that pass no target.
                case "xx":
                    return null;
                case "su":
                    return "SUMMARY";
                case "oi":
                    return "ORDER_INFO";
                case "ls":
                    return "ORDER_LINE_STATUS";
                case "eq":
                    return "EQUIPMENT";
                case "ri":
                    return "REPAIR_ITEM";
                case "os":
                    return "ORDER_SEGMENT";
                case "mp":
                    return "MAP";
                case "hi":
                    return "HISTORY";
                case "at":
                    return "ACTUAL_TIME";
                case "on":
                    return "ORDER_NOTE";
                case "in":
                    return "INSPECTION";
                case "iv":
                    return "INVENTORY";
                case "ta":
                    return "TASK";
                case "pc":
                    return "PUNCHCLOCK";
                case "cc":
                    return "CUSTOMER_CONTACT";
                case "cu":
                    return "CUSTOMER";
                case "em":
                    return "EQUIPMENT_METER";
                case "mu":
                    return "MAIN_MENU";
                case "wu":
                    return "WRAP_UP";
                case "bi":
                    return "BULK_INSPECT";
                case "pr":
                    return "PRICING";
                case "cr":
                    return "CRAFT_AND_LABOR_CLASS";
                case "th":
                    return "SERVICE_TECH";
                case "po":
                    return "PURCHASE_ORDER";
                case "tk":
                    return "ORDER_SEGMENT_TASK";
                case "rs":
                    return "RESOURCE";
                case "ac":
                    return "ATTACHMENT";
            }

            // Unknown target codes also give null, so they act like "xx" when targets are
            // compared.
            return null;
        }
        #endregion
    }
}
