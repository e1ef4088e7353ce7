/*
 * Provides the labor and time-entry strings that Localizer.Labor hands out, by implementing
 * IActualTimeLocalization and nothing else. Every getter throws NotImplementedException.
 */
using Pelravel.Localization.Interfaces.EntityTypes;
using System;

namespace Pelravel.Localization.Implementations
{
    /// <summary>
    /// Only IActualTimeLocalization is implemented, so this object cannot be passed where a general
    /// interface is expected, even where member names overlap.
    /// </summary>
    public class LaborLocalization : IActualTimeLocalization
    {
        #region Time Entry Validation
        public string StartTimeRequiredDialogTitle => throw new NotImplementedException();

        public string StartTimeRequiredDialogBody => throw new NotImplementedException();

        public string StartTime => throw new NotImplementedException();

        public string EndTime => throw new NotImplementedException();

        public string InvalidTimeEntry => throw new NotImplementedException();

        public string StartTimeLaterThanEndTime => throw new NotImplementedException();

        public string EndTimeEarlierThanStartTime => throw new NotImplementedException();

        public string EndTimeRequiredDialogTitle => throw new NotImplementedException();

        public string EndTimeRequiredDialogBody => throw new NotImplementedException();
        #endregion

        /// <summary>
        /// TotalTime and the labor list names that follow lie outside the validation region but are
        /// still required by the interface.
        /// </summary>
        public string TotalTime => throw new NotImplementedException();

        public string MyLabor => throw new NotImplementedException();

        public string MyCreatedLabor => throw new NotImplementedException();

        public string AllLabor => throw new NotImplementedException();

        /// <summary>
        /// Separate from GeneralLocalization.EnterTime: the two classes share no value, so changing
        /// one leaves the other as it is.
        /// </summary>
        public string EnterTime => throw new NotImplementedException();

        public string ActualTimeHeader => throw new NotImplementedException();

        public string ThisOrder => throw new NotImplementedException();
    }
}
