/*
 * Describes a call to the data service and turns it into an HttpRequestMessage. The subclasses
 * only fix the HTTP method string and forward to OpenDataRequest's constructors, which start from
 * defaults and then apply the caller's paging, filter, projection and ordering options. ToString
 * builds the relative URL from Query plus any OData query options that differ from their defaults.
 * ToHttpRequestAsync pairs that URL with Method and, if there is one, the body from the
 * IOpenDataContent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Common.WebService
{
    public class GetDataRequest : OpenDataRequest
    {
        public GetDataRequest(string query)
           : base(query, HttpMethod.Get.ToString())
        {

        }

        /// <summary>
        /// GetDataRequest(query) uses GET, but this longer overload passes any caller-supplied
        /// method through unchanged.
        /// </summary>
        public GetDataRequest(
            string query,
            string method,
            int top = 20,
            int skip = 0,
            string filter = null,
            IEnumerable<string> selects = null,
            IEnumerable<string> expands = null,
            string orderBy = null
            )
            : base(query, method, top, skip, filter, selects, expands, orderBy)
        {

        }
    }

    public class DeleteDataRequest : OpenDataRequest
    {

        public DeleteDataRequest(string query)
    : base(query, HttpMethod.Delete.ToString())
        {

        }

        /// <summary>
        /// With only a query argument, C# picks the one-parameter constructor over this one,
        /// because that needs no default values filled in; this overload is reached only when at
        /// least one option is passed, and the same holds for the other request types.
        /// </summary>
        public DeleteDataRequest(string query,
            int top = 20,
            int skip = 0,
            string filter = null,
            IEnumerable<string> selects = null,
            IEnumerable<string> expands = null,
            string orderBy = null
            ) : base(query, HttpMethod.Delete.ToString(), top, skip, filter, selects, expands, orderBy)
        {

        }
    }

    public class PatchDataRequest : OpenDataRequest
    {
        public PatchDataRequest(string query)
            : base(query, new HttpMethod("PATCH").ToString())
        {

        }

        public PatchDataRequest(string query, IOpenDataContent content)
            : base(query, new HttpMethod("PATCH").ToString(), content)
        {

        }


        public PatchDataRequest(string query,
            int top = 20,
            int skip = 0,
            string filter = null,
            IEnumerable<string> selects = null,
            IEnumerable<string> expands = null,
            string orderBy = null
            ) : base(query, new HttpMethod("PATCH").ToString(), top, skip, filter, selects, expands, orderBy)
        {

        }
    }

    public class PostDataRequest : OpenDataRequest
    {
        public PostDataRequest(string query)
            : base(query, HttpMethod.Post.ToString())
        {

        }

        public PostDataRequest(string query, IOpenDataContent content)
            : base(query, HttpMethod.Post.ToString(), content)
        {

        }

        public PostDataRequest(string query,
            int top = 20,
            int skip = 0,
            string filter = null,
            IEnumerable<string> selects = null,
            IEnumerable<string> expands = null,
            string orderBy = null
            ) : base(query, HttpMethod.Post.ToString(), top, skip, filter, selects, expands, orderBy)
        {

        }
    }

    public class OpenDataRequest
    {
        /// <summary>
        /// Prefix put before Query when IsService is true; the result has no scheme or host, so the
        /// URL stays relative.
        /// </summary>
        private const string ServicePath = "service/api/";
        private const bool DefaultInlineCount = false;
        /// <summary>
        /// A Top equal to this value is treated as unset, so ToString never writes $top=20, even
        /// when it is set explicitly.
        /// </summary>
        private const int DefaultTop = 20;
        private const int DefaultSkip = 0;
        private const string DefaultFilter = null;
        private const string DefaultSelect = null;
        private const string DefaultExpand = null;
        private const string DefaultOrderBy = null;

        public string Query { get; set; }
        public string Method { get; set; }
        public IOpenDataContent Content { get; set; }

        public bool IsService { get; set; }
        public bool InlineCount { get; set; }
        public int Top { get; set; }
        public int Skip { get; set; }
        public string Filter { get; set; }
        public string Select { get; set; }
        public string Expand { get; set; }
        public string OrderBy { get; set; }

        /// <summary>
        /// Every public constructor chains through here, so IsService starts true and every option
        /// starts at its default; Method and Content stay null until a public constructor sets
        /// them.
        /// </summary>
        private OpenDataRequest()
        {
            Query = null;
            IsService = true;
            InlineCount = DefaultInlineCount;
            Top = DefaultTop;
            Skip = DefaultSkip;
            Filter = DefaultFilter;
            Select = DefaultSelect;
            Expand = DefaultExpand;
            OrderBy = DefaultOrderBy;
        }

        public OpenDataRequest(string query, string method)
         : this()
        {
            Query = query;
            Method = method;
        }

        public OpenDataRequest(string query, string method, IOpenDataContent content)
            : this(query, method)
        {
            Content = content;
        }

        public OpenDataRequest(string query,
            string method,
            int top = DefaultTop,
            int skip = DefaultSkip,
            string filter = DefaultFilter,
            IEnumerable<string> selects = null,
            IEnumerable<string> expands = null,
            string orderBy = DefaultOrderBy
            ) : this(query, method)
        {
            Top = top;
            Skip = skip;
            Filter = filter;

            // Lists are joined with commas, so ["Id","Name"] becomes "Id,Name"; an empty list
            // gives "", which differs from the null default, so ToString then emits $select= or
            // $expand= with no value.
            if (selects != null)
            {
                Select = String.Join(",", selects);
            }

            if (expands != null)
            {
                Expand = String.Join(",", expands);
            }

            OrderBy = orderBy;
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            if (IsService)
            {
                sb.Append(ServicePath);
            }

            sb.Append(Query);

            // When every option still has its default, the bare path is returned, e.g.
            // "service/api/Orders"; past this point Query is searched, so Query must be non-null
            // whenever any option differs from its default.
            if (InlineCount == DefaultInlineCount && Top == DefaultTop && Skip == DefaultSkip && Filter == DefaultFilter && Select == DefaultSelect && Expand == DefaultExpand && OrderBy == DefaultOrderBy)
            {
                return sb.ToString();
            }

            // The first appended option starts with ?$ unless Query already has a '?', and each
            // later one uses &$; e.g. Query "Orders", Top 50, Filter "Id eq 1" gives
            // "service/api/Orders?$top=50&$filter=Id eq 1".
            string queryFormat = Query.Contains("?") ? "&$" : "?$";
            // Each option is skipped when Query already contains it, so a value written into Query
            // wins over the property; InlineCount is only ever written as allpages.
            if (InlineCount == true && !Query.Contains("$inlinecount="))
            {
                sb.Append(queryFormat + "inlinecount=allpages");
                queryFormat = "&$";
            }

            if (Top != DefaultTop && !Query.Contains("$top="))
            {
                sb.Append($"{queryFormat}top={Top}");
                queryFormat = "&$";
            }

            if (Skip != DefaultSkip && !Query.Contains("$skip="))
            {
                sb.Append($"{queryFormat}skip={Skip}");
                queryFormat = "&$";
            }

            if (Filter != DefaultFilter && !Query.Contains("$filter="))
            {
                sb.Append(queryFormat + "filter=" + Filter);
                queryFormat = "&$";
            }

            if (Select != DefaultSelect && !Query.Contains("$select="))
            {
                sb.Append(queryFormat + "select=" + Select);
                queryFormat = "&$";
            }

            if (Expand != DefaultExpand && !Query.Contains("$expand="))
            {
                sb.Append(queryFormat + "expand=" + Expand);
                queryFormat = "&$";
            }

            if (OrderBy != DefaultOrderBy && !Query.Contains("$orderby="))
            {
                sb.Append(queryFormat + "orderby=" + OrderBy);
                queryFormat = "&$";
            }

            return sb.ToString();
        }

        public async Task<HttpRequestMessage> ToHttpRequestAsync(CancellationToken token = default)
        {
            // new HttpMethod needs a non-null, non-empty Method; the URI is the relative string
            // from ToString, so the sending client has to supply the base address.
            HttpRequestMessage requestMessage = new HttpRequestMessage(new HttpMethod(Method), ToString());

            if (Content != null)
            {
                // The body is built only now, on each call, so each message gets its own
                // HttpContent instance from the content object.
                requestMessage.Content = await Content.GetContent(token).ConfigureAwait(false);
            }

            return requestMessage;
        }
    }
}
