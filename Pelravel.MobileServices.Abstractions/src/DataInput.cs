/*
 * Carries one labelled value, with its nesting depth and a type code, to a format provider, and
 * lets it be converted to another value type. Properties are read-only and set by constructors;
 * overloads without a prefix leave LabelPrefix null, and those without a type code leave DataType
 * 0. The HTML provider indents by Depth and treats DataType 1 as a header.
 */
using System;

namespace Pelravel.MobileServices.Abstractions
{ 
    public class DataInput<TInput> : IDataInput<TInput>
    {     
        public string LabelPrefix { get; }

        public string Label { get; }
        
        public int Depth { get; }
        
        public TInput Data { get; }

        public int DataType { get; }

        public DataInput(string label, TInput data, int depth)
        {            
            Label = label;
            Depth = depth;
            Data = data;
        }

        public DataInput(string label, TInput data, int depth, int dataType)
        {
            Label = label;
            Depth = depth;
            Data = data;
            DataType = dataType;
        }

        public DataInput(string labelPrefix, string label, TInput data, int depth)
        {
            LabelPrefix = labelPrefix;
            Label = label;
            Depth = depth;
            Data = data;
        }

        public DataInput(string labelPrefix, string label, TInput data, int depth, int dataType)
        {
            LabelPrefix = labelPrefix;
            Label = label;
            Depth = depth;
            Data = data;
            DataType = dataType;
        }

        /// <summary>
        /// Example: new DataInput&lt;int&gt;("Age", 5, 1).Transform(x =&gt; x.ToString()) yields
        /// Label "Age", Data "5", Depth 1 and DataType 0.
        /// </summary>
        public virtual IDataInput<TResult> Transform<TResult>(Func<TInput,TResult> conversion)
        {            
            return new DataInput<TResult>(LabelPrefix, Label, conversion(Data), Depth, DataType);
        }
    }

    public class InvalidParseTypeException : Exception
    {
        public InvalidParseTypeException(string message) : base(message)
        {
        }
    }
}
