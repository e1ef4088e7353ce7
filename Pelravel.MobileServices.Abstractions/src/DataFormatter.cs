using System.Collections.Generic;
using System.Threading.Tasks;

namespace Pelravel.MobileServices.Abstractions
{
    /// <summary>
    /// The default <see cref="IDataFormatter"/> class.
    /// </summary>
    public class DataFormatter : BaseDataFormatter, ISingleDataFormatter
    {
        /// <inheritdoc />
        public TResult Format<TInput, TAppend, TResult>(IDataInput<TInput> input, IDataFormatProvider<TInput, TAppend, TResult> formatProvider) =>
            PerformFormat(new List<IDataInput<TInput>> { input }, formatProvider);

        /// <inheritdoc />
        public TResult Format<TInput, TAppend, TResult>(IEnumerable<IDataInput<TInput>> input, IDataFormatProvider<TInput, TAppend, TResult> formatProvider) =>
            PerformFormat(input, formatProvider);

        /// <inheritdoc />
        public Task<TResult> FormatAsync<TInput, TAppend, TResult>(IDataInput<TInput> input, IDataFormatProvider<TInput, TAppend, TResult> formatProvider) =>
            PerformFormatAsync(new List<IDataInput<TInput>> { input }, formatProvider);

        /// <inheritdoc />
        public Task<TResult> FormatAsync<TInput, TAppend, TResult>(IEnumerable<IDataInput<TInput>> input, IDataFormatProvider<TInput, TAppend, TResult> formatProvider) =>
            PerformFormatAsync(input, formatProvider);

        /// <inheritdoc />
        public TResult Format<TInput, TAppend, TResult>(IDataInput<TAppend> input, IDataFormatProvider<TInput, TAppend, TResult> formatProvider) =>
            PerformFormat(new List<IDataInput<TAppend>> { input }, formatProvider);

        /// <inheritdoc />
        public TResult Format<TInput, TAppend, TResult>(IEnumerable<IDataInput<TAppend>> input, IDataFormatProvider<TInput, TAppend, TResult> formatProvider) =>
            PerformFormat(input, formatProvider);

        /// <inheritdoc />
        public Task<TResult> FormatAsync<TInput, TAppend, TResult>(IDataInput<TAppend> input, IDataFormatProvider<TInput, TAppend, TResult> formatProvider) =>
            PerformFormatAsync(new List<IDataInput<TAppend>> { input }, formatProvider);

        /// <inheritdoc />
        public Task<TResult> FormatAsync<TInput, TAppend, TResult>(IEnumerable<IDataInput<TAppend>> input, IDataFormatProvider<TInput, TAppend, TResult> formatProvider) =>
            PerformFormatAsync(input, formatProvider);
    }
}
