/*
 * Pulls entity type, line type, segment Id and line-type Id out of request URIs by splitting on
 * separator characters and finding segments that contain "Add" or "Id". All matching uses
 * case-sensitive Contains.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Common.Helpers
{
    public static class UriParser
    {
        public static string GetEntityType(string uri, string method)
        {
            // PATCH URIs always yield their last segment. Other URIs are checked in order, so a
            // URI containing both "Add" and "Attachment" yields "OrderLine".
            var segments = uri.Split(new[] { '/', '-', ' ' });
            if (method.Equals("PATCH"))
                return segments.Last();
            if (uri.Contains("Add"))
                return "OrderLine";
            if (uri.Contains("Attachment"))
                return "Attachment";
            if (uri.Contains("OrderFromCustomerId"))
                return "Order";
            if (uri.Contains("TechLocationHistory"))
                return "TechLocationHistory";
            return segments.Last();
        }

        public static int? GetSegmentId(string uri)
        {
            var segments = uri.Split(new[] { '/', '-', ' ', '?', '=' });
            for (var i = 0; i < segments.Length; i++)
            {
                if (!segments[i].Contains("Add"))
                    continue;
                // The segment after the "Add" one is parsed. For "api/AddTask/12?taskId=7" this
                // gives 12, and a non-number gives 0, not null.
                int.TryParse(segments[i + 1], out int result);
                return result;
            }
            return null; // Should never get here
        }

        public static string GetLineTypeFromPost(string uri)
        {
            List<string> segments = uri.Split(new[] { '/', '-', ' ', '?', '=' })
                .Where(s => s.Contains("Add")).ToList();
            foreach (var segment in segments)
            {
                if (segment.Contains("Inventory"))
                    return "Inventory";
                // Drops the first three characters, so "AddTask" gives "Task"; any segment
                // containing "Inventory" maps to "Inventory".
                return segment.Substring(3, segment.Length - 3);
            }
            return "Unknown Line Type"; // Should never get here
        }

        internal static int? GetLineTypeId(string uri)
        {
            var segments = uri.Split(new[] { '/', '-', ' ', '?', '=', '&' });
            for (var i = 0; i < segments.Length; i++)
            {
                if (!segments[i].Contains("Id"))
                    continue;
                // The first segment containing "Id" wins. For "api/AddTask/12?taskId=7" it is
                // "taskId", which gives 7.
                int.TryParse(segments[i + 1], out int result);
                return result;
            }
            return null; // Should never get here
        }
    }
}
