// Stand-in for the app's web API (see README): the store behind it. Entities are JSON objects in
// sets keyed by entity name, held in memory and seeded at start from seed.json. Relations follow
// the client's naming: a row holding NavId links to one row of set Nav; otherwise Nav is the child
// list of set Nav whose rows hold <Entity>Id.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace Server
{
    public class EntityStore
    {
        public static readonly JsonNodeOptions NodeOptions = new JsonNodeOptions { PropertyNameCaseInsensitive = true };

        // Navigations whose target set is not named as the navigation.
        static readonly Dictionary<string, string> NavigationTargets = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "BillTo", "Site" },
            { "OwningCustomer", "Customer" },
            { "SoldThruCustomer", "Customer" },
            { "AssignedTech", "ServiceTech" },
            { "PreferredTech", "ServiceTech" },
            { "ShipToRegion", "Region" },
        };

        // Parent links whose key is not named NavId.
        static readonly Dictionary<string, string> ForeignKeys = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "ActualTime.OrderLine", "ActualOrderLineId" },
        };

        readonly Dictionary<string, List<JsonObject>> _sets = new Dictionary<string, List<JsonObject>>(StringComparer.OrdinalIgnoreCase);
        readonly Dictionary<int, (string ContentType, byte[] Bytes)> _files = new Dictionary<int, (string, byte[])>();

        /// <summary>The sets that Code/GetAllDictionary answers with.</summary>
        public List<string> CodeSets { get; } = new List<string>();

        /// <summary>Whether the app signs in with Auth0 (the seed's Auth0Enabled; off without it).</summary>
        public bool Auth0Enabled { get; private set; }

        /// <summary>Held by every request while it reads or writes the store.</summary>
        public object Lock { get; private set; } = new object();

        /// <summary>
        /// The stores of the companies that have data of their own (the seed's CompanySets: a company's
        /// id to its sets); each holds those sets in place of this store's and shares the rest, and the
        /// lock, with it.
        /// </summary>
        public Dictionary<int, EntityStore> Companies { get; } = new Dictionary<int, EntityStore>();

        public static EntityStore Load(string seedJson)
        {
            var store = new EntityStore();
            var seed = JsonNode.Parse(seedJson, NodeOptions).AsObject();
            foreach (var code in seed["Codes"].AsArray())
            {
                store.CodeSets.Add(code.GetValue<string>());
            }
            store.Auth0Enabled = seed["Auth0Enabled"]?.GetValue<bool>() ?? false;
            foreach (var set in seed["Sets"].AsObject())
            {
                store.Seed(set.Key, set.Value.AsArray());
            }
            foreach (var company in seed["CompanySets"]?.AsObject() ?? new JsonObject())
            {
                var own = new EntityStore { Lock = store.Lock, Auth0Enabled = store.Auth0Enabled };
                own.CodeSets.AddRange(store.CodeSets);
                foreach (var set in store._sets)
                {
                    own._sets[set.Key] = set.Value;
                }
                foreach (var set in company.Value.AsObject())
                {
                    own._sets.Remove(set.Key);
                    own.Seed(set.Key, set.Value.AsArray());
                }
                store.Companies[int.Parse(company.Key, CultureInfo.InvariantCulture)] = own;
            }
            return store;
        }

        void Seed(string entity, JsonArray seedRows)
        {
            var now = Now();
            var rows = Set(entity);
            foreach (JsonObject row in seedRows.Select(x => x.DeepClone()))
            {
                ResolveDates(row);
                row["CreatedDateTime"] ??= now;
                row["LastUpdatedDateTime"] ??= now;
                row["IsDeleted"] ??= false;
                rows.Add(row);
            }
        }

        static readonly Regex RelativeDate = new Regex(@"^\{today([+-]\d+)?( \d{1,2}:\d{2})?\}$");

        /// <summary>Seed dates written {today+1 09:00} mean that local time, sent as UTC.</summary>
        static void ResolveDates(JsonObject row)
        {
            foreach (var property in row.ToList())
            {
                if (property.Value is JsonValue value && value.GetValueKind() == JsonValueKind.String)
                {
                    var match = RelativeDate.Match(value.GetValue<string>());
                    if (match.Success)
                    {
                        var date = DateTime.Today.AddDays(match.Groups[1].Success ? int.Parse(match.Groups[1].Value) : 0);
                        if (match.Groups[2].Success)
                        {
                            date = date.Add(TimeSpan.Parse(match.Groups[2].Value.Trim(), CultureInfo.InvariantCulture));
                        }
                        row[property.Key] = Iso(date.ToUniversalTime());
                    }
                }
            }
        }

        public static string Iso(DateTime utc) => utc.ToString("yyyy-MM-dd'T'HH:mm:ss'Z'", CultureInfo.InvariantCulture);

        public static string Now() => Iso(DateTime.UtcNow);

        public List<JsonObject> Set(string entity)
        {
            if (!_sets.TryGetValue(entity, out var rows))
            {
                _sets[entity] = rows = new List<JsonObject>();
            }
            return rows;
        }

        public bool HasSet(string entity) => _sets.ContainsKey(entity);

        public static int? IdOf(JsonObject row) => AsInt(row?["Id"]);

        public static int? AsInt(JsonNode node)
        {
            if (node is JsonValue value)
            {
                var text = Literal.Text(value);
                if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out int id))
                {
                    return id;
                }
            }
            return null;
        }

        public static bool IsDeleted(JsonObject row) => row["IsDeleted"] is JsonValue value && value.GetValueKind() == JsonValueKind.True;

        public JsonObject Find(string entity, int id) => Set(entity).FirstOrDefault(x => IdOf(x) == id);

        public int NextId(string entity) => Set(entity).Select(x => IdOf(x) ?? 0).DefaultIfEmpty(0).Max() + 1;

        /// <summary>
        /// Adds a posted row under a new id. Objects nested under a parent link are added first and
        /// linked by key; lists nested under a child name are added after, pointing back at it.
        /// </summary>
        public int Insert(string entity, JsonObject body, int? userId)
        {
            var row = (JsonObject)body.DeepClone();
            var children = new List<(string Nav, JsonArray Rows)>();
            foreach (var property in row.ToList())
            {
                if (property.Value is JsonObject parent)
                {
                    row.Remove(property.Key);
                    row[ForeignKey(entity, property.Key)] = Insert(Target(property.Key), parent, userId);
                }
                else if (property.Value is JsonArray list && list.All(x => x is JsonObject) && list.Count > 0)
                {
                    row.Remove(property.Key);
                    children.Add((property.Key, list));
                }
            }

            int id = NextId(entity);
            var now = Now();
            row["Id"] = id;
            row["CreatedDateTime"] = now;
            row["LastUpdatedDateTime"] = now;
            row["IsDeleted"] ??= false;
            if (userId != null)
            {
                row["CreatedUserId"] ??= userId;
                row["LastUpdatedUserId"] = userId;
            }
            Set(entity).Add(row);

            foreach (var (nav, list) in children)
            {
                foreach (JsonObject child in list)
                {
                    child[entity + "Id"] = id;
                    Insert(Target(nav), child, userId);
                }
            }
            return id;
        }

        /// <summary>Merges the body's fields into the stored row; false when there is no such row.</summary>
        public bool Update(string entity, int id, JsonObject body, int? userId)
        {
            var row = Find(entity, id);
            if (row == null)
            {
                return false;
            }
            foreach (var property in body)
            {
                if (!property.Key.Equals("Id", StringComparison.OrdinalIgnoreCase))
                {
                    row[property.Key] = property.Value?.DeepClone();
                }
            }
            row["LastUpdatedDateTime"] = Now();
            if (userId != null)
            {
                row["LastUpdatedUserId"] = userId;
            }
            return true;
        }

        /// <summary>Marks the row deleted, as the client expects to find it under X/DELETED.</summary>
        public bool Delete(string entity, int id, int? userId)
        {
            var row = Find(entity, id);
            if (row == null || IsDeleted(row))
            {
                return false;
            }
            var now = Now();
            row["IsDeleted"] = true;
            row["DeletedDateTime"] = now;
            row["LastUpdatedDateTime"] = now;
            if (userId != null)
            {
                row["LastUpdatedUserId"] = userId;
            }
            return true;
        }

        public void SaveFile(int attachmentId, string contentType, byte[] bytes) => _files[attachmentId] = (contentType, bytes);

        public (string ContentType, byte[] Bytes)? File(int attachmentId) => _files.TryGetValue(attachmentId, out var file) ? file : null;

        static string Target(string nav) => NavigationTargets.TryGetValue(nav, out var target) ? target : nav;

        static string ForeignKey(string entity, string nav) => ForeignKeys.TryGetValue(entity + "." + nav, out var key) ? key : nav + "Id";

        bool IsParentLink(string entity, string nav, JsonObject row)
        {
            var key = ForeignKey(entity, nav);
            return ForeignKeys.ContainsKey(entity + "." + nav) || NavigationTargets.ContainsKey(nav)
                || row.ContainsKey(key) || Set(entity).Any(x => x.ContainsKey(key));
        }

        /// <summary>
        /// Follows one navigation from a row: the linked parent (null when unset) or the child list
        /// (rows not deleted).
        /// </summary>
        public (string Entity, JsonObject Parent, List<JsonObject> Children) Navigate(string entity, JsonObject row, string nav)
        {
            var target = Target(nav);
            if (IsParentLink(entity, nav, row))
            {
                var key = AsInt(row[ForeignKey(entity, nav)]);
                return (target, key == null ? null : Find(target, key.Value), null);
            }
            var id = IdOf(row);
            var backKey = entity + "Id";
            return (target, null, Set(target).Where(x => !IsDeleted(x) && id != null && AsInt(x[backKey]) == id).ToList());
        }

        /// <summary>Every value a path reaches; a child list on the way gives one value per row.</summary>
        public IEnumerable<JsonNode> ResolvePath(string entity, JsonObject row, string[] path, int start = 0)
        {
            if (row == null)
            {
                // A parent link that is not set reads as null all along the path.
                return new JsonNode[] { null };
            }
            if (start == path.Length - 1)
            {
                return new[] { row[path[start]] };
            }
            var (target, parent, children) = Navigate(entity, row, path[start]);
            return children == null
                ? ResolvePath(target, parent, path, start + 1)
                : children.SelectMany(child => ResolvePath(target, child, path, start + 1));
        }

        /// <summary>A copy of the row with the expansions ($expand=A,A/B,C) filled in.</summary>
        public JsonObject Expand(string entity, JsonObject row, IEnumerable<string> expansions)
        {
            var copy = (JsonObject)row.DeepClone();
            foreach (var group in expansions.Where(x => x.Length > 0).GroupBy(x => x.Split('/')[0], StringComparer.OrdinalIgnoreCase))
            {
                var deeper = group.Where(x => x.Contains('/')).Select(x => x.Substring(x.IndexOf('/') + 1)).ToList();
                var (target, parent, children) = Navigate(entity, row, group.Key);
                copy[group.Key] = children == null
                    ? (parent == null ? null : Expand(target, parent, deeper))
                    : new JsonArray(children.Select(x => (JsonNode)Expand(target, x, deeper)).ToArray());
            }
            return copy;
        }
    }
}
