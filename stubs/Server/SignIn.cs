// Stand-in for the sign-in service and the CDN that the app's web site serves beside its API (see
// README): a plain stand-in, not a rebuilt identity server. The site root tells the app whether
// Auth0 is on (a seed setting); authorize shows a sign-in page with the seeded user filled in and
// waits for the user to sign in on it, then answers with unsigned tokens for that user, carrying
// the fields the client reads (Auth0's claims on Auth0's authorize); the CDN files are read from
// the store.
using System;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;

namespace Server
{
    public static class SignIn
    {
        static readonly TimeSpan TokenLifetime = TimeSpan.FromDays(365);
        // Auth0's custom claims are namespaced by a URL, as the app's Auth0 tokens read them.
        const string Auth0Claims = "https://lorritro10.com/";

        public static Task RootPage(HttpContext context, EntityStore store)
        {
            var configuration = new JsonObject { ["auth0Enabled"] = store.Auth0Enabled };
            if (store.Auth0Enabled)
            {
                // Auth0's domain is this server itself.
                configuration["auth0"] = new JsonObject
                {
                    ["domain"] = $"{context.Request.Scheme}://{context.Request.Host}",
                    ["servicepro"] = new JsonObject { ["mobileClientId"] = "servicepro-mobile" },
                    ["brimetopulse"] = new JsonObject { ["mobileClientId"] = "brimetopulse-mobile" },
                };
            }
            return Html(context, $"<html><head data-configuration=\"{configuration.ToJsonString().Replace("\"", "&quot;")}\"></head><body></body></html>");
        }

        public static Task Html(HttpContext context, string html)
        {
            context.Response.ContentType = "text/html; charset=utf-8";
            return context.Response.WriteAsync(html);
        }

        /// <summary>
        /// The sign-in page (GET): the user that login_hint names, else the first seeded user, filled
        /// in, and a button to sign in. Signing in (POST of the page's form, to the same address)
        /// sends the browser to redirect_uri with the tokens in the fragment, as the implicit flow does;
        /// Auth0's authorize gives Auth0's claims.
        /// </summary>
        public static async Task Authorize(HttpContext context, EntityStore store, bool auth0)
        {
            var query = context.Request.Query;
            if (!HttpMethods.IsPost(context.Request.Method))
            {
                await Page(context, store, query["login_hint"], null);
                return;
            }
            var email = (await context.Request.ReadFormAsync())["email"].ToString();
            var baseUrl = $"{context.Request.Scheme}://{context.Request.Host}";
            string idToken, accessToken;
            lock (store.Lock)
            {
                var users = store.Set("User").Where(x => !EntityStore.IsDeleted(x)).ToList();
                var user = string.IsNullOrEmpty(email) ? users.FirstOrDefault()
                    : users.FirstOrDefault(x => string.Equals(Literal.Text(x["Email"]), email, StringComparison.OrdinalIgnoreCase));
                if (user == null)
                {
                    idToken = accessToken = null;
                }
                else
                {
                    (idToken, accessToken) = Tokens(store, user, baseUrl, auth0);
                }
            }
            if (idToken == null)
            {
                await Page(context, store, email, $"No user signs in as {email}.");
                return;
            }

            var redirect = query["redirect_uri"].ToString();
            if (string.IsNullOrEmpty(redirect))
            {
                redirect = baseUrl + "/Mobile/Login";
            }
            context.Response.Redirect($"{redirect}#id_token={idToken}&access_token={accessToken}&token_type=Bearer&expires_in={(int)TokenLifetime.TotalSeconds}&state={Uri.EscapeDataString(query["state"].ToString())}");
        }

        static Task Page(HttpContext context, EntityStore store, string email, string error)
        {
            if (string.IsNullOrEmpty(email))
            {
                lock (store.Lock)
                {
                    email = Literal.Text(store.Set("User").FirstOrDefault(x => !EntityStore.IsDeleted(x))?["Email"]);
                }
            }
            return Html(context, "<html><head><title>Sign in</title></head><body><form method=\"post\">"
                + (error == null ? "" : $"<p>{WebUtility.HtmlEncode(error)}</p>")
                + $"<label for=\"email\">Email</label><input id=\"email\" name=\"email\" type=\"email\" value=\"{WebUtility.HtmlEncode(email)}\">"
                + "<button type=\"submit\">Sign in</button></form></body></html>");
        }

        /// <summary>
        /// The user's tokens for the company they last selected (the first of theirs otherwise);
        /// Auth0's carry no company.
        /// </summary>
        static (string Identity, string Access) Tokens(EntityStore store, JsonObject user, string baseUrl, bool auth0)
        {
            var userId = EntityStore.IdOf(user);
            var now = DateTimeOffset.UtcNow;
            long issued = now.ToUnixTimeSeconds(), expires = now.Add(TokenLifetime).ToUnixTimeSeconds();
            string firstName = Literal.Text(user["FirstName"]), lastName = Literal.Text(user["LastName"]), name = $"{firstName} {lastName}".Trim();
            if (auth0)
            {
                return (Token(new JsonObject
                {
                    ["name"] = name,
                    ["nickname"] = firstName,
                    ["email"] = Literal.Text(user["Email"]),
                    ["exp"] = expires,
                    ["iat"] = issued,
                    ["iss"] = baseUrl + "/",
                }), Token(new JsonObject
                {
                    [Auth0Claims + "uid"] = userId,
                    [Auth0Claims + "sid"] = Guid.NewGuid().ToString(),
                    ["exp"] = expires,
                    ["iat"] = issued,
                }));
            }
            var companyId = store.Set("CompanyUser").Where(x => !EntityStore.IsDeleted(x) && EntityStore.AsInt(x["UserId"]) == userId)
                .OrderByDescending(x => Literal.Text(x["LastLoggedInDateTime"]) ?? "", StringComparer.Ordinal)
                .Select(x => EntityStore.AsInt(x["CompanyId"])).FirstOrDefault();
            var company = companyId == null ? null : store.Find("Company", companyId.Value);
            return (Token(new JsonObject
            {
                ["name"] = name,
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
            }), Token(new JsonObject
            {
                ["uid"] = userId,
                ["cid"] = companyId,
                ["session"] = Guid.NewGuid().ToString(),
                ["exp"] = expires,
                ["auth_time"] = issued,
            }));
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
