// Stand-in for the app's web API (see README): everything under /service/api/, answered from the
// store in the envelope the client reads: {"Message","Errors":{"General":[],"Validation":[]},
// "d":{"results":...,"__count":...}}. Generic entity sets (GET, X/All, X/DELETED, X/{id}, POST,
// PATCH with the id in the body, DELETE) and the special actions the client calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;

namespace Server
{
    public class Api
    {
        readonly EntityStore _store;
        readonly Dictionary<Guid, int> _executions = new Dictionary<Guid, int>();

        public Api(EntityStore store)
        {
            _store = store;
        }

        /// <summary>One API call: its path below service/api, its query parameters as sent, its body and user.</summary>
        sealed class Call
        {
            public HttpContext Context;
            public string Method;
            public string[] Path;
            public List<KeyValuePair<string, string>> Parameters;
            public JsonNode Body;
            public JsonObject Claims;

            public int? UserId => EntityStore.AsInt(Claims?["uid"] ?? Claims?["https://lorritro10.com/uid"]);

            public int? CompanyId => SelectedCompany(Context, Claims);

            public IEnumerable<string> All(string name) =>
                Parameters.Where(x => x.Key.Equals(name, StringComparison.OrdinalIgnoreCase)).Select(x => x.Value);

            public string One(string name) => All(name).FirstOrDefault();

            public bool Is(string method, params string[] path) =>
                Method == method && Path.Length == path.Length
                && path.Select((x, i) => x == "{id}" ? int.TryParse(Path[i], out _) : x.Equals(Path[i], StringComparison.OrdinalIgnoreCase)).All(x => x);

            public int Id(int index) => int.Parse(Path[index], CultureInfo.InvariantCulture);
        }

        sealed class ApiException : Exception
        {
            public ApiException(int status, string error, string details) : base(details)
            {
                Status = status;
                Error = error;
            }

            public int Status { get; }

            public string Error { get; }
        }

        /// <summary>The company a call is for: the one the app selected (its CompanyId header), else the token's.</summary>
        public static int? SelectedCompany(HttpContext context, JsonObject claims) =>
            EntityStore.AsInt(JsonValue.Create(context.Request.Headers["CompanyId"].ToString())) ?? EntityStore.AsInt(claims?["cid"]);

        static ApiException NotFound(string what) => new ApiException(StatusCodes.Status404NotFound, "NotFoundException", $"{what} was not found.");

        public async Task Handle(HttpContext context, string path)
        {
            var call = new Call
            {
                Context = context,
                Method = context.Request.Method.ToUpperInvariant(),
                Path = path.Split('/', StringSplitOptions.RemoveEmptyEntries),
                Parameters = ParseQuery(context.Request.QueryString.Value),
                Claims = SignIn.Claims(context.Request.Headers.Authorization.ToString()),
            };

            try
            {
                // Only the health check may be called before sign-in, as the client allows.
                if (!call.Is("GET", "HealthCheck", "Mobile") && string.IsNullOrWhiteSpace(context.Request.Headers.Authorization))
                {
                    throw new ApiException(StatusCodes.Status401Unauthorized, "UnauthorizedException", "Sign in first.");
                }
                if (context.Request.HasJsonContentType())
                {
                    using var reader = new StreamReader(context.Request.Body);
                    var text = await reader.ReadToEndAsync();
                    call.Body = string.IsNullOrWhiteSpace(text) ? null : JsonNode.Parse(text, EntityStore.NodeOptions);
                }

                if (call.Is("GET", "Attachment", "GetAttachment", "{id}"))
                {
                    await SendFile(call);
                    return;
                }
                if (call.Is("POST", "Attachment", "Upload"))
                {
                    var form = await context.Request.ReadFormAsync();
                    await Write(context, 200, Envelope(Upload(call, form)));
                    return;
                }
                if (call.Is("GET", "ia0e"))
                {
                    // The plain answer of IsAuth0Enabled: no envelope.
                    context.Response.ContentType = "application/json";
                    await context.Response.WriteAsync(_store.Auth0Enabled ? "true" : "false");
                    return;
                }

                JsonObject response;
                lock (_store.Lock)
                {
                    response = Answer(call);
                }
                await Write(context, 200, response);
            }
            catch (ApiException e)
            {
                await Write(context, e.Status, ErrorEnvelope(e.Error, e.Status, e.Message));
            }
            catch (Exception e) when (e is FormatException || e is JsonException || e is InvalidOperationException || e is InvalidDataException)
            {
                await Write(context, 400, ErrorEnvelope("BadRequestException", 400, e.Message));
            }
        }

