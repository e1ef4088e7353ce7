// Stand-in for the sign-in service and the CDN that the app's web site serves beside its API (see
// README): a plain stand-in, not a rebuilt identity server. The site root tells the app that
// Auth0 is off; authorize answers at once with unsigned tokens for the seeded user, carrying the
// fields the client reads; the CDN files are read from the store.
using System;
using System.Linq;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;

namespace Server
{
    public static class SignIn
    {
        public const bool Auth0Enabled = false;
        static readonly TimeSpan TokenLifetime = TimeSpan.FromDays(365);

        public static Task RootPage(HttpContext context)
        {
            var configuration = new JsonObject { ["auth0Enabled"] = Auth0Enabled }.ToJsonString().Replace("\"", "&quot;");
            return Html(context, $"<html><head data-configuration=\"{configuration}\"></head><body></body></html>");
        }

        public static Task Html(HttpContext context, string html)
        {
            context.Response.ContentType = "text/html; charset=utf-8";
            return context.Response.WriteAsync(html);
        }

        /// <summary>
        /// Signs in the seeded user that login_hint names (the first user otherwise) and sends the
        /// browser to redirect_uri with the tokens in the fragment, as the implicit flow does.
        /// </summary>
        public static Task Authorize(HttpContext context, EntityStore store)
        {
            var query = context.Request.Query;
            var baseUrl = $"{context.Request.Scheme}://{context.Request.Host}";
            string idToken, accessToken;
            lock (store.Lock)
            {
                var hint = query["login_hint"].ToString();
                var users = store.Set("User").Where(x => !EntityStore.IsDeleted(x)).ToList();
                var user = users.FirstOrDefault(x => string.Equals(Literal.Text(x["Email"]), hint, StringComparison.OrdinalIgnoreCase)) ?? users.FirstOrDefault();
                if (user == null)
                {
                    context.Response.StatusCode = StatusCodes.Status403Forbidden;
                    return Task.CompletedTask;
                }
                var userId = EntityStore.IdOf(user);
                var companyId = store.Set("CompanyUser").Where(x => !EntityStore.IsDeleted(x) && EntityStore.AsInt(x["UserId"]) == userId)
                    .Select(x => EntityStore.AsInt(x["CompanyId"])).FirstOrDefault();
                var company = companyId == null ? null : store.Find("Company", companyId.Value);
                var now = DateTimeOffset.UtcNow;
                long issued = now.ToUnixTimeSeconds(), expires = now.Add(TokenLifetime).ToUnixTimeSeconds();
                string firstName = Literal.Text(user["FirstName"]), lastName = Literal.Text(user["LastName"]);

                idToken = Token(new JsonObject
                {
                    ["name"] = $"{firstName} {lastName}".Trim(),
                    ["fname"] = firstName,
                    ["lname"] = lastName,
                    ["email"] = Literal.Text(user["Email"]),
                    ["uid"] = userId,
                    ["cid"] = companyId,
                    ["cname"] = Literal.Text(company?["CompanyName"]),
                    ["cver"] = CompanyVersion(store, companyId),
                    ["exp"] = expires,
                    ["auth_time"] = issued,
                    ["iss"] = baseUrl + "/identity",
                });
                accessToken = Token(new JsonObject
                {
                    ["uid"] = userId,
                    ["cid"] = companyId,
                    ["session"] = Guid.NewGuid().ToString(),
                    ["exp"] = expires,
                    ["auth_time"] = issued,
                });
            }

            var redirect = query["redirect_uri"].ToString();
            if (string.IsNullOrEmpty(redirect))
            {
                redirect = baseUrl + "/Mobile/Login";
            }
            context.Response.Redirect($"{redirect}#id_token={idToken}&access_token={accessToken}&token_type=Bearer&expires_in={(int)TokenLifetime.TotalSeconds}&state={Uri.EscapeDataString(query["state"].ToString())}");
            return Task.CompletedTask;
        }

        public static Task EndSession(HttpContext context)
        {
            var target = context.Request.Query["post_logout_redirect_uri"].ToString();
            context.Response.Redirect(string.IsNullOrEmpty(target) ? "/" : target);
            return Task.CompletedTask;
        }

        /// <summary>The company's version as the app reads it: four numbers, A.B.C.D.</summary>
        public static string CompanyVersion(EntityStore store, int? companyId)
        {
            var versions = store.Set("CompanySystemVersion").Where(x => !EntityStore.IsDeleted(x)).ToList();
            var version = versions.FirstOrDefault(x => companyId != null && EntityStore.AsInt(x["CompanyId"]) == companyId) ?? versions.FirstOrDefault();
            if (version == null)
            {
                return null;
            }
            return string.Join(".", new[] { "MajorVersion", "MinorVersion", "ReleaseVersion", "BuildVersion" }.Select(x => EntityStore.AsInt(version[x]) ?? 0));
        }

        /// <summary>An unsigned token: header.payload.signature, each base64url; the app reads only the payload.</summary>
        static string Token(JsonObject payload) =>
            $"{Base64Url("{\"alg\":\"none\",\"typ\":\"JWT\"}")}.{Base64Url(payload.ToJsonString())}.";

        static string Base64Url(string text) =>
            Convert.ToBase64String(Encoding.UTF8.GetBytes(text)).TrimEnd('=').Replace('+', '-').Replace('/', '_');

        /// <summary>The claims of a bearer token, or null when it carries none.</summary>
        public static JsonObject Claims(string authorization)
        {
            try
            {
                var token = authorization?.Replace("Bearer ", "").Trim();
                var payload = token?.Split('.').ElementAtOrDefault(1);
                if (string.IsNullOrEmpty(payload))
                {
                    return null;
                }
                payload = payload.Replace('-', '+').Replace('_', '/');
                payload = payload.PadRight(payload.Length + (4 - payload.Length % 4) % 4, '=');
                return JsonNode.Parse(Convert.FromBase64String(payload)) as JsonObject;
            }
            catch (FormatException)
            {
                return null;
            }
            catch (System.Text.Json.JsonException)
            {
                return null;
            }
        }

        /// <summary>CDN: the app versions list, from the store's CompanyAppVersionInfo rows.</summary>
        public static Task Versions(HttpContext context, EntityStore store)
        {
            JsonArray versions;
            lock (store.Lock)
            {
                versions = new JsonArray(store.Set("CompanyAppVersionInfo").Where(x => !EntityStore.IsDeleted(x)).Select(x => x.DeepClone()).ToArray());
            }
            context.Response.ContentType = "application/json";
            return context.Response.WriteAsync(versions.ToJsonString());
        }

        /// <summary>CDN: one culture's strings, name to value, from the store's LocalizedLanguage rows.</summary>
        public static Task Locale(HttpContext context, EntityStore store, string culture)
        {
            var strings = new JsonObject();
            lock (store.Lock)
            {
                foreach (var row in store.Set("LocalizedLanguage").Where(x => !EntityStore.IsDeleted(x) && string.Equals(Literal.Text(x["Culture"]), culture, StringComparison.OrdinalIgnoreCase)))
                {
                    strings[Literal.Text(row["Name"])] = Literal.Text(row["Value"]);
                }
            }
            context.Response.ContentType = "application/json";
            return context.Response.WriteAsync(strings.ToJsonString());
        }
    }
}
