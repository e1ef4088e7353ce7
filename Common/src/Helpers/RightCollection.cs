using Common.Models;
using Common.Models.Generated;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Common.Helpers
{
    /// <summary>
    /// A list of right definitions. 
    /// </summary>
    public class RightCollection : List<RightDefinition>
    {
        #region Fields
        /// <summary>
        /// All possible rights.
        /// </summary>
        private IEnumerable<RightDefinition> _allRights;
        #endregion
        #region Properties
        /// <summary>
        /// The value used when no right applies.
        /// </summary>
        public bool? DefaultRightValue { get; private set; }

        /// <summary>
        /// The action the collection supports.
        /// </summary>
        public RightAction Action { get; private set; }
        #endregion
        #region Constructor and Destructor
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="actionType">The action type.</param>
        /// <param name="rights">The curent rights.</param>
        /// <param name="allRights">All rights.</param>
        /// <param name="defaultRightValue">The default rights value.</param>
        public RightCollection(RightAction actionType, IEnumerable<RightDefinition> rights, IEnumerable<RightDefinition> allRights = null, bool? defaultRightValue = false)
            : base(rights)
        {
            // A null allRights turns off the whole-type shortcut in CheckAllRightValue, so only
            // the rights in this list decide.
            Action = actionType;
            // A default of true makes every GetRightValue call return true, because the whole-type
            // check returns this value when nothing matches.
            DefaultRightValue = defaultRightValue;
            _allRights = allRights;
        }

        /// <summary>
        /// Destructor.
        /// </summary>
        ~RightCollection()
        {
            _allRights = null;
        }
        #endregion
        #region Methods
        /// <summary>
        /// Checks if there is a right that appies to the desired entity type and state.
        /// </summary>
        /// <param name="entityType">The type of entity to validate against.</param>
        /// <param name="state">The desired state.</param>
        /// <param name="checkAnyTarget">Determines if all targets should be checked case.</param>
        /// <returns>True if there is a right, otherwise false.</returns>
        public bool CheckHasRight(string entityType, RightState state, bool checkAnyTarget, RightAction action = RightAction.Unknown)
        {
            // A null target only matches rights whose target code was "xx", unless checkAnyTarget
            // is set.
            return GetRightValue(entityType, null, state, checkAnyTarget, action);
        }

        /// <summary>
        /// Checks if there is a right that appies to the desired entity type and state.
        /// </summary>
        /// <typeparam name="TModel">The type of model that implements the interface <see cref="ISQLiteModel"/>.</typeparam>
        /// <param name="state">The desired state.</param>
        /// <param name="checkAnyTarget">Determines if all targets should be checked case.</param>
        /// <returns>True if there is a right, otherwise false.</returns>
        public bool CheckHasRight<TModel>(RightState state, bool checkAnyTarget)
            where TModel : class, ISQLiteModel
        {
            // The model's class name must equal a decoded entity type such as "Order", or no right
            // will match it.
            return CheckHasRight(typeof(TModel).Name, state, checkAnyTarget);
        }

        /// <summary>
        /// Checks if there is a right that appies to the desired entity type, target and state.
        /// </summary>
        /// <param name="entityType">The type of entity to validate against.</param>
        /// <param name="target">The target to validate on.</param>
        /// <param name="state">The desired state.</param>
        /// <param name="checkAnyTarget">Determines if all targets should be checked case.</param>
        /// <returns>True if there is a right, otherwise false.</returns>
        public bool CheckHasRight(string entityType, string target, RightState state, bool checkAnyTarget, RightAction action = RightAction.Unknown)
        {
            return GetRightValue(entityType, target, state, checkAnyTarget, action);
        }

        /// <summary>
        /// Checks if there is a right that appies to the desired entity type, target and state.
        /// </summary>
        /// <typeparam name="TModel">The type of model that implements the interface <see cref="ISQLiteModel"/>.</typeparam>
        /// <param name="target">The target to validate on.</param>
        /// <param name="state">The desired state.</param>
        /// <param name="checkAnyTarget">Determines if all targets should be checked case.</param>
        /// <returns>True if there is a right, otherwise false.</returns>
        public bool CheckHasRight<TModel>(string target, RightState state, bool checkAnyTarget)
            where TModel : class, ISQLiteModel
        {
            return CheckHasRight(typeof(TModel).Name, target, state, checkAnyTarget);
        }

        /// <summary>
        /// Checks if there is a right that javascript validate on.
        /// </summary>
        /// <param name="entityType">The type of entity to validate against.</param> 
        /// <returns>True if there is a right, otherwise false.</returns>
        public bool? CheckHasRightNullable(string entityType)
        {
            // State Any means the answer is whether a state-free right exists for the type with no
            // target.
            return CheckRightValue(this, entityType, null, RightState.Any, false);
        }

        /// <summary>
        /// Checks if there is a right that javascript validate on.
        /// </summary>
        /// <typeparam name="TModel">The type of model that implements the interface <see cref="ISQLiteModel"/>.</typeparam>
        /// <returns>True if there is a right, otherwise false.</returns>
        public bool? CheckHasRightNullable<TModel>()
            where TModel : class, ISQLiteModel
        {
            // The type name is used as the entity type, as in the non-generic overload.
            return CheckHasRightNullable(typeof(TModel).Name);
        }

        /// <summary>
        /// Checks if there is a right that javascript validate on.
        /// </summary>
        /// <param name="entityType">The type of entity to validate against.</param>
        /// <param name="target">The target to validate on.</param> 
        /// <returns>True if there is a right, otherwise false.</returns>
        public bool? CheckHasRightNullable(string entityType, string target)
        {
            return CheckRightValue(this, entityType, target, RightState.Any, false);
        }

        /// <summary>
        /// Checks if there is a right that javascript validate on.
        /// </summary>
        /// <typeparam name="TModel">The type of model that implements the interface <see cref="ISQLiteModel"/>.</typeparam>
        /// <param name="target">The target to validate on.</param> 
        /// <returns>True if there is a right, otherwise false.</returns>
        public bool? CheckHasRightNullable<TModel>(string target)
            where TModel : class, ISQLiteModel
        {
            // The type name is used as the entity type, so TModel must be named like a decoded
            // entity type.
            return CheckHasRightNullable(typeof(TModel).Name, target);
        }

        /// <summary>
        /// Checks a give list to see if the there is right for the desired entity type, target, state and check case.
        /// </summary>
        /// <param name="entityType">The desired entity type.</param>
        /// <param name="target">The desired target.</param> 
        /// <param name="state">The desired state.</param>
        /// <param name="checkAnyTarget">Determines if all targets should be checked case.</param> 
        ///  <param name="action">The right action type. Only valid when a specific state is desired.</param>
        /// <returns>True is there is a right, otherwise false.</returns>
        private bool GetRightValue(string entityType, string target = null, RightState state = RightState.Any, bool checkAnyTarget = false, RightAction action = RightAction.Unknown)
        {
            // Whole-type rights are checked first; a hit there wins over any state or target rule.
            bool result = CheckAllRightValue(entityType, action) ?? false;

            if (!result)
            {
                // Unknown state means the caller asked about no specific state, so only the
                // default decides.
                result = state != RightState.Unknown ? CheckRightValue(this, entityType, target, state, checkAnyTarget) ?? false : DefaultRightValue ?? false;
            }

            return result;
        }

        /// <summary>
        /// Checks the desired right values.
        /// </summary>
        /// <param name="rightCollection">The available collection of rigts.</param>
        /// <param name="entityType">The desired type of entity.</param> 
        /// <param name="target">The desired target .</param> 
        /// <param name="desiredState">The desired state.</param>
        /// <param name="checkAnyTarget">Determines if all targets should be checked case.</param> 
        /// <returns>True if there is a right, false if not, or the default right value.</returns>
        private bool? CheckRightValue(IEnumerable<RightDefinition> rightCollection, string entityType, string target = null, RightState desiredState = RightState.Any, bool checkAnyTarget = false)
        {
            // A blank entity type falls back to "General", the type decoded from the code "gn".
            if (string.IsNullOrWhiteSpace(entityType))
            {
                entityType = "General";
            }

            // Target comparison is exact and case-sensitive; decoded targets are upper case, such
            // as "ORDER_INFO".
            var entityTypeRights = rightCollection.Where(rd => rd.EntityType == entityType && (checkAnyTarget || rd.Target == target));
            // A right with state Any covers every state for this type and target unless the checks
            // below narrow it.
            var containsAny = entityTypeRights.FirstOrDefault(rd => rd.State == RightState.Any) != null;

            // For a wanted state of Any, only a right that itself has state Any counts.
            if (desiredState != RightState.Any)
            {
                var containsState = entityTypeRights.FirstOrDefault(rd => rd.State == desiredState) != null;

                // With an Any right present and a wanted state outside Any's flags, only an exact
                // state match counts.
                if (containsAny && !RightState.Any.HasFlag(desiredState))
                {
                    // When the wanted state is one of Any's flags, this branch is skipped and the
                    // Any right alone grants it below.
                    return containsState;
                }
                else if (!containsAny)
                {
                    if (!containsState)
                    {
                        // No right mentions this type, target and state at all, so the configured
                        // default decides, and that may be null.
                        return DefaultRightValue;
                    }
                    else
                    {
                        return true;
                    }
                }
            }

            // This is reached for a wanted state of Any, or when an Any right exists and covers
            // the wanted state.
            return containsAny;
        }

        /// <summary>
        /// Checks for an All version of the desired entity type.
        /// </summary>
        /// <param name="entityType">The desired entity type.</param>
        /// <param name="actionType">The right action type.</param>
        /// <returns>True is there is a right, otherwise false.</returns>
        private bool? CheckAllRightValue(string entityType, RightAction actionType)
        {
            // Validation requests never use the whole-type list, so only the default can grant
            // them here.
            if (actionType == RightAction.Validation)
            {
                return DefaultRightValue;
            }

            if (!string.IsNullOrWhiteSpace(entityType))
            {
                // Any entry of that type in the whole-type list grants it, whatever its action,
                // target or state.
                if (_allRights?.Any(x => x.EntityType == entityType) == true)
                {
                    return true;
                }
            }

            // With a default of false this yields false, so GetRightValue goes on to the per-state
            // lookup.
            return DefaultRightValue;
        }
        #endregion
    }
}