        JsonObject Answer(Call call)
        {
            if (call.Is("GET", "HealthCheck", "Mobile"))
            {
                return Envelope(true);
            }
            if (call.Is("GET", "CompanySystemVersion"))
            {
                return Envelope(CompanySystemVersion(call));
            }
            if (call.Is("GET", "Code", "GetAllDictionary"))
            {
                var codes = new JsonObject();
                foreach (var set in _store.CodeSets)
                {
                    codes[set] = new JsonArray(Active(set).Select(x => x.DeepClone()).ToArray());
                }
                return Envelope(codes);
            }
            if (call.Is("GET", "User", "UserCompanies"))
            {
                return Envelope(UserCompanies(call));
            }
            if (call.Is("POST", "User", "SelectCompany", "{id}"))
            {
                return Envelope(SelectCompany(call, call.Id(2)));
            }
            if (call.Is("POST", "Order", "OrderFromSiteId", "{id}"))
            {
                return Envelope(OrderFromSite(call, call.Id(2)));
            }
            if (call.Is("POST", "Order", "Reopen", "{id}"))
            {
                return Envelope(Reopen(call, call.Id(2)));
            }
            if (call.Is("PATCH", "Appointment", "ClosedAndSyncCompleted", "{id}"))
            {
                var appointment = _store.Find("Appointment", call.Id(2));
                if (appointment == null || EntityStore.IsDeleted(appointment))
                {
                    throw NotFound($"Appointment {call.Path[2]}");
                }
                return Envelope(call.Id(2));
            }
            if (call.Is("POST", "InspectionResult", "LongRunningPost"))
            {
                // The work is done at once; the ping then finds the new id under the guid.
                var id = _store.Insert("InspectionResult", BodyObject(call), call.UserId);
                var guid = Guid.NewGuid();
                _executions[guid] = id;
                return Envelope(guid.ToString());
            }
            if (call.Is("POST", "Executing", "Ping"))
            {
                if (!Guid.TryParse(call.One("guid"), out Guid guid) || !_executions.TryGetValue(guid, out int id))
                {
                    throw NotFound($"Execution {call.One("guid")}");
                }
                return Envelope(id);
            }
            if (call.Is("GET", "InspectionResult", "GetServiceTechResults"))
            {
                var techId = int.Parse(call.One("serviceTechId") ?? "", CultureInfo.InvariantCulture);
                var forTech = Filter.Parse($"OrderLine/OrderSegment/Order/Appointment/AssignedTechId eq {techId} or CompletedTechId eq {techId}");
                var tree = new[] { "InspectionPageResult/InspectionSectionResult/InspectionQuestionResult/InspectionQuestionChoiceResult" };
                return Envelope(new JsonArray(Active("InspectionResult").Where(x => forTech.Matches(_store, "InspectionResult", x))
                    .Select(x => (JsonNode)_store.Expand("InspectionResult", x, tree)).ToArray()));
            }
            if (call.Is("POST", "Equipment", "TransferEquipment"))
            {
                return Envelope(TransferEquipment(call));
            }
            if (call.Is("POST", "Integration", "UpdateExternalEntity"))
            {
                // No outside system stands behind this server, so nothing is passed on.
                return Envelope(new JsonObject { ["Value"] = false, ["Error"] = null, ["WasImplemented"] = false });
            }
            return Entities(call);
        }

