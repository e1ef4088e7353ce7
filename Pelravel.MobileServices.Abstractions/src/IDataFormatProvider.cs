/*
 * Builds a TResult between Begin and End. Values arrive either as TAppend through Append, or as
 * TInput through ParseAndAppend, whose Parse converts TInput to TAppend. Each call also has an
 * async form and a form taking an IDataInput wrapper.
 */
using System;
using System.Threading.Tasks;

namespace Pelravel.MobileServices.Abstractions
{
    public interface IDataFormatProvider<TInput, TAppend, TResult> : IDisposable
    {
        bool HasBegan { get;  }

        void Begin();

        TResult End();

        Func<TInput, TAppend> Parse { get; }

        void Append(TAppend dataInput);
        Task AppendAsync(TAppend dataInput);

        void Append(IDataInput<TAppend> dataInput);
        Task AppendAsync(IDataInput<TAppend> dataInput);

        void ParseAndAppend(TInput dataInput);
        Task ParseAndAppendAsync(TInput dataInput);

        void ParseAndAppend(IDataInput<TInput> dataInput);
        Task ParseAndAppendAsync(IDataInput<TInput> dataInput);
    }
}
