using System;
using System.Net;
using System.Text;
using System.Threading.Tasks;

namespace Pelravel.MobileServices.Abstractions
{
    /// <summary>
    /// Builds one HTML page: Begin writes the head and style, each Append adds an Area block, and
    /// End closes the page and returns the text.
    /// </summary>
    public class HtmlDataFormatProvider<TInput> : BaseDataFormatProvider<TInput, string, string>
    {
        protected StringBuilder _builder;
        /// <summary>
        /// Used whenever StyleRules is null, empty or whitespace; the class names must match those
        /// chosen in Append.
        /// </summary>
        public const string DefaultStyleRules = "div.Area { border: 1px solid black ;margin-bottom: 10px; } div.DataTitle { background-color: #666666; color: white; padding: 10px; } div.DataBody { padding: 10px; white-space:pre-wrap; background-color: #FEFEFE   } div.HeaderTitle { background-color: #333333; color: white; padding: 10px; } div.HeaderBody { padding: 10px; white-space:pre-wrap; font-weight: bold; }";
        public string StyleRules { get; set; }
        /// <summary>
        /// Maps a DataType to the CSS classes for the label and data divs; when set, it replaces
        /// the built-in choice between header and data.
        /// </summary>
        public Func<int, Tuple<string, string>> CheckDataType { get; set; }   

        public HtmlDataFormatProvider(Func<TInput, string> parseAppendFunction) : base(parseAppendFunction)
        {
            Initalize();
        }

        public HtmlDataFormatProvider(Func<TInput, string> parseAppendFunction, Func<TInput, IDataInput<string>> parseInputFunction) : base(parseAppendFunction, parseInputFunction)
        {
            Initalize();
        }

        protected virtual void Initalize()
        {
            _builder = new StringBuilder();
        }

        protected override void BeginAction()
        {
            _builder.Append("<html>"
                                + "<head>"
                                + "<style>"
                                + (!string.IsNullOrWhiteSpace(StyleRules) ? StyleRules : DefaultStyleRules)
                                + "</style>"
                                + "</head>"
                                + "<body>");
        }

        protected override string EndAction()
        {
            _builder.Append("</body></html>");
            return _builder.ToString();
        }

        public override void Dispose()
        {
            // Starts a new buffer instead of releasing anything, so the provider can be used again
            // after Dispose.
            _builder = new StringBuilder();
        }

        public override void Append(string dataInput)
        {
            // No label, depth 0 and DataType 0, so the text is shown as a plain data block.
            Append(new DataInput<string>(string.Empty, dataInput, 0));
        }

        public override Task AppendAsync(string dataInput)
        {
            // The Task.Run wrappers run Append on the thread pool, and StringBuilder is not
            // thread-safe, so concurrent async appends on one provider can mix their output.
            return Task.Run(() => { Append(new DataInput<string>(string.Empty, dataInput, 0)); });
        }

        public override void Append(IDataInput<string> dataInput)
        {
            if (dataInput == null)
            {
                throw new ArgumentNullException(nameof(dataInput));
            }
            // Each depth level indents by 15 pixels; for example, depth 2 gives margin-left: 60px.
            // Depth 0 or less adds no style attribute.
            _builder.Append("<div class=\"Area\"" + (dataInput.Depth > 0 ? $" style=\"margin-left: {dataInput.Depth * 15}px\"" : string.Empty) + ">");
            string labelClass;
            string dataClass;
            // If the consumer overrides the logic here, we pass that off to them, because they want 
            // to perform a DataType operation check.
            if (CheckDataType != null)
            {
                // A returned tuple of null would throw here with NullReferenceException.
                Tuple<string, string> returnValue = CheckDataType.Invoke(dataInput.DataType);
                labelClass = returnValue.Item1;
                dataClass = returnValue.Item2;
            }
            else
            {
                // Otherwise here we check the data type. We could have put this operation in the abstracted base,
                // but because we are using HTML as a template here, its a bit more unique. This check is 
                // exclusive to this specifc provider.

                // Given the branch logic we really only need to check for 1 as it is unique compared to the
                // rest of the provided output.
                if (dataInput.DataType == 1)
                {
                    labelClass = "HeaderTitle";
                    dataClass = "HeaderBody";
                }
                else
                {
                    labelClass = "DataTitle";
                    dataClass = "DataBody";
                }
            }
            // Label, prefix and data are HTML encoded, so any markup in them is shown as text.
            _builder.Append("<div class=\"" + labelClass + "\">" + (!string.IsNullOrEmpty(dataInput.LabelPrefix) ? WebUtility.HtmlEncode(dataInput.LabelPrefix) + " " : string.Empty) + WebUtility.HtmlEncode(dataInput.Label) + "</div>");
            _builder.Append("<div class=\"" + dataClass + "\">" + WebUtility.HtmlEncode(dataInput.Data) + "</div>");
            _builder.Append("</div>");
        }

        public override Task AppendAsync(IDataInput<string> dataInput)
        {
            return Task.Run(() => { Append(dataInput); });
        }

        public override void ParseAndAppend(TInput dataInput)
        {
            // There is a unique check here, because we need to know wether or not the consuming app
            // has decided to add the ParseInput constructor for the base format provider.
            if (ParseInput == null)
            {
                throw new NotImplementedException("No function was provided for the ParseInput operation function. Please use a constructor that passes that parameter operation.");
            }

            Append(ParseInput(dataInput));
        }

        public override Task ParseAndAppendAsync(TInput dataInput)
        {
            return Task.Run(() => { ParseAndAppend(dataInput); });
        }

        public override void ParseAndAppend(IDataInput<TInput> dataInput)
        {
            // There is a unique check here, because we need to know wether or not the consuming app
            // has decided to add the Parse constructor for the base format provider.
            if (Parse == null)
            {
                throw new NotImplementedException("No function was provided for the Parse operation function. Please use a constructor that passes that parameter operation.");
            }

            // Parse converts only the payload; label, prefix, depth and DataType are kept by
            // Transform.
            Append(dataInput.Transform(Parse));
        }

        public override Task ParseAndAppendAsync(IDataInput<TInput> dataInput)
        {
            return Task.Run(() => { ParseAndAppend(dataInput); });
        }
    }

}
