/*
 * Drives a format provider in two ways. The Format and FormatAsync overloads that take a provider
 * format their input in one call. BeginFormat, the provider-less overloads and EndFormat instead
 * form a session over the provider stored in _formatProvider. Every overload hands its input, as a
 * sequence, to the inherited PerformFormat or PerformFormatAsync, passing true for one-call use
 * and false inside a session; single inputs are wrapped in a one-element list first.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Pelravel.MobileServices.Abstractions
{
    public class DataFormatter<TInput, TAppend, TResult> : DataFormatter, ISingleDataFormatter<TInput, TAppend, TResult>, IMultiDataFormatter<TInput, TAppend, TResult>, IDisposable
    {
        /// <summary>
        /// Set only by BeginFormat and used by every session overload, EndFormat and Dispose; a
        /// later BeginFormat replaces it.
        /// </summary>
        protected IDataFormatProvider<TInput, TAppend, TResult> _formatProvider;

        #region Single Format calls

        public TResult Format(IDataInput<TInput> input,
            IDataFormatProvider<TInput, TAppend, TResult> formatProvider)
        {
            // Wraps the single input so one code path handles one or many inputs.
            return PerformFormat(new List<IDataInput<TInput>> { input }, formatProvider, true);
        }

        public TResult Format(IEnumerable<IDataInput<TInput>> input,
            IDataFormatProvider<TInput, TAppend, TResult> formatProvider)
        {
            return PerformFormat(input, formatProvider, true);
        }

        public Task<TResult> FormatAsync(IDataInput<TInput> input,
            IDataFormatProvider<TInput, TAppend, TResult> formatProvider)
        {
            return PerformFormatAsync(new List<IDataInput<TInput>> { input }, formatProvider, true);
        }

        public Task<TResult> FormatAsync(IEnumerable<IDataInput<TInput>> input,
            IDataFormatProvider<TInput, TAppend, TResult> formatProvider)
        {
            return PerformFormatAsync(input, formatProvider, true);
        }

        public TResult Format(IDataInput<TAppend> input,
            IDataFormatProvider<TInput, TAppend, TResult> formatProvider)
        {
            return PerformFormat(new List<IDataInput<TAppend>> { input }, formatProvider, true);
        }

        public TResult Format(IEnumerable<IDataInput<TAppend>> input,
            IDataFormatProvider<TInput, TAppend, TResult> formatProvider)
        {
            return PerformFormat(input, formatProvider, true);
        }

        public Task<TResult> FormatAsync(IDataInput<TAppend> input,
            IDataFormatProvider<TInput, TAppend, TResult> formatProvider)
        {
            return PerformFormatAsync(new List<IDataInput<TAppend>> { input }, formatProvider, true);
        }

        public Task<TResult> FormatAsync(IEnumerable<IDataInput<TAppend>> input,
            IDataFormatProvider<TInput, TAppend, TResult> formatProvider)
        {
            return PerformFormatAsync(input, formatProvider, true);
        }

        #endregion Single Format calls

        #region Muli Format Begin, Format, End calls

        /// <summary>
        /// Must be called before the session overloads and EndFormat. A provider whose HasBegan is
        /// true is rejected with ArgumentException. A null provider skips that check and fails on
        /// the null-coalescing throw with ArgumentNullException. The provider is stored and begun
        /// only after both checks pass.
        /// </summary>
        public virtual void BeginFormat(IDataFormatProvider<TInput, TAppend, TResult> formatProvider)
        {
            if (formatProvider != null && formatProvider.HasBegan)
            {
                throw new ArgumentException("The provided " + typeof(IDataFormatProvider<TInput, TAppend, TResult>).Name + " has was already engaged for formatting!", nameof(formatProvider));
            }
            _formatProvider = formatProvider ?? throw new ArgumentNullException(nameof(formatProvider), "The provided " + typeof(IDataFormatProvider<TInput, TAppend, TResult>).Name + " value is null!");
            _formatProvider.Begin();
        }

        /// <summary>
        /// Disposes the stored provider if one was ever set; with no BeginFormat call there is
        /// nothing to dispose.
        /// </summary>
        public void Dispose()
        {
            _formatProvider?.Dispose();
        }

        /// <summary>
        /// Returns the provider's result and clears its HasBegan; before any BeginFormat the field
        /// is null, so this throws NullReferenceException.
        /// </summary>
        public virtual TResult EndFormat()
        {
            return _formatProvider.End();
        }

        public void Format(IDataInput<TInput> input)
        {
            // Uses the stored provider, so the output joins the session opened by BeginFormat.
            PerformFormat(new List<IDataInput<TInput>> { input }, _formatProvider, false);
        }

        public void Format(IEnumerable<IDataInput<TInput>> input)
        {
            PerformFormat(input, _formatProvider, false);
        }

        public Task FormatAsync(IDataInput<TInput> input)
        {
            return PerformFormatAsync(new List<IDataInput<TInput>> { input }, _formatProvider, false);
        }

        public Task FormatAsync(IEnumerable<IDataInput<TInput>> input)
        {
            return PerformFormatAsync(input, _formatProvider, false);
        }

        /// <summary>
        /// Same as the TInput overloads, but for inputs already of the append type.
        /// </summary>
        public void Format(IDataInput<TAppend> input)
        {
            PerformFormat(new List<IDataInput<TAppend>> { input }, _formatProvider, false);
        }

        public void Format(IEnumerable<IDataInput<TAppend>> input)
        {
            PerformFormat(input, _formatProvider, false);
        }

        public Task FormatAsync(IDataInput<TAppend> input)
        {
            return PerformFormatAsync(new List<IDataInput<TAppend>> { input }, _formatProvider, false);
        }

        public Task FormatAsync(IEnumerable<IDataInput<TAppend>> input)
        {
            return PerformFormatAsync(input, _formatProvider, false);
        }

        #endregion Muli Format Begin, Format, End calls
    }
}
