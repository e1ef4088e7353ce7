/*
 * Per-call formatting: each method takes the inputs together with a format provider and returns
 * the finished TResult. There is no separate begin and end step, as IMultiDataFormatter needs.
 * Overloads cover one or many inputs, sync or async, and inputs of either TInput or TAppend type.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
namespace Pelravel.MobileServices.Abstractions
{
    /// <summary>
    /// Non-generic interface with generic methods, so a single formatter instance can work with any
    /// provider's type arguments, inferred per call from the provider passed.
    /// </summary>
    public interface ISingleDataFormatter : IDataFormatter
    {
        /// <summary>
        /// The input's element type must match the provider's TInput, so type inference binds all
        /// three type arguments from the two arguments. For example, IDataInput&lt;string&gt; with
        /// IDataFormatProvider&lt;string, int, X&gt; selects this overload with TInput string and
        /// TAppend int.
        /// </summary>
        TResult Format<TInput, TAppend, TResult>(IDataInput<TInput> input, IDataFormatProvider<TInput, TAppend, TResult> formatProvider);
        TResult Format<TInput, TAppend, TResult>(IEnumerable<IDataInput<TInput>> input, IDataFormatProvider<TInput, TAppend, TResult> formatProvider);

        Task<TResult> FormatAsync<TInput, TAppend, TResult>(IDataInput<TInput> input, IDataFormatProvider<TInput, TAppend, TResult> formatProvider);
        Task<TResult> FormatAsync<TInput, TAppend, TResult>(IEnumerable<IDataInput<TInput>> input, IDataFormatProvider<TInput, TAppend, TResult> formatProvider);

        /// <summary>
        /// These overloads take inputs already of the provider's TAppend type. When TInput and
        /// TAppend are the same type, a call fits both this group and the TInput group, and the
        /// compiler cannot pick between them.
        /// </summary>
        TResult Format<TInput, TAppend, TResult>(IDataInput<TAppend> input, IDataFormatProvider<TInput, TAppend, TResult> formatProvider);
        TResult Format<TInput, TAppend, TResult>(IEnumerable<IDataInput<TAppend>> input, IDataFormatProvider<TInput, TAppend, TResult> formatProvider);

        Task<TResult> FormatAsync<TInput, TAppend, TResult>(IDataInput<TAppend> input, IDataFormatProvider<TInput, TAppend, TResult> formatProvider);
        Task<TResult> FormatAsync<TInput, TAppend, TResult>(IEnumerable<IDataInput<TAppend>> input, IDataFormatProvider<TInput, TAppend, TResult> formatProvider);
    }

    /// <summary>
    /// Generic variant that fixes the three types on the interface, so its overloads are checked
    /// against one provider shape while it still inherits the per-call generic methods.
    /// </summary>
    public interface ISingleDataFormatter<TInput, TAppend, TResult> : ISingleDataFormatter, IDataFormatter
    {
        TResult Format(IDataInput<TInput> input, IDataFormatProvider<TInput, TAppend, TResult> formatProvider);
        TResult Format(IEnumerable<IDataInput<TInput>> input, IDataFormatProvider<TInput, TAppend, TResult> formatProvider);

        Task<TResult> FormatAsync(IDataInput<TInput> input, IDataFormatProvider<TInput, TAppend, TResult> formatProvider);
        Task<TResult> FormatAsync(IEnumerable<IDataInput<TInput>> input, IDataFormatProvider<TInput, TAppend, TResult> formatProvider);

        TResult Format(IDataInput<TAppend> input, IDataFormatProvider<TInput, TAppend, TResult> formatProvider);
        TResult Format(IEnumerable<IDataInput<TAppend>> input, IDataFormatProvider<TInput, TAppend, TResult> formatProvider);

        Task<TResult> FormatAsync(IDataInput<TAppend> input, IDataFormatProvider<TInput, TAppend, TResult> formatProvider);
        Task<TResult> FormatAsync(IEnumerable<IDataInput<TAppend>> input, IDataFormatProvider<TInput, TAppend, TResult> formatProvider);
    }
}
