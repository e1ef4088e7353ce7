/*
 * Gives data format providers a fixed begin and end sequence around subclass-specific output, plus
 * the two parse functions supplied at construction. Begin runs BeginAction and only then sets
 * HasBegan, and End runs EndAction before clearing it, so a throwing action leaves the flag
 * unchanged. The formatter reads HasBegan to refuse a provider that is already in use.
 */
using System;
using System.Threading.Tasks;

namespace Pelravel.MobileServices.Abstractions
{
    public abstract class BaseDataFormatProvider<TInput, TAppend, TResult> : IDataFormatProvider<TInput, TAppend, TResult>
    {
        protected abstract void BeginAction();

        protected abstract TResult EndAction();

        public bool HasBegan { get; protected set; }
        public Func<TInput, TAppend> Parse { get; }
        public Func<TInput, IDataInput<TAppend>> ParseInput { get; }

        /// <summary>
        /// Leaves ParseInput null, so the input-parsing path is unavailable with this constructor.
        /// </summary>
        public BaseDataFormatProvider(Func<TInput, TAppend> parseAppendFunction)
        {
            Parse = parseAppendFunction;
        }

        public BaseDataFormatProvider(Func<TInput, TAppend> parseAppendFunction, Func<TInput, IDataInput<TAppend>> parseInputFunction)
        {
            Parse = parseAppendFunction;
            ParseInput = parseInputFunction;
        }

        public void Begin()
        {
            BeginAction();
            HasBegan = true;
        }

        public TResult End()
        {
            TResult result = EndAction();
            HasBegan = false;
            return result;
        }

        public abstract void Dispose();

        public abstract void Append(TAppend dataInput);

        public abstract Task AppendAsync(TAppend dataInput);

        public abstract void Append(IDataInput<TAppend> dataInput);

        public abstract Task AppendAsync(IDataInput<TAppend> dataInput);

        public abstract void ParseAndAppend(TInput dataInput);

        public abstract Task ParseAndAppendAsync(TInput dataInput);

        public abstract void ParseAndAppend(IDataInput<TInput> dataInput);

        public abstract Task ParseAndAppendAsync(IDataInput<TInput> dataInput);
    }
}