        /// <summary>The generic entity sets.</summary>
        JsonObject Entities(Call call)
        {
            if (call.Path.Length == 0)
            {
                throw NotFound("The entity set");
            }
            var entity = call.Path[0];
            var mode = call.Path.ElementAtOrDefault(1);
            bool hasId = int.TryParse(mode, NumberStyles.Integer, CultureInfo.InvariantCulture, out int id);
            if (mode != null && !hasId && !mode.Equals("All", StringComparison.OrdinalIgnoreCase) && !mode.Equals("DELETED", StringComparison.OrdinalIgnoreCase) || call.Path.Length > 2)
            {
                throw NotFound(string.Join("/", call.Path));
            }

            switch (call.Method)
            {
                case "GET":
                    if (hasId)
                    {
                        var row = _store.Find(entity, id);
                        if (row == null || EntityStore.IsDeleted(row))
                        {
                            throw NotFound($"{entity} {id}");
                        }
                        return Envelope(_store.Expand(entity, row, Expansions(call)));
                    }
                    return Query(call, entity, mode);
                case "POST":
                    if (mode != null)
                    {
                        break;
                    }
                    return Envelope(_store.Insert(entity, BodyObject(call), call.UserId));
                case "PATCH":
                case "PUT":
                    {
                        var body = BodyObject(call);
                        var target = EntityStore.AsInt(body["Id"]) ?? (hasId ? id : (int?)null);
                        if (target == null || !_store.Update(entity, target.Value, body, call.UserId))
                        {
                            throw NotFound($"{entity} {target}");
                        }
                        return Envelope(target.Value);
                    }
                case "DELETE":
                    if (!hasId || !_store.Delete(entity, id, call.UserId))
                    {
                        throw NotFound($"{entity} {mode}");
                    }
                    return Envelope(id);
            }
            throw new ApiException(StatusCodes.Status405MethodNotAllowed, "MethodNotAllowedException", $"{call.Method} is not allowed on {string.Join("/", call.Path)}.");
        }

        /// <summary>A list query: X (rows not deleted), X/All, X/DELETED; ids=[..], $filter (each one ANDed), $orderby, $skip, $top, $inlinecount, $expand.</summary>
        JsonObject Query(Call call, string entity, string mode)
        {
            IEnumerable<JsonObject> rows = _store.Set(entity);
            if (mode == null)
            {
                rows = rows.Where(x => !EntityStore.IsDeleted(x));
            }
            else if (mode.Equals("DELETED", StringComparison.OrdinalIgnoreCase))
            {
                rows = rows.Where(EntityStore.IsDeleted);
            }

            foreach (var ids in call.All("ids"))
            {
                var wanted = ids.Trim('[', ']', ' ').Split(',', StringSplitOptions.RemoveEmptyEntries)
                    .Select(x => int.Parse(x.Trim(), CultureInfo.InvariantCulture)).ToHashSet();
                rows = rows.Where(x => wanted.Contains(EntityStore.IdOf(x) ?? 0));
            }
            foreach (var text in call.All("$filter").Where(x => !string.IsNullOrWhiteSpace(x)))
            {
                var filter = Filter.Parse(text);
                rows = rows.Where(x => filter.Matches(_store, entity, x));
            }
            var orderBy = call.One("$orderby");
            if (!string.IsNullOrWhiteSpace(orderBy))
            {
                var parts = orderBy.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
                var ordered = rows.OrderBy(x => x[parts[0]], NodeOrder.Instance);
                rows = parts.Length > 1 && parts[1].Equals("desc", StringComparison.OrdinalIgnoreCase) ? ordered.Reverse() : ordered;
            }

            var matching = rows.ToList();
            IEnumerable<JsonObject> page = matching;
            if (int.TryParse(call.One("$skip"), out int skip))
            {
                page = page.Skip(skip);
            }
            if (int.TryParse(call.One("$top"), out int top))
            {
                page = page.Take(top);
            }
            var expansions = Expansions(call);
            var results = new JsonArray(page.Select(x => (JsonNode)_store.Expand(entity, x, expansions)).ToArray());
            // The count goes out only when asked for: the client pages by it.
            bool count = string.Equals(call.One("$inlinecount"), "allpages", StringComparison.OrdinalIgnoreCase);
            return Envelope(results, count ? matching.Count : (int?)null);
        }

        static List<string> Expansions(Call call) =>
            call.All("$expand").SelectMany(x => x.Split(',')).Select(x => x.Trim()).Where(x => x.Length > 0).ToList();

        sealed class NodeOrder : IComparer<JsonNode>
        {
            public static readonly NodeOrder Instance = new NodeOrder();

            public int Compare(JsonNode x, JsonNode y)
            {
                if (x == null || y == null)
                {
                    return (x == null ? 0 : 1) - (y == null ? 0 : 1);
                }
                return Literal.Compare(x, "lt", new Literal(Literal.Text(y))) ? -1 : Literal.Compare(x, "gt", new Literal(Literal.Text(y))) ? 1 : 0;
            }
        }

        IEnumerable<JsonObject> Active(string entity) => _store.Set(entity).Where(x => !EntityStore.IsDeleted(x));

