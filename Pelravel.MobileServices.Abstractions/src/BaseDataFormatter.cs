using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Pelravel.MobileServices.Abstractions
{
    /// <summary>
    /// Runs a provider through Begin, one call per input item, then End, and sets IsFormatting
    /// while the items are processed.
    /// </summary>
    public abstract class BaseDataFormatter : IDataFormatter
    {
        /// <summary>
        /// Indicates if the formatter is currently formatting items.
        /// </summary>
        public bool IsFormatting { get; protected set; }

        /// <summary>
        /// Performs the formatting with the standard format operatation.
        /// </summary>
        protected TDataResult PerformFormat<TDataInput, TDataAppend, TDataResult>(IEnumerable<IDataInput<TDataInput>> input, IDataFormatProvider<TDataInput, TDataAppend, TDataResult> formatProvider, bool callBeginAndEnd = true) =>
            PerformActualFormat(formatProvider, () => FormatIteration(input, formatProvider.ParseAndAppend), callBeginAndEnd);

        /// <summary>
        /// Performs the formatting with the append only format operatation.
        /// </summary>
        protected TDataResult PerformFormat<TDataInput, TDataAppend, TDataResult>(IEnumerable<IDataInput<TDataAppend>> input, IDataFormatProvider<TDataInput, TDataAppend, TDataResult> formatProvider, bool callBeginAndEnd = true) =>
            PerformActualFormat(formatProvider, () => FormatIteration(input, formatProvider.Append), callBeginAndEnd);

        /// <summary>
        /// Performs a async operation to format and return the resulting <see cref="TDataResult"/>.
        /// </summary>
        protected Task<TDataResult> PerformFormatAsync<TDataInput, TDataAppend, TDataResult>(IEnumerable<IDataInput<TDataInput>> input, IDataFormatProvider<TDataInput, TDataAppend, TDataResult> formatProvider, bool callBeginAndEnd = true) =>
            PerformActualFormatAsync(formatProvider, () => FormatIterationAsync(input, formatProvider.ParseAndAppendAsync), callBeginAndEnd);

        /// <summary>
        /// Performs a async operation to format and return the resulting <see cref="TDataResult"/>.
        /// </summary>
        protected Task<TDataResult> PerformFormatAsync<TDataInput, TDataAppend, TDataResult>(IEnumerable<IDataInput<TDataAppend>> input, IDataFormatProvider<TDataInput, TDataAppend, TDataResult> formatProvider, bool callBeginAndEnd = true) =>
            PerformActualFormatAsync(formatProvider, () => FormatIterationAsync(input, formatProvider.AppendAsync), callBeginAndEnd);

        /// <summary>
        /// Checks if the <see cref="IDataFormatProvider{TInput, TAppend, TResult}"/> is null.
        /// </summary>
        /// <exception cref="ArgumentNullException">Thrown when the <see cref="IDataFormatProvider{TInput, TAppend, TResult}"/> is null.</exception>
        private void CheckInputValues<TInput, TAppend, TResult>(IDataFormatProvider<TInput, TAppend, TResult> formatProvider)
        {
            // Only the provider is checked; a null input sequence fails later, when the iteration
            // starts.
            if (formatProvider == null)
                throw new ArgumentNullException(nameof(formatProvider),
                    $"The provided {typeof(IDataFormatProvider<TInput, TAppend, TResult>).Name} value is null!");
        }

        private void FormatIteration<TInput>(IEnumerable<IDataInput<TInput>> input, Action<IDataInput<TInput>> operation)
        {
            // Items are handed over in sequence order, and the first exception stops the loop.
            foreach (var item in input)
            {
                operation.Invoke(item);
            }
        }

        private async Task FormatIterationAsync<TInput>(IEnumerable<IDataInput<TInput>> input, Func<IDataInput<TInput>, Task> operation)
        {
            foreach (var item in input)
            {
                // Each item is awaited before the next starts, so the provider never sees calls
                // that overlap.
                await operation.Invoke(item);
            }
        }

        /// <summary>
        /// Performs the actual data formatting that needs to take place.
        /// </summary>
        private TDataResult PerformActualFormat<TDataInput, TDataAppend, TDataResult>(IDataFormatProvider<TDataInput, TDataAppend, TDataResult> formatProvider, Action operation, bool callBeginAndEnd)
        {
            CheckInputValues(formatProvider);

            // With callBeginAndEnd false the provider is neither reset nor finished, and the
            // caller gets default instead of a result, so several calls can append into one
            // output.
            if (callBeginAndEnd)
                formatProvider.Begin();

            // IsFormatting is set after Begin, so it reads false while Begin runs.
            IsFormatting = true;

            operation.Invoke();

            // If the operation throws, this line is skipped and IsFormatting stays true.
            IsFormatting = false;

            return callBeginAndEnd ? formatProvider.End() : default;
        }

        /// <summary>
        /// Performs the actual async <see cref="TDataResult"/> formatting and reporting the formatter progress <see cref="IsFormatting"/>.
        /// </summary>
        private async Task<TDataResult> PerformActualFormatAsync<TDataInput, TDataAppend, TDataResult>(IDataFormatProvider<TDataInput, TDataAppend, TDataResult> formatProvider, Func<Task> operation, bool callBeginAndEnd)
        {
            CheckInputValues(formatProvider);

            if (callBeginAndEnd)
                formatProvider.Begin();

            IsFormatting = true;

            await operation.Invoke();

            // Not reached when an awaited item throws, so IsFormatting stays true after a failure.
            IsFormatting = false;

            return callBeginAndEnd ? formatProvider.End() : default;
        }
    }
}
