/*
 * Describes one labelled, depth-tagged data item whose Data Transform converts to another type
 * through a caller-supplied function.
 */
using System;

namespace Pelravel.MobileServices.Abstractions
{
    public interface IDataInput<TInput>
    {
        string LabelPrefix { get; }

        string Label { get; }

        int Depth { get; }

        int DataType { get; }

        TInput Data { get; }

        IDataInput<TResult> Transform<TResult>(Func<TInput, TResult> conversion);
    }
}