        static JsonObject BodyObject(Call call) =>
            call.Body as JsonObject ?? throw new ApiException(StatusCodes.Status400BadRequest, "BadRequestException", "A JSON object body is required.");

        JsonObject CompanySystemVersion(Call call)
        {
            var versions = Active("CompanySystemVersion").ToList();
            var version = int.TryParse(call.One("Id"), out int id)
                ? versions.FirstOrDefault(x => EntityStore.IdOf(x) == id)
                : versions.FirstOrDefault(x => EntityStore.AsInt(x["CompanyId"]) == call.CompanyId) ?? versions.FirstOrDefault();
            return (JsonObject)version?.DeepClone() ?? throw NotFound("The company system version");
        }

        JsonArray UserCompanies(Call call)
        {
            var companies = new JsonArray();
            foreach (var link in Active("CompanyUser").Where(x => EntityStore.AsInt(x["UserId"]) == call.UserId))
            {
                var company = _store.Find("Company", EntityStore.AsInt(link["CompanyId"]) ?? 0);
                if (company != null && !EntityStore.IsDeleted(company))
                {
                    companies.Add(new JsonObject
                    {
                        ["Id"] = EntityStore.IdOf(company),
                        ["Name"] = company["CompanyName"]?.DeepClone(),
                        ["LastLoggedIn"] = link["LastLoggedInDateTime"]?.DeepClone(),
                    });
                }
            }
            return companies;
        }

        /// <summary>Switches the signed-in user to one of their companies and says what the app needs of it.</summary>
        JsonObject SelectCompany(Call call, int companyId)
        {
            var link = Active("CompanyUser").FirstOrDefault(x => EntityStore.AsInt(x["UserId"]) == call.UserId && EntityStore.AsInt(x["CompanyId"]) == companyId);
            var company = _store.Find("Company", companyId);
            if (link == null || company == null)
            {
                throw NotFound($"Company {companyId} for this user");
            }
            _store.Update("CompanyUser", EntityStore.IdOf(link).Value, new JsonObject { ["LastLoggedInDateTime"] = EntityStore.Now() }, call.UserId);
            var version = SignIn.CompanyVersion(_store, companyId);
            var employee = _store.Find("Employee", call.UserId ?? 0);
            var settings = Active("Settings").FirstOrDefault();
            return new JsonObject
            {
                // The user's employee record shares the user's id, as ServiceTech.EmployeeId does.
                ["EmployeeId"] = call.UserId,
                ["EmployeeDivisionId"] = employee?["DivisionId"]?.DeepClone(),
                ["CompanyName"] = company["CompanyName"]?.DeepClone(),
                ["CompanyGuid"] = company["CompanyGUID"]?.DeepClone(),
                ["CoreVersionNumber"] = version,
                ["CompanyVersionNumber"] = version,
                ["ApiVersionNumber"] = version,
                ["UiVersionNumber"] = version,
                ["DivisionAndRegionEnabled"] = settings?["DivisionAndRegionEnabled"]?.DeepClone() ?? false,
            };
        }

        /// <summary>A new order at a site: the next order number, the site's customer, and its first segment.</summary>
        JsonObject OrderFromSite(Call call, int siteId)
        {
            var site = _store.Find("Site", siteId);
            if (site == null || EntityStore.IsDeleted(site))
            {
                throw NotFound($"Site {siteId}");
            }
            var order = (JsonObject)BodyObject(call).DeepClone();
            order.Remove("Id");
            order["SiteId"] = siteId;
            order["CustomerId"] ??= site["OwningCustomerId"]?.DeepClone();
            var lastNumber = _store.Set("Order").Select(x => int.TryParse(Literal.Text(x["OrderNumber"]), out int n) ? n : 0).DefaultIfEmpty(0).Max();
            order["OrderNumber"] = (lastNumber + 1).ToString(CultureInfo.InvariantCulture);
            var orderId = _store.Insert("Order", order, call.UserId);
            _store.Insert("OrderSegment", new JsonObject { ["OrderId"] = orderId, ["SegmentNumber"] = 1 }, call.UserId);
            return _store.Expand("Order", _store.Find("Order", orderId), Expansions(call).Append("OrderSegment").Distinct(StringComparer.OrdinalIgnoreCase));
        }

