/*
 * Declares the labor and time-entry strings: validation titles and bodies first, then totals,
 * labor list names and headers. LaborLocalization implements it and is exposed through
 * Localizer.Labor.
 */
namespace Pelravel.Localization.Interfaces.EntityTypes
{
    public interface IActualTimeLocalization
    {
        #region Time Entry Validation
        string StartTimeRequiredDialogTitle { get; }
        string StartTimeRequiredDialogBody { get; }

        string StartTime { get; }
        string EndTime { get; }

        //I.e. future times, end times before begin times
        string InvalidTimeEntry { get; }
        /// <summary>
        /// Both orderings of a start-after-end entry get their own string, separate from the
        /// general InvalidTimeEntry.
        /// </summary>
        string StartTimeLaterThanEndTime { get; }
        string EndTimeEarlierThanStartTime { get; }

        string EndTimeRequiredDialogTitle { get; }
        string EndTimeRequiredDialogBody { get; }
        #endregion

        string TotalTime { get; }

        string MyLabor { get; }
        string MyCreatedLabor { get; }
        string AllLabor { get; }

        string EnterTime { get; }

        string ActualTimeHeader { get; }
        string ThisOrder { get; }
    }
}
