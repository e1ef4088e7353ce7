// Stand-in for Auth0.OidcClient, a sign-in service that is not rebuilt here (see README): the client
// the app makes for its Auth0 domain and client id. Signing in signs the seeded user in at the
// domain's authorize (the server stand-in, whose sign-in page fills that user in) and hands back the
// tokens it answers with; signing out ends the session there.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using IdentityModel.OidcClient;

namespace Auth0.OidcClient
{
    public interface IAuth0Client
    {
        Task<LoginResult> LoginAsync();

        Task LogoutAsync();
    }

    public class Auth0ClientOptions
    {
        public string Domain { get; set; }

        public string ClientId { get; set; }
    }

    public class Auth0Client : IAuth0Client
    {
        const string Callback = "auth0://callback";
        readonly Auth0ClientOptions options;

        public Auth0Client(Auth0ClientOptions options)
        {
            this.options = options;
        }

        Uri Address(string path, string query) =>
            new Uri(new Uri(options.Domain.Contains("://") ? options.Domain : "https://" + options.Domain), path + "?" + query);

        /// <summary>The tokens of the user signed in, or the error that stopped it.</summary>
        public async Task<LoginResult> LoginAsync()
        {
            var state = Guid.NewGuid().ToString("N");
            try
            {
                using var client = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false });
                var query = $"client_id={Uri.EscapeDataString(options.ClientId)}&response_type=id_token%20token&scope=openid%20profile%20email&redirect_uri={Uri.EscapeDataString(Callback)}&nonce={Guid.NewGuid():N}&state={state}";
                // The page's form, sent as it is filled in.
                using var response = await client.PostAsync(Address("authorize", query), new FormUrlEncodedContent(new Dictionary<string, string>()));
                var location = response.Headers.Location?.OriginalString;
                if (location == null || !location.StartsWith(Callback))
                    return new LoginResult($"The sign-in answered {(int)response.StatusCode}.");
                var values = location.Substring(location.IndexOf('#') + 1).Split('&').Select(x => x.Split('=', 2))
                    .ToDictionary(x => x[0], x => Uri.UnescapeDataString(x.ElementAtOrDefault(1) ?? ""));
                if (values.GetValueOrDefault("state") != state)
                    return new LoginResult("invalid_state");
                return new SignedIn(values.GetValueOrDefault("id_token"), values.GetValueOrDefault("access_token"));
            }
            catch (HttpRequestException e)
            {
                return new LoginResult(e.Message);
            }
        }

        public async Task LogoutAsync()
        {
            try
            {
                using var client = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false });
                using var response = await client.GetAsync(Address("v2/logout", $"client_id={Uri.EscapeDataString(options.ClientId)}"));
            }
            catch (HttpRequestException)
            {
                // With the domain out of reach, there is no session to end.
            }
        }

        sealed class SignedIn : LoginResult
        {
            readonly string identityToken, accessToken;

            public SignedIn(string identityToken, string accessToken)
            {
                this.identityToken = identityToken;
                this.accessToken = accessToken;
            }

            public override string IdentityToken => identityToken;

            public override string AccessToken => accessToken;
        }
    }
}