        /// <summary>Puts a completed order back to the open status.</summary>
        int Reopen(Call call, int orderId)
        {
            var order = _store.Find("Order", orderId);
            if (order == null || EntityStore.IsDeleted(order))
            {
                throw NotFound($"Order {orderId}");
            }
            var open = Active("OrderStatus").FirstOrDefault(x => string.Equals(Literal.Text(x["CodeNumber"]), "OPEN", StringComparison.OrdinalIgnoreCase))
                ?? throw new ApiException(StatusCodes.Status409Conflict, "ConflictException", "There is no OPEN order status.");
            _store.Update("Order", orderId, new JsonObject { ["OrderStatusId"] = EntityStore.IdOf(open) }, call.UserId);
            return orderId;
        }

        bool TransferEquipment(Call call)
        {
            var body = BodyObject(call);
            var source = EntityStore.AsInt(body["SourceSiteId"]);
            var target = EntityStore.AsInt(body["TargetSiteId"]) ?? throw NotFound("The target site");
            var ids = (body["EquipmentIds"] as JsonArray ?? new JsonArray()).Select(EntityStore.AsInt).ToList();
            var equipment = ids.Select(x => _store.Find("Equipment", x ?? 0)).ToList();
            if (equipment.Any(x => x == null || EntityStore.AsInt(x["SiteId"]) != source))
            {
                throw NotFound($"Equipment at site {source}");
            }
            foreach (var id in ids)
            {
                _store.Update("Equipment", id.Value, new JsonObject { ["SiteId"] = target }, call.UserId);
            }
            return true;
        }

        /// <summary>Each uploaded file becomes an Attachment row; its bytes are kept for GetAttachment.</summary>
        JsonArray Upload(Call call, IFormCollection form)
        {
            var description = form["Description"].ToString();
            var ids = new JsonArray();
            lock (_store.Lock)
            {
                foreach (var file in form.Files)
                {
                    using var stream = new MemoryStream();
                    file.CopyTo(stream);
                    var contentType = string.IsNullOrEmpty(file.ContentType) ? "application/octet-stream" : file.ContentType;
                    var id = _store.Insert("Attachment", new JsonObject
                    {
                        ["Description"] = description,
                        ["FileName"] = file.FileName,
                        ["FileSize"] = stream.Length,
                        ["MimeType"] = contentType,
                    }, call.UserId);
                    _store.SaveFile(id, contentType, stream.ToArray());
                    ids.Add(id);
                }
            }
            return ids;
        }

        async Task SendFile(Call call)
        {
            (string ContentType, byte[] Bytes)? file;
            lock (_store.Lock)
            {
                file = _store.File(call.Id(2));
            }
            if (file == null)
            {
                throw NotFound($"The file of attachment {call.Path[2]}");
            }
            call.Context.Response.ContentType = file.Value.ContentType;
            await call.Context.Response.Body.WriteAsync(file.Value.Bytes);
        }

        /// <summary>Splits the raw query as the client sends it: parameters may repeat, and a bare "$" carries nothing.</summary>
        static List<KeyValuePair<string, string>> ParseQuery(string query)
        {
            var parameters = new List<KeyValuePair<string, string>>();
            foreach (var part in (query ?? "").TrimStart('?').Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                int equals = part.IndexOf('=');
                if (equals > 0)
                {
                    parameters.Add(new KeyValuePair<string, string>(Uri.UnescapeDataString(part.Substring(0, equals)), Uri.UnescapeDataString(part.Substring(equals + 1))));
                }
            }
            return parameters;
        }

        static JsonObject Envelope(JsonNode results, int? count = null)
        {
            var data = new JsonObject { ["results"] = results };
            if (count != null)
            {
                data["__count"] = count;
            }
            return new JsonObject
            {
                ["Message"] = "Success",
                ["Errors"] = new JsonObject { ["General"] = new JsonArray(), ["Validation"] = new JsonArray() },
                ["d"] = data,
            };
        }

        static JsonObject ErrorEnvelope(string error, int code, string details) => new JsonObject
        {
            ["Message"] = details,
            ["Errors"] = new JsonObject
            {
                ["General"] = new JsonArray(new JsonObject { ["Error"] = error, ["ErrorCode"] = code, ["Details"] = details }),
                ["Validation"] = new JsonArray(),
            },
        };

        static Task Write(HttpContext context, int status, JsonObject body)
        {
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json; charset=utf-8";
            return context.Response.WriteAsync(body.ToJsonString());
        }
    }
}
