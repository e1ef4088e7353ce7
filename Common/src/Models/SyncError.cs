/*
 * Holds a failed sync request as a SQLite row and renders it as text in several forms.
 * ConvertHeadersToString flattens an HttpRequestHeaders collection into one '|'-marked string,
 * which is the format FormattedHeadersString expects when it splits the Headers property back into
 * lines. GetAggregateString gives a short summary, ErrorString a fuller report, and ToString a
 * sectioned dump that ends with the formatted headers. No method changes any stored property; each
 * only reads them.
 */
using System;
using System.Net.Http.Headers;
using System.Text;

using Common.Extensions;

using Pelravel.Common.Models;

using SQLite;

namespace Common.Models
{
    /// <summary>
    /// Failed sync request kept for display and resend. The Resolved, DontDisplay and
    /// AttemptedResend flags track its state.
    /// </summary>
    public class SyncError : ISQLiteModel, IIdentifiableObject, IFailedRequestAttempt
    {
        /// <summary>
        /// Because of AutoIncrement, SQLite assigns this key when the row is inserted, so a new
        /// record can leave it at 0 before the insert.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public DateTime CreatedDateTime { get; set; }
        public int CreatedUserId { get; set; }
        public DateTime LastUpdatedDateTime { get; set; }
        public int LastUpdatedUserId { get; set; }
        public DateTime? DeletedDateTime { get; set; }
        public bool IsDeleted { get; set; }
        /// <summary>
        /// The request and response fields are plain strings and may be null. String interpolation
        /// prints a null here as empty text, not as the word null.
        /// </summary>
        public string RENTADEXResponseJSON { get; set; }
        public string ResponseStatusCode { get; set; }
        public string RequestMethod { get; set; }
        public string RequestURI { get; set; }
        public string ExceptionMessage { get; set; }
        public DateTime? TimeStamp { get; set; }

        public string EntityType { get; set; }
        public string OrderLineType { get; set; }
        public int? OrderLineTypeId { get; set; }
        public string ContentString { get; set; }
        public int? EntityId { get; set; }

        public bool DontDisplay { get; set; }

        public bool Resolved { get; set; }

        public bool AttemptedResend { get; set; }

        public int? SegmentId { get; set; }

        public int? OrderId { get; set; }

        public string DataString { get; set; }

        public string MobileVersion { get; set; }

        /// <summary>
        /// Only FormattedHeadersString reads this value, and it expects the format that
        /// ConvertHeadersToString produces.
        /// </summary>
        public string Headers { get; set; }

        /// <summary>
        /// Each header is written as "name = v1,v2| " followed by a newline. The '|' is the marker
        /// that FormattedHeadersString splits on.
        /// </summary>
        public static string ConvertHeadersToString(HttpRequestHeaders headers)
        {
            var builder = new StringBuilder();
            // An empty header collection skips the loop, so the result is an empty string.
            foreach (var kv in headers)
            {
                // Example: header Accept with values "a" and "b" becomes "Accept = a,b| " plus a
                // newline. A value that itself contains '|' is also split at that character later.
                builder.AppendLine(kv.Key + " = " + string.Join(",", kv.Value) + "| ");
            }

            return builder.ToString();
        }

        public string FormattedHeadersString()
        {
            // A null Headers value is treated as empty.
            var headerLines = (Headers ?? string.Empty).Split('|');
            // Example: stored "A = x| \nB = y| \n" splits into "A = x", " \nB = y" and " \n". The
            // newline written after each marker therefore starts the next piece, and a final piece
            // that holds only the trailing space and newline is still appended.
            var builder = new StringBuilder();
            foreach (var str in headerLines)
            {
                // The stored lines already end in newlines, so this output contains blank lines
                // between headers.
                builder.AppendLine(str);
            }

            return builder.ToString();
        }

        /// <summary>
        /// Spans three lines. Null strings and null ids appear as empty text, unlike ToString,
        /// where null ids appear as 0.
        /// </summary>
        public string GetAggregateString()
        {
            // The timestamp is printed as stored, without the local conversion that ErrorString
            // applies.
            var encapsulatedString =
                $"ResponseStatusCode: {ResponseStatusCode}, RequestMethod: {RequestMethod}, TimeStamp: {TimeStamp}, EntityType: {EntityType}, EntityId: {EntityId}, " + Environment.NewLine +
                $"Request URI: {RequestURI}, " + Environment.NewLine +
                $"Content String: {ContentString}";
            return encapsulatedString;
        }

