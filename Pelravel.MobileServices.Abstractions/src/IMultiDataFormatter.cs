/*
 * Stateful formatter. BeginFormat binds a format provider, then Format or FormatAsync feed one or
 * many inputs of either TInput or TAppend, and EndFormat returns the TResult. Through
 * ISingleDataFormatter it also carries the per-call methods that take a provider on every call.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Pelravel.MobileServices.Abstractions
{
    public interface IMultiDataFormatter<TInput, TAppend, TResult> : IDisposable, ISingleDataFormatter, IDataFormatter
    {
        void BeginFormat(IDataFormatProvider<TInput, TAppend, TResult> formatProvider);

        TResult EndFormat();

        void Format(IDataInput<TInput> input);
        void Format(IEnumerable<IDataInput<TInput>> input);

        Task FormatAsync(IDataInput<TInput> input);
        Task FormatAsync(IEnumerable<IDataInput<TInput>> input);

        void Format(IDataInput<TAppend> input);
        void Format(IEnumerable<IDataInput<TAppend>> input);

        Task FormatAsync(IDataInput<TAppend> input);
        Task FormatAsync(IEnumerable<IDataInput<TAppend>> input);
    }
}