        /// <summary>
        /// Text for a user-facing report; the timestamp is converted to local time, unlike in
        /// ToString.
        /// </summary>
        public string ErrorString => string.Empty +
                                     string.Format("Mobile Version: {0}", MobileVersion) + Environment.NewLine +
                                     string.Format("TimeStamp: {0}", TimeStamp.UtcToLocal()) + Environment.NewLine +
                                     string.Format("ExceptionMessage: {0}", ExceptionMessage) + Environment.NewLine +
                                     string.Format("RequestMethod: {0}", RequestMethod) + Environment.NewLine +
                                     string.Format("RequestURI: {0}", RequestURI) + Environment.NewLine +
                                     string.Format("RequestContentString: {0}", ContentString) + Environment.NewLine +
                                     string.Format("RENTADEXResponseJSON: {0}", RENTADEXResponseJSON) + Environment.NewLine;

        /// <summary>
        /// Writes four sections: standard, request, entity and headers. Null nullable values go
        /// through GetValueOrDefault, so ids print as 0 and dates as DateTime.MinValue, and these
        /// cannot be told apart from real zero values.
        /// </summary>
        public override string ToString()
        {
            var builder = new StringBuilder();

            builder.AppendLine("##### Standard Properties #####");
            builder.AppendLine($"{nameof(Id)}  ==  {Id}");
            builder.AppendLine($"{nameof(CreatedDateTime)}  ==  {CreatedDateTime}");
            builder.AppendLine($"{nameof(CreatedUserId)}  ==  {CreatedUserId}");
            builder.AppendLine($"{nameof(LastUpdatedDateTime)}  ==  {LastUpdatedDateTime}");
            builder.AppendLine($"{nameof(LastUpdatedUserId)}  ==  {LastUpdatedUserId}");
            builder.AppendLine($"{nameof(DeletedDateTime)}  ==  {DeletedDateTime.GetValueOrDefault()}");
            builder.AppendLine($"{nameof(IsDeleted)}  ==  {IsDeleted}");
            builder.AppendLine();

            builder.AppendLine("##### Request Properties #####");
            builder.AppendLine($"{nameof(RENTADEXResponseJSON)}  ==  {RENTADEXResponseJSON}");
            builder.AppendLine($"{nameof(ResponseStatusCode)}  ==  {ResponseStatusCode}");
            builder.AppendLine($"{nameof(RequestMethod)}  ==  {RequestMethod}");
            builder.AppendLine($"{nameof(RequestURI)}  ==  {RequestURI}");
            builder.AppendLine($"{nameof(ExceptionMessage)}  ==  {ExceptionMessage}");
            // Unlike ErrorString, this prints the stored value without local-time conversion, and
            // a missing timestamp prints as DateTime.MinValue.
            builder.AppendLine($"{nameof(TimeStamp)}  ==  {TimeStamp.GetValueOrDefault()}");
            builder.AppendLine($"{nameof(ContentString)}  ==  {ContentString}");
            builder.AppendLine($"{nameof(DontDisplay)}  ==  {DontDisplay}");
            builder.AppendLine($"{nameof(Resolved)}  ==  {Resolved}");
            builder.AppendLine($"{nameof(AttemptedResend)}  ==  {AttemptedResend}");
            builder.AppendLine($"{nameof(DataString)}  ==  {DataString}");
            builder.AppendLine($"{nameof(MobileVersion)}  ==  {MobileVersion}");
            builder.AppendLine();

            builder.AppendLine("##### Entity Data Properties #####");
            builder.AppendLine($"{nameof(EntityType)}  ==  {EntityType}");
            builder.AppendLine($"{nameof(OrderLineType)}  ==  {OrderLineType}");
            // Null OrderLineTypeId, EntityId, SegmentId and OrderId all print as 0 here, while
            // GetAggregateString prints a null EntityId as empty.
            builder.AppendLine($"{nameof(OrderLineTypeId)}  ==  {OrderLineTypeId.GetValueOrDefault()}");
            builder.AppendLine($"{nameof(EntityId)}  ==  {EntityId.GetValueOrDefault()}");
            builder.AppendLine($"{nameof(SegmentId)}  ==  {SegmentId.GetValueOrDefault()}");
            builder.AppendLine($"{nameof(OrderId)}  ==  {OrderId.GetValueOrDefault()}");
            builder.AppendLine();

            builder.AppendLine("##### Headers #####");
            // The formatted headers already end with newlines, so this AppendLine and the one
            // after it add further blank lines at the end of the dump.
            builder.AppendLine(FormattedHeadersString());
            builder.AppendLine();

            return builder.ToString();
        }
    }
}
